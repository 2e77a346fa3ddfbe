/*
 * Builds and refreshes the two line charts of the matrix control, and handles tuning on the tune
 * graph. BindVisualGraph sets both axes from the view model, then sorts MatrixData into up to
 * sixteen lists of chart points, one per line. BindDataGraph hands those same list objects to the
 * tune graph, so both charts read the same point objects. RefreshVisualGraphValues copies current
 * Z values into the existing points, and rebinds fully when the point count no longer matches
 * MatrixData. The key and wheel handlers start a fresh updatePoints list, let an adjustment helper
 * fill it, and write the map to the device only when it is non-empty. Every method here logs
 * exceptions through TuningFactory instead of letting them escape.
 */
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Newtonsoft.Json;
using Infragistics.Windows.Editors;
using System;
using System.Windows;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.ViewModels;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using TuningLibrary.BL.Entities.ChartData;
using TuningLibrary.BL.Methods;
using static TuningLibrary.BL.Entities.MatrixData.DataPoint3D;
using TuningLibrary.BL.SharedControls;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix : UserControl
    {

        #region Fields

        /// <summary>
        /// Settings that steer axis setup, line mapping and the tuning handlers: sizes, mode,
        /// units, limits and tune options. This file reads it but never assigns it.
        /// </summary>
        MatrixViewModel MatrixDataViewModel;
        /// <summary>
        /// The matrix cells the graphs are built from. Each cell's X and Y pick its line and
        /// position, and its Z is the plotted value. A null list makes BindVisualGraph do nothing
        /// and makes RefreshVisualGraphValues return early.
        /// </summary>
        public List<DataPoint3D> MatrixData;

        #endregion Fields

        #region Events
        #endregion Events

        #region Event Handlers

        /// <summary>
        /// Tunes the focused line of the tune graph by the arrow keys, over the cells that
        /// TuningMatrixIndex picks, and sends the changed cells to the device and the visual.
        /// </summary>
        private void matrixChart_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A fresh list is needed so that the count checked after the adjustment reflects
                // only this key press and not points left from an earlier one.
                updatePoints = new List<DataPoint3D>();
                // The helper works on the series picked in graphFocusLineComboBox, so a key tunes
                // only the focused line. The increment, the real-time flag, TuningMatrixIndex, 0
                // and MaxCellValue are passed through as they are.
                AdjustAdjustmentAnnotation(matrixChart, graphAdjustmentOverLay, e, MatrixDataViewModel.CellIncrementValue, matrixChart.Series[graphFocusLineComboBox.SelectedIndex].Name,
                    MatrixDataViewModel.RealTimeActive, MatrixDataViewModel.TuningMatrixIndex, 0, MatrixDataViewModel.MaxCellValue);
                // An empty list means the key changed nothing, so the device write and the point
                // update are both skipped.
                if (updatePoints.Count > 0)
                {
                    WriteDataMatrixToDevice();
                    // The changed points go to UpdateMultiplePoints after the map is written. The
                    // wheel handler below does only the write.
                    UpdateMultiplePoints(updatePoints);
                }
                // The arrow keys stay with the graph rather than moving the focus.
                e.Handled = e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down;
            }
            catch (Exception exception)
            {
                // The exception is logged and swallowed. e.Handled is then never set, so the key
                // is not marked as handled.
                TuningFactory.LogError(exception.ToString());
            }
        }

        /// <summary>
        /// Tunes the tune graph by the mouse wheel when mouse tuning is on, and sends the map to
        /// the device when points changed.
        /// </summary>
        private void matrixChart_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // With mouse tuning off, the handler does nothing and leaves e.Handled alone, so
                // the wheel keeps its normal effect.
                if (MatrixDataViewModel.IsMouseEnabled)
                {
                    updatePoints = new List<DataPoint3D>();
                    // This follows the same path as the key handler. Here TuningMatrixIndex comes
                    // before CellIncrementValue in the argument list.
                    AdjustMouseWheelChart(matrixChart, graphAdjustmentOverLay, e, matrixChart.Series[graphFocusLineComboBox.SelectedIndex].Name,
                        MatrixDataViewModel.TuningMatrixIndex, MatrixDataViewModel.CellIncrementValue, MatrixDataViewModel.MaxCellValue);
                    if (updatePoints.Count > 0)
                    {
                        WriteDataMatrixToDevice();
                    }
                    // The event is marked handled even when no point changed, so while mouse
                    // tuning is on, the wheel never reaches enclosing controls.
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                TuningFactory.LogError(exception.ToString());
            }
        }

        #endregion Event Handlers

        #region Methods

        #region Visual Graph Methods
        /// <summary>
        /// Rebuilds every line of the visual graph from MatrixData: it clears the sixteen series,
        /// sets the Y and X axes, sorts each cell into one of sixteen point lists, binds them back,
        /// then applies line visibility. It does nothing when MatrixData or matrixVisualChart is
        /// null. Its X positions depend on the axis interval it sets first, so the axis steps must
        /// stay ahead of the point loops.
        /// </summary>
        public void BindVisualGraph()
        {
            try
            {
                if(MatrixData != null)
                {
                    // One list per line, row1 to row16. Cells beyond sixteen lines have no list to
                    // go into.
                    List<ChartDataPoint> row1ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row2ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row3ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row4ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row5ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row6ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row7ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row8ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row9ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row10ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row11ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row12ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row13ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row14ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row15ChartData = new List<ChartDataPoint>();
                    List<ChartDataPoint> row16ChartData = new List<ChartDataPoint>();

                    if (matrixVisualChart != null)
                    {
                        // Detaching every series first means the chart holds no old lists while
                        // the axes change and the new lists are filled.
                        matrixVisualChart.Series["row1VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row2VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row3VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row4VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row5VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row6VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row7VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row8VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row9VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row10VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row11VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row12VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row13VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row14VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row15VisualDataSeries"].ItemsSource = null;
                        matrixVisualChart.Series["row16VisualDataSeries"].ItemsSource = null;


                        // Y step, for example: MaxCellValue 40 gives steps of 2, and MaxCellValue
                        // 60 gives steps of 5.
                        if (MatrixDataViewModel.MaxCellValue >= 50)
                        {
                            matrixVisualGraphYAxis.Interval = 5;
                        }
                        else
                        {
                            matrixVisualGraphYAxis.Interval = 2;
                        }

                        // Two units of headroom above the largest cell, so MaxCellValue 40 gives a
                        // top of 42.
                        matrixVisualGraphYAxis.MaximumValue = MatrixDataViewModel.MaxCellValue + 2;

                        double intervalOffset = 0;

                        // Only the 8 by 8 size gets a 0.1 margin on the X maximum. Other sizes use
                        // the exact maximum.
                        if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                        {
                            intervalOffset = 0.1;
                        }

                        // Non-TPS matrices scale X to MaxY in LoadRpm mode and to MaxX otherwise.
                        // TPS matrices use a fixed range of 0 to 100.
                        if (!MatrixDataViewModel.IsTpsMatrix)
                        {
                            if (MatrixDataViewModel.MatrixMode == (int)MatrixMode.LoadRpm)
                            {
                                if (MatrixDataViewModel.IsMetric)
                                {
                                    matrixVisualGraphXAxis.MaximumValue = MatrixDataViewModel.MaxY + intervalOffset;

                                    // The interval splits the range into MatrixSize-1 steps, so
                                    // the first and last cells land on 0 and on the maximum. For
                                    // example, MaxY 300 with size 16 gives 300/15 = 20.
                                    matrixVisualGraphXAxis.Interval = Math.Round(MatrixDataViewModel.MaxY / (MatrixDataViewModel.MatrixSize - 1), 2);
                                    matrixVisualGraphXAxis.Label = "{0:N1}";
                                }
                                else
                                {
                                    // The 0.1 margin is added before conversion, so the maximum is
                                    // ToPSI of the value with its margin.
                                    matrixVisualGraphXAxis.MaximumValue = CalculationMethods.ToPSI(MatrixDataViewModel.MaxY + intervalOffset);
                                    // The division happens before ToPSI, and the result is rounded
                                    // to two places afterwards.
                                    matrixVisualGraphXAxis.Interval = Math.Round(CalculationMethods.ToPSI(MatrixDataViewModel.MaxY / (MatrixDataViewModel.MatrixSize - 1)), 2);
                                    matrixVisualGraphXAxis.Label = "{0:N1}";
                                }
                            }
                            else
                            {
                                if (MatrixDataViewModel.IsMetric)
                                {
                                    // Same rules as the LoadRpm branch, with MaxX as the range.
                                    matrixVisualGraphXAxis.MaximumValue = MatrixDataViewModel.MaxX + intervalOffset;

                                    matrixVisualGraphXAxis.Interval = Math.Round(MatrixDataViewModel.MaxX / (MatrixDataViewModel.MatrixSize - 1), 2);
                                    matrixVisualGraphXAxis.Label = "{0:N1}";
                                }
                                else
                                {
                                    matrixVisualGraphXAxis.MaximumValue = CalculationMethods.ToPSI(MatrixDataViewModel.MaxX + intervalOffset);
                                    matrixVisualGraphXAxis.Interval = Math.Round(CalculationMethods.ToPSI(MatrixDataViewModel.MaxX / (MatrixDataViewModel.MatrixSize - 1)), 2);
                                    matrixVisualGraphXAxis.Label = "{0:N1}";
                                }
                            }
                        }
                        else
                        {
                            // Size 16 gives 100/15, rounded to 6.67. The last cell then sits at
                            // 6.67 × 15 = 100.05, under the fixed top of 105. Size 8 gives 100/7,
                            // rounded to 14.29.
                            matrixVisualGraphXAxis.Interval = Math.Round(Convert.ToDouble(100) / (MatrixDataViewModel.MatrixSize - 1), 2);
                            matrixVisualGraphXAxis.MaximumValue = 105;
                            matrixVisualGraphXAxis.Label = "{0:N1}";
                        }

                        // In LoadRpm mode each line is one X value of the matrix, with points
                        // running along reversed Y. In other modes each line is one reversed-Y
                        // row, with points running along X.
                        if (MatrixDataViewModel.MatrixMode == (int)MatrixMode.LoadRpm)
                        {
                            foreach (DataPoint3D rowPoint in MatrixData)
                            {
                                // X is one-based, so X-1 of 0 to 15 picks row1 to row16. Any other
                                // value, including a fractional one, matches no case, and that
                                // cell is left out of the graph.
                                switch (rowPoint.X - 1)
                                {
                                    case 15d:
                                        // The X position is (MatrixSize-1-Y) times the interval
                                        // set above, so Y = MatrixSize-1 plots at 0. For example,
                                        // size 16, Y 0 and interval 20 give 15 × 20 = 300.
                                        row16ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 14d:
                                        row15ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 13d:
                                        row14ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 12d:
                                        row13ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 11d:
                                        row12ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 10d:
                                        row11ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 9d:
                                        row10ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 8d:
                                        row9ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 7d:
                                        row8ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 6d:
                                        row7ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 5d:
                                        row6ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 4d:
                                        row5ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 3d:
                                        row4ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 2d:
                                        row3ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 1d:
                                        row2ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 0d:
                                        row1ChartData.Add(new ChartDataPoint((MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            foreach (DataPoint3D rowPoint in MatrixData)
                            {
                                // Y is reversed: with size 16, Y 15 goes to row1 and Y 0 goes to
                                // row16. Keys outside 0 to 15 drop the cell.
                                switch (MatrixDataViewModel.MatrixSize - 1 - rowPoint.Y)
                                {
                                    case 0d:
                                        // X-1 times the interval places X 1 at 0. For example, X 4
                                        // with interval 20 plots at 60.
                                        row1ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 1d:
                                        row2ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 2d:
                                        row3ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 3d:
                                        row4ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 4d:
                                        row5ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 5d:
                                        row6ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 6d:
                                        row7ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 7d:
                                        row8ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 8d:
                                        row9ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 9d:
                                        row10ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 10d:
                                        row11ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 11d:
                                        row12ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 12d:
                                        row13ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 13d:
                                        row14ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 14d:
                                        row15ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    case 15d:
                                        row16ChartData.Add(new ChartDataPoint((rowPoint.X - 1) * matrixVisualGraphXAxis.Interval, rowPoint.Z, rowPoint.Index));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // Each series gets its own new list. BindDataGraph later hands these same
                        // list objects to the tune graph.
                        matrixVisualChart.Series["row1VisualDataSeries"].ItemsSource = row1ChartData;
                        matrixVisualChart.Series["row2VisualDataSeries"].ItemsSource = row2ChartData;
                        matrixVisualChart.Series["row3VisualDataSeries"].ItemsSource = row3ChartData;
                        matrixVisualChart.Series["row4VisualDataSeries"].ItemsSource = row4ChartData;
                        matrixVisualChart.Series["row5VisualDataSeries"].ItemsSource = row5ChartData;
                        matrixVisualChart.Series["row6VisualDataSeries"].ItemsSource = row6ChartData;
                        matrixVisualChart.Series["row7VisualDataSeries"].ItemsSource = row7ChartData;
                        matrixVisualChart.Series["row8VisualDataSeries"].ItemsSource = row8ChartData;
                        matrixVisualChart.Series["row9VisualDataSeries"].ItemsSource = row9ChartData;
                        matrixVisualChart.Series["row10VisualDataSeries"].ItemsSource = row10ChartData;
                        matrixVisualChart.Series["row11VisualDataSeries"].ItemsSource = row11ChartData;
                        matrixVisualChart.Series["row12VisualDataSeries"].ItemsSource = row12ChartData;
                        matrixVisualChart.Series["row13VisualDataSeries"].ItemsSource = row13ChartData;
                        matrixVisualChart.Series["row14VisualDataSeries"].ItemsSource = row14ChartData;
                        matrixVisualChart.Series["row15VisualDataSeries"].ItemsSource = row15ChartData;
                        matrixVisualChart.Series["row16VisualDataSeries"].ItemsSource = row16ChartData;

                        // Visibility is applied after binding, so that only the focused line shows
                        // when ShowAllLines is off.
                        SetVisualGraphLineVisibility();
                    }
                }
            }
            catch (Exception exception)
            {
                TuningFactory.LogError(exception.ToString());
            }
        }

        /// <summary>
        /// Shows all sixteen visual graph lines when ShowAllLines is set, otherwise only one
        /// focused line. That line comes from the graph combo box in graph tune mode, or from the
        /// grid's active cell in table mode.
        /// </summary>
        public void SetVisualGraphLineVisibility()
        {
            try
            {
                if (matrixVisualChart == null)
                {
                    return;
                }

                // 0 means show every line. A value from 1 to 16 names the single row series to
                // show.
                int targetLineIndex = 0;

                if (!MatrixDataViewModel.ShowAllLines)
                {
                    // The default when no focus can be read, such as table mode with no active
                    // cell. It maps to row2 below.
                    int lineIndex = 1;
                    // If in graph mode.
                    if (MatrixDataViewModel.TuneMode.ToLower() == "graph")
                    {
                        // The TuneMode check ignores case. The combo index is zero-based, in the
                        // same order as the tune graph's series.
                        lineIndex = graphFocusLineComboBox.SelectedIndex;
                    }
                    // If we are in Table mode and have an active cell.
                    else if (matrixGrid != null && matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.Record != null)
                    {
                        if (MatrixDataViewModel.MatrixMode == (int)MatrixMode.LoadRpm)
                        {
                            lineIndex = matrixGrid.ActiveCell.Field.Index - 1;
                        }
                        else
                        {
                            lineIndex = MatrixDataViewModel.MatrixSize - 1 - matrixGrid.ActiveCell.Record.Index;
                        }
                    }
                    targetLineIndex = (lineIndex >= 1 && lineIndex <= 15) ? lineIndex + 1 : 1;
                }

                for (int i = 1; i <= 16; i++)
                {
                    Visibility visibility = (targetLineIndex == 0 || i == targetLineIndex) ? Visibility.Visible : Visibility.Hidden;
                    var series = matrixVisualChart.Series["row" + i + "VisualDataSeries"];
                    // Only changed values are written, so repeated calls leave series that already
                    // match untouched.
                    if (series.Visibility != visibility)
                    {
                        series.Visibility = visibility;
                    }
                }
            }
            catch (Exception exception)
            {
                TuningFactory.LogError(exception.ToString());
            }
        }

        /// <summary>
        /// Updates the plotted values of the visual graph in place from MatrixData, without
        /// rebuilding the lists. It falls back to BindVisualGraph when the number of bound points
        /// differs from MatrixData.Count.
        /// </summary>
        private void RefreshVisualGraphValues()
        {
            try
            {
                if (MatrixData == null || matrixVisualChart == null)
                {
                    return;
                }

                // Check point count first
                int count = 0;
                List<List<ChartDataPoint>> seriesPoints = new List<List<ChartDataPoint>>();
                for (int i = 1; i <= 16; i++)
                {
                    // A series whose ItemsSource is null, or not a List<ChartDataPoint>, is
                    // skipped and counts as zero points.
                    if (matrixVisualChart.Series["row" + i + "VisualDataSeries"].ItemsSource is List<ChartDataPoint> points)
                    {
                        seriesPoints.Add(points);
                        count += points.Count;
                    }
                }

                // A mismatch replaces all lists through a full rebind. Cells that BindVisualGraph
                // left out also make the counts differ, so such data is rebound on every refresh.
                // The visibility call below is then skipped, because BindVisualGraph applies
                // visibility itself.
                if (count != MatrixData.Count)
                {
                    BindVisualGraph();
                    return;
                }

                // Update values only
                foreach (var points in seriesPoints)
                {
                    foreach (var chartPoint in points)
                    {
                        // Points are matched by Index, not by position, so order within a list
                        // does not matter. A point with no matching cell keeps its old value.
                        var p = GetMatrixPointByIndex(chartPoint.Index);
                        if (p != null)
                        {
                            // After BindDataGraph the tune graph holds these same list objects, so
                            // the new Y is in the items of both graphs.
                            chartPoint.Y = p.Z;
                        }
                    }
                }
                // Reapplied after the update, because the focused line or ShowAllLines may have
                // changed since the last bind.
                SetVisualGraphLineVisibility();
            }
            catch (Exception exception)
            {
                TuningFactory.LogError(exception.ToString());
            }
        }
        #endregion Visual Graph Methods

        #region Data Graph Methods
        /// <summary>
        /// Binds the tune graph: its sixteen lines are those of the visual graph, which
        /// BindVisualGraph works out from MatrixData, and its axes follow the visual graph's axes.
        /// </summary>
        public void BindDataGraph()
        {
            try
            {
                // This must run first. The tune graph takes its lists from the visual chart, so
                // the reverse order would attach the previous lists, or none.
                BindVisualGraph();

                for (int i = 1; i <= 16; i++)
                {
                    // Tune graph series are addressed by position, so series 0 to 15 must be in
                    // row1 to row16 order. Both graphs then hold the same list objects.
                    matrixChart.Series[i - 1].ItemsSource = matrixVisualChart.Series["row" + i + "VisualDataSeries"].ItemsSource;
                }

                SetDataGraphLineVisibility();
            }
            catch (Exception exception)
            {
                TuningFactory.LogError(exception.ToString());
            }
        }

        /// <summary>
        /// Shows every line of the tune graph when ShowAllLines is set, otherwise only the line
        /// picked in graphFocusLineComboBox.
        /// </summary>
        public void SetDataGraphLineVisibility()
        {
            try
            {
                if (matrixChart == null)
                {
                    return;
                }

                for (int i = 0; i < 16; i++)
                {
                    // The zero-based loop index is compared with SelectedIndex directly. With
                    // ShowAllLines off and no selection (-1), every line is hidden.
                    Visibility visibility = (MatrixDataViewModel.ShowAllLines || i == graphFocusLineComboBox.SelectedIndex) ? Visibility.Visible : Visibility.Hidden;
                    if (matrixChart.Series[i].Visibility != visibility)
                    {
                        matrixChart.Series[i].Visibility = visibility;
                    }
                }
            }
            catch (Exception exception)
            {
                TuningFactory.LogError(exception.ToString());
            }
        }
        #endregion Data Graph Methods
        #endregion Methods
    }
}
