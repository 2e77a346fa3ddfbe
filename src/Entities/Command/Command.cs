/*
 * Wraps a command type and its payload bytes, along with a retry count, a reference id and a
 * timestamp.
 */
using System;
using TuningLibrary.BL.Enum.Shared;

namespace TuningLibrary.BL.Entities.Command
{
    public class Command
    {
        public virtual CommandType Type { get; set; }
        public virtual byte[] CommandData { get; set; }
        public virtual int Tries { get; set; }
        public virtual Guid Reference { get; set; }
        public virtual DateTime AddedDate { get; set; }

        public Command(CommandType type, byte[] commandData)
        {
            Type = type;
            CommandData = commandData;
            // The count starts at 1 and each instance gets a new Guid. AddedDate uses local time,
            // not UTC.
            Tries = 1;
            Reference = Guid.NewGuid();
            this.AddedDate = DateTime.Now;
        }
    }
}
