/*
 * Plain settings for one output pin: its pin index, a type id, and a low and a high limit.
 */
namespace TuningLibrary.BL.Entities.GPOutput
{
    public class GPOutput
    {
        public int PinIndex { get; set; }
        public short TypeID { get; set; }
        public int LowLimit { get; set; }
        public int HighLimit { get; set; }

        public GPOutput() { }
    }
}
