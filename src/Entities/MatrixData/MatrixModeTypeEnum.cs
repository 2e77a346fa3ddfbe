namespace TuningLibrary.BL.Entities.MatrixData
{
    /// <summary>
    /// The axis order of a Matrix, as MatrixViewModel.MatrixMode holds it.
    /// </summary>
    public enum MatrixModeTypeEnum
    {
        RefreshMatrix = 0
    }
}
