/*
 * Serializable log record made of a timestamp and the raw bytes captured at that time.
 */
using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.DataLog
{
    [Serializable]
    [DataContract]
    public class DataLogEntry
    {
        public DataLogEntry() { }
        public DataLogEntry(DateTime logDate, byte[] data)
        {
            this.LogDate = logDate;
            // The array reference is stored as given, so later changes by the caller to that array
            // show through here.
            this.Data = data;
        }

        [DataMember]
        public virtual DateTime LogDate { get; set; }

        [DataMember]
        public virtual byte[] Data { get; set; }
    }
}
