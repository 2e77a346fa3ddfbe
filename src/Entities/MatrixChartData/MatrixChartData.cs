/*
 * Names one chart line and collects its ChartDataPoint values in order.
 */
using System.Collections.Generic;
using TuningLibrary.BL.Entities.ChartData;

namespace TuningLibrary.BL.Entities.MatrixChartData
{
    public class MatrixChartData
    {
        public MatrixChartData(string lineHeading)
        {
            LineHeading = lineHeading;
            // Points starts as an empty list, so callers can add to it without a null check.
            Points = new List<ChartDataPoint>();
        }
        public string LineHeading { get; set; }
        public List<ChartDataPoint> Points { get; set; }
    }
}
