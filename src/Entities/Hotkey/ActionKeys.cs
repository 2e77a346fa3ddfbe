namespace TuningLibrary.BL.Entities.Hotkey
{
    /// <summary>
    /// The modifier held with a hotkey, as Hotkey.Action stores it; 0 is none.
    /// </summary>
    public enum ActionKeys
    {
        ActionKeyAlt = 1,
        ActionKeyControl = 2,
        ActionKeyShift = 3
    }
}
