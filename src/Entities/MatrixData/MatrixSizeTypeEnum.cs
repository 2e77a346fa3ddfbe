namespace TuningLibrary.BL.Entities.MatrixData
{
    /// <summary>
    /// The number of rows and columns of a Matrix.
    /// </summary>
    public enum MatrixSizeTypeEnum
    {
        EightByEight = 8
    }
}
