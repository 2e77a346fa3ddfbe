namespace TuningLibrary.BL.Entities.SetupTableAlert
{
    /// <summary>
    /// One alert row of the setup table alerts grid.
    /// </summary>
    public class SetupAlert
    {
        public string Description { get; set; }

        public SetupAlert() { }
    }
}
