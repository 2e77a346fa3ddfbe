using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Portal
{
    /// <summary>
    /// The hardware status that the portal holds for a device.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DeviceStatusType
    {
        public DeviceStatusType() { }

        [DataMember]
        public virtual int HardwareStatusID { get; set; }
    }
}
