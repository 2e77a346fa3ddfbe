using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Portal
{
    /// <summary>
    /// The type of a portal device: which customer (brand) it belongs to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DeviceType
    {
        public DeviceType() { }

        [DataMember]
        public virtual int CustomerCode { get; set; }
    }
}
