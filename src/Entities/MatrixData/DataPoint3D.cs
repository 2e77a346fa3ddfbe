namespace TuningLibrary.BL.Entities.MatrixData
{
    /// <summary>
    /// One cell of a tuning map. In the map's own points X is the column (from 1), Y the row (from
    /// 0), Z the cell value and Index the cell's byte position; the plot points of
    /// MatrixDataContainer hold chart coordinates in X and Y instead.
    /// </summary>
    public class DataPoint3D
    {
        /// <summary>
        /// The axis order of a map: in LoadRpm the chart lines run by column.
        /// </summary>
        public enum MatrixMode
        {
            LoadRpm = 0
        }

        public DataPoint3D() { }

        public DataPoint3D(double x, double y, double z, int index)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.Index = index;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// The cell's column (from 1) and row (from 0) as whole numbers.
        /// </summary>
        public System.Drawing.Point Location
        {
            get { return new System.Drawing.Point((int)this.X, (int)this.Y); }
        }
    }
}
