/*
 * Serializable container that keeps two groups of hotkeys, one for the system and one for the data
 * logger.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Hotkey
{
    [Serializable]
    [DataContract]
    public class ApplicationHotKeys
    {
        public ApplicationHotKeys()
        {
            // Both lists start empty rather than null, so callers can add keys straight away.
            this.SystemKeys = new List<Hotkey>();
            this.DataLoggerKeys = new List<Hotkey>();
        }

        [DataMember]
        public List<Hotkey> SystemKeys { get; set; }

        [DataMember]
        public List<Hotkey> DataLoggerKeys { get; set; }
    }
}
