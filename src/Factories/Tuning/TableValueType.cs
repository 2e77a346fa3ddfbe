namespace TuningLibrary.BL.Factories.Tuning
{
    /// <summary>
    /// The kind of values a Matrix edits, the same index as MatrixViewModel.TuningMatrixIndex.
    /// </summary>
    public enum TableValueType
    {
        MatrixValues = 0,
        RpmLabels = 1,
        YAxisLabels = 2,
        ThrottleLabels = 3,
        IatLabels = 4,
        CltLabels = 5,
        AfrTargetValues = 6,
        IgnitionValues = 7,
        BaroLabels = 8,
        ControlVariableLabels = 9
    }
}
