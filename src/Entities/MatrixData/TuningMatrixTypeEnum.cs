namespace TuningLibrary.BL.Entities.MatrixData
{
    /// <summary>
    /// The cell range a Matrix edit applies to, the same index as MatrixViewModel.TuningMatrixIndex.
    /// </summary>
    public enum TuningMatrixTypeEnum
    {
        MassAirFlow = 0,
        ECT = 1,
        IAT = 2,
        AirFuelRatio = 3,
        IAC = 4,
        Spark = 5,
        Injectorswarmup = 6,
        Injectorstartup = 7,
        WUE = 8,
        Injector = 9
    }
}
