/*
 * Serializable log session that keeps the product and setup tables alongside a time-stamped list
 * of entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.DataLog
{
    [Serializable]
    [DataContract]
    public class DataLog
    {
        public DataLog(byte[] productTable, byte[] setupTable)
        {
            this.ProductTable = productTable;
            this.SetupTable = setupTable;
            // The start time is taken at construction in local time. EndDateTime stays at its
            // default until a caller sets it, and LoggedData starts as an empty list.
            this.StartDateTime = DateTime.Now;
            LoggedData = new List<DataLogEntry>();
        }
        [DataMember]

        public virtual DateTime StartDateTime { get; set; }

        [DataMember]
        public virtual DateTime EndDateTime { get; set; }

        [DataMember]
        public virtual byte[] ProductTable { get; set; }

        [DataMember]
        public virtual byte[] SetupTable { get; set; }

        [DataMember]
        public virtual List<DataLogEntry> LoggedData { get; set; }
    }
}
