namespace TuningLibrary.BL.Entities.Hotkey
{
    /// <summary>
    /// The Matrix hotkeys by the setting id that GlobalMethods.ReadHotkeys stores in Hotkey.Code.
    /// </summary>
    public enum SystemKeys
    {
        PageUp = 110,
        PageDown = 111,
        Lockcells = 114,
        Up = 115,
        Down = 116,
        ZoomIn = 117,
        ZoomOut = 118
    }
}
