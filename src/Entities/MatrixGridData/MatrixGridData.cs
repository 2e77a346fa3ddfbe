/*
 * Holds one grid row as a string heading plus 32 double values, Col1 to Col32, all plain
 * auto-properties with no checks or logic.
 */
namespace TuningLibrary.BL.Entities.MatrixGridData
{
    /// <summary>
    /// One row of the Matrix grid: the row's heading and one value a column. Matrix.BindDataGrid
    /// names the grid's fields after these properties.
    /// </summary>
    public class MatrixGridData
    {
        /// <summary>
        /// RowHeader is the only non-numeric property. The 32 doubles default to 0 until they are
        /// set.
        /// </summary>
        public string RowHeader { get; set; }
        public double Col1 { get; set; }
        public double Col2 { get; set; }
        public double Col3 { get; set; }
        public double Col4 { get; set; }
        public double Col5 { get; set; }
        public double Col6 { get; set; }
        public double Col7 { get; set; }
        public double Col8 { get; set; }
        public double Col9 { get; set; }
        public double Col10 { get; set; }
        public double Col11 { get; set; }
        public double Col12 { get; set; }
        public double Col13 { get; set; }
        public double Col14 { get; set; }
        public double Col15 { get; set; }
        public double Col16 { get; set; }
        public double Col17 { get; set; }
        public double Col18 { get; set; }
        public double Col19 { get; set; }
        public double Col20 { get; set; }
        public double Col21 { get; set; }
        public double Col22 { get; set; }
        public double Col23 { get; set; }
        public double Col24 { get; set; }
        public double Col25 { get; set; }
        public double Col26 { get; set; }
        public double Col27 { get; set; }
        public double Col28 { get; set; }
        public double Col29 { get; set; }
        public double Col30 { get; set; }
        public double Col31 { get; set; }
        /// <summary>
        /// Col32 is the last column, so one instance holds at most 32 values for each row.
        /// </summary>
        public double Col32 { get; set; }
    }
}
