/*
 * Plain pair of a timestamp and a double value, one chart sample each.
 */
using System;

namespace TuningLibrary.BL.Entities.DataLog
{
    public class DataLogChartData
    {

        public DataLogChartData() { }

        public DataLogChartData(DateTime x, Double y)
        {
            this.X = x;
            this.Y = y;
        }

        public DateTime X { get; set; }
        public double Y { get; set; }
    }
}
