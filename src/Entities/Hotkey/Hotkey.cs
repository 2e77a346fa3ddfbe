/*
 * Serializable hotkey binding that links an integer action to a key name and its numeric code,
 * plus a flag marking the primary key.
 */
using System;
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Hotkey
{
    [Serializable]
    [DataContract]
    public class Hotkey
    {
        public Hotkey(int action, string key, int code, bool isPrimaryKey)
        {
            this.Action = action;
            this.Code = code;
            this.Key = key;
            this.IsPrimaryKey = isPrimaryKey;
        }

        /// <summary>
        /// Leaves Key null and Action, Code and IsPrimaryKey at their defaults of 0 and false until
        /// the setters or deserialization fill them.
        /// </summary>
        public Hotkey() { }

        [DataMember]
        public virtual int Action { get; set; }

        [DataMember]
        public virtual string Key { get; set; }

        [DataMember]
        public virtual int Code { get; set; }

        [DataMember]
        public virtual bool IsPrimaryKey { get; set; }
    }
}
