/*
 * Holds one text value per output pin as a serializable data contract, with no checks or defaults,
 * so any pin's name stays null until it is set.
 */
using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.PinIndexTable
{
    /// <summary>
    /// The names of the functions set on the device's output pins, as
    /// SharedDeviceMethods.ExportDevicePinLayout writes them beside each pin.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PinIndexTable
    {
        public PinIndexTable() { }

        /// <summary>
        /// With no Name given, each DataMember is serialized under its property name, so renaming a
        /// property changes the stored form and breaks reading data already saved.
        /// </summary>
        [DataMember]
        public virtual string ComboOutput1 { get; set; }

        [DataMember]
        public virtual string ComboOutput2 { get; set; }

        [DataMember]
        public virtual string ComboOutput3 { get; set; }

        [DataMember]
        public virtual string ComboOutput4 { get; set; }

        [DataMember]
        public virtual string CoilNegative5 { get; set; }

        [DataMember]
        public virtual string CoilNegative6 { get; set; }

        [DataMember]
        public virtual string Negative1 { get; set; }

        [DataMember]
        public virtual string Negative2 { get; set; }

        [DataMember]
        public virtual string Negative3 { get; set; }
    }
}
