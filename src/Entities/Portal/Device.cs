using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Portal
{
    /// <summary>
    /// The web portal's record of a device, as SharedDeviceMethods.GetPortalDetails reads it from
    /// the portal's JSON. BuildClassification packs it for the device.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Device
    {
        public Device() { }

        [DataMember]
        public virtual int DeviceID { get; set; }

        [DataMember]
        public virtual int Credits { get; set; }

        [DataMember]
        public virtual int FirmwareTypeLocked { get; set; }

        [DataMember]
        public virtual int FirmwareNumberLocked { get; set; }

        [DataMember]
        public virtual DeviceType DeviceType { get; set; }

        [DataMember]
        public virtual bool MustHaveInternet { get; set; }

        [DataMember]
        public virtual bool AndroidEnabled { get; set; }

        [DataMember]
        public virtual bool RacePack { get; set; }

        /// <summary>
        /// Four two-digit numbers separated by spaces ("dd dd dd dd"), the form of
        /// Product.CalculatedBoardSerialNo.
        /// </summary>
        [DataMember]
        public virtual string BoardSerialNo { get; set; }

        [DataMember]
        public virtual DeviceStatusType DeviceStatusType { get; set; }
    }
}
