using TuningLibrary.BL.Enum.Shared;

namespace TuningLibrary.BL.Entities.RealTimeError
{
    /// <summary>
    /// One alert row of the real-time errors grid. ImageSource is set by the grid from Type.
    /// </summary>
    public class RealTimeError
    {
        public RealTimeErrorType Type { get; set; }
        public string Description { get; set; }
        public string ImageSource { get; set; }

        public RealTimeError() { }
    }
}
