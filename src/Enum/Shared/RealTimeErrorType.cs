/*
 * Severity of a real-time message. The values are numbered 0 to 2, so Error is the default.
 */
namespace TuningLibrary.BL.Enum.Shared
{
    public enum RealTimeErrorType
    {
        Error,
        Warning,
        Information
    }
}
