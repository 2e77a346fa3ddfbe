/*
 * Holds every setting of one Matrix control as plain auto-properties: the cell limits, step and
 * format, the modes, the row, column and lock indices, the axis titles, intervals and ranges, and
 * the brushes, font and sizes for the members prefixed MatrixGrid, MatrixCube and MatrixGraph.
 * Nothing here computes, checks or announces anything. A value set is kept as given until it is
 * set again, and every property starts at its type's default: 0, false or null.
 */
using System.Windows;
using System.Windows.Media;

namespace TuningLibrary.BL.View
{
    /// <summary>
    /// The state of one Matrix control: its colours, fonts, axes, ranges and modes. MatrixViewModel
    /// wraps it and raises the change notifications.
    /// </summary>
    public class MatrixView
    {
        public int MatrixMode { get; set; }
        public int MatrixRPMResolution { get; set; }
        public int MultiplyDivide { get; set; }
        public string CellFormat { get; set; }
        public int MatrixSize { get; set; }
        public bool IsTpsMatrix { get; set; }
        public bool IsMetric { get; set; }
        public int TuningMatrixIndex { get; set; }
        public string VisualMode { get; set; }
        public string TuneMode { get; set; }
        public int RowIndex { get; set; }
        public int ColIndex { get; set; }
        public int LockIndex { get; set; }
        /// <summary>
        /// No setter compares values. Keeping MinCellValue at or below MaxCellValue, and each Chart
        /// minimum below its maximum, is left to the code that sets them.
        /// </summary>
        public double MaxCellValue { get; set; }
        public double MinCellValue { get; set; }
        public double CellIncrementValue { get; set; }
        public double MaxY { get; set; }
        public double MaxX { get; set; }
        public string XAxisTitle { get; set; }
        public string YAxisTitle { get; set; }
        public string ZAxisTitle { get; set; }
        public double XAxisInterval { get; set; }
        public double YAxisInterval { get; set; }
        public double ZAxisInterval { get; set; }
        public bool ShowIntervals { get; set; }
        public double ChartMinXAxis { get; set; }
        public double ChartMaxXAxis { get; set; }
        public double ChartIntervalXAxis { get; set; }
        public double ChartIntervalYAxis { get; set; }
        public double ChartMinYAxis { get; set; }
        public double ChartMaxYAxis { get; set; }
        public int ChartYAxisOverLayValue { get; set; }
        public int ChartXAxisOverLayValue { get; set; }
        /// <summary>
        /// Every brush is held by reference, so the object set is the one returned. A later change
        /// to that brush's colour is seen by every reader of this property.
        /// </summary>
        public SolidColorBrush MatrixGridHeaderBackgroundColor { get; set; }
        public SolidColorBrush MatrixGridRealTimeFocusBlockColor { get; set; }
        public SolidColorBrush MatrixGridFocusBlockColor { get; set; }
        public SolidColorBrush MatrixGridRealtimeIndicatorColor { get; set; }
        public SolidColorBrush MatrixGridLockColor { get; set; }
        public SolidColorBrush MatrixGridHeaderForegoundColor { get; set; }
        public FontWeight MatrixGridFontWeight { get; set; }
        public double MatrixGridFontSize { get; set; }
        public SolidColorBrush MatrixCubeBackgroundColor { get; set; }
        public SolidColorBrush MatrixCubeWireFrameColor { get; set; }
        public SolidColorBrush MatrixCubeLabelForeground { get; set; }
        public SolidColorBrush MatrixCubeStrokeColor { get; set; }
        public double MatrixCubeStrokeThickness { get; set; }
        public SolidColorBrush MatrixCubeHighColor { get; set; }
        public SolidColorBrush MatrixCubeLowColor { get; set; }
        public SolidColorBrush MatrixGraphMajorStrokeColor { get; set; }
        public SolidColorBrush MatrixGraphBackgroundTopColor { get; set; }
        public SolidColorBrush MatrixGraphBackgroundBottomColor { get; set; }
        public SolidColorBrush MatrixGraphLockColor { get; set; }
        public SolidColorBrush MatrixGraphLineColor { get; set; }
        public SolidColorBrush MatrixGraphMarkerColor { get; set; }
        public SolidColorBrush MatrixGraphAxisLabelForeground { get; set; }
        public double MatrixGraphMarkerSize { get; set; }
        public double MatrixGraphLineThickness { get; set; }
        public int RPMFull { get; set; }
        public double RowHeight { get; set; }
        public bool RealTimeActive { get; set; }
        public bool IsMouseEnabled { get; set; }
        public bool ShowAllLines { get; set; }
    }
}
