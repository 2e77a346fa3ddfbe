using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Product
{
    /// <summary>
    /// The device's product (identity and licence) table: 49 bytes, closed by 0xFF, as
    /// SharedDeviceMethods.ReadProductInfoDataFromByteArray decodes it and
    /// SharedDeviceMethods.CreateProductByteArray encodes it. The Calculated values are worked
    /// out when the table is decoded and are not written back.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Product
    {
        public Product() { }

        /// <summary>
        /// Table byte 0; with HardwareReleaseHighID it makes CalculatedHardwareReleaseID.
        /// </summary>
        [DataMember]
        public virtual short HardwareReleaseLowID { get; set; }

        [DataMember]
        public virtual short HardwareReleaseHighID { get; set; }

        [DataMember]
        public virtual short ProductReleaseID { get; set; }

        [DataMember]
        public virtual short Credits { get; set; }

        [DataMember]
        public virtual short FirmwareTypeLocked { get; set; }

        [DataMember]
        public virtual short FirmwareNumberLocked { get; set; }

        [DataMember]
        public virtual short DeviceHardwareStatus { get; set; }

        [DataMember]
        public virtual short FirmwareProgramNo { get; set; }

        [DataMember]
        public virtual short SoftwareVersion { get; set; }

        [DataMember]
        public virtual short ProtocolVersion { get; set; }

        [DataMember]
        public virtual short FirmwareVersion { get; set; }

        [DataMember]
        public virtual short CustomerHighByte { get; set; }

        [DataMember]
        public virtual short CustomerLowByte { get; set; }

        /// <summary>
        /// Table bytes 13 to 16 hold the device serial number, most significant first.
        /// </summary>
        [DataMember]
        public virtual byte DeviceSerialNumber3 { get; set; }

        [DataMember]
        public virtual byte DeviceSerialNumber2 { get; set; }

        [DataMember]
        public virtual byte DeviceSerialNumber1 { get; set; }

        [DataMember]
        public virtual byte DeviceSerialNumber0 { get; set; }

        /// <summary>
        /// Table bytes 17 to 20 hold the board serial number, most significant first.
        /// </summary>
        [DataMember]
        public virtual byte BoardSerialNumber3 { get; set; }

        [DataMember]
        public virtual byte BoardSerialNumber2 { get; set; }

        [DataMember]
        public virtual byte BoardSerialNumber1 { get; set; }

        [DataMember]
        public virtual byte BoardSerialNumber0 { get; set; }

        [DataMember]
        public virtual short SponsorCounter { get; set; }

        [DataMember]
        public virtual short StartStatus { get; set; }

        /// <summary>
        /// Table bytes 23 to 26.
        /// </summary>
        [DataMember]
        public virtual byte RandomCode3 { get; set; }

        [DataMember]
        public virtual byte RandomCode2 { get; set; }

        [DataMember]
        public virtual byte RandomCode1 { get; set; }

        [DataMember]
        public virtual byte RandomCode0 { get; set; }

        [DataMember]
        public virtual byte DeviceFeatures { get; set; }

        /// <summary>
        /// Table bytes 28 to 47: the firmware name in ASCII, padded with zero bytes.
        /// </summary>
        [DataMember]
        public virtual string FirmwareName { get; set; }

        /// <summary>
        /// DeviceSerialNumber3 to 0, each padded to three digits, separated by spaces.
        /// </summary>
        [DataMember]
        public virtual string CalculatedSerialNo { get; set; }

        /// <summary>
        /// BoardSerialNumber3 to 0, each padded to two digits, separated by spaces ("dd dd dd dd").
        /// </summary>
        [DataMember]
        public virtual string CalculatedBoardSerialNo { get; set; }

        /// <summary>
        /// CustomerHighByte * 256 + CustomerLowByte.
        /// </summary>
        [DataMember]
        public virtual int CalculatedCustomerCode { get; set; }

        /// <summary>
        /// HardwareReleaseHighID * 256 + HardwareReleaseLowID, or HardwareReleaseLowID alone when that is 11.
        /// </summary>
        [DataMember]
        public virtual int CalculatedHardwareReleaseID { get; set; }
    }
}
