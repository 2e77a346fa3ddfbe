/*
 * Handles one arrow key for the chart view of this Matrix control, working on a vertical
 * ValueOverlay marker and the series named by seriesToMove. Left and Right move the marker from
 * one cell's X to the next, and only when tuningEnabledRealTime is false. Up and Down change Y
 * values in that series or in every series whose name contains "DataSeries", as picked by
 * tuningMode. Each new value is written back to MatrixData and to the DataPoint3D that
 * GetMatrixPointByIndex returns, and that point is appended to the shared updatePoints list.
 * Raised values stop at maxYAxis and lowered ones at the minimum of chart.Axes[1], and any other
 * key changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TuningLibrary.BL.Entities.ChartData;
using TuningLibrary.BL.Entities.MatrixData;
using Infragistics.Controls.Charts;
using System.Windows.Media;
namespace TuningLibrary.BL.SharedControls.Matrix
{
    public partial class Matrix : UserControl
    {
        /// <summary>
        /// The series' ItemsSource must be a List&lt;ChartDataPoint&gt;, and for Up and Down
        /// chart.Axes[1] must be a NumericYAxis, or the casts throw. Cells are edited in place
        /// through that list, so the chart data, MatrixData, the matching DataPoint3D and
        /// updatePoints all change together in one call. Up and Down run whatever
        /// tuningEnabledRealTime is; that flag only blocks marker moves. A tuningMode outside 0 to
        /// 9 leaves the data alone.
        /// </summary>
        public void AdjustAdjustmentAnnotation(XamDataChart chart, ValueOverlay adjustmentOverLay, System.Windows.Input.KeyEventArgs e, double incrementValue, string seriesToMove, bool tuningEnabledRealTime, int tuningMode, int keyCode, double maxYAxis)
        {
            // A cast, not a copy: workingData is the list the named series is bound to, so setting
            // cell.Y below changes the chart's own data points.
            List<ChartDataPoint> workingData = (List<ChartDataPoint>)(chart.Series[seriesToMove].ItemsSource);
            // FindIndex goes in list order, so with X ascending it returns the first cell at or
            // right of the marker. For cells at X = 0, 10 and 20: a marker at 10 gives 1, at 15
            // gives 2, and at 25 gives -1. Only Left, Right and mode 7 read this index.
            int cellIndex = workingData.FindIndex(x => x.X >= adjustmentOverLay.Value);
            // Right puts the marker on the X of the cell after cellIndex. It changes no cell
            // values and adds nothing to updatePoints.
            if (e.Key == Key.Right)
            {
                // move to the right 1 item 
                if (!tuningEnabledRealTime)
                {
                    // This guard keeps cellIndex + 1 in range, so the marker stays on the last
                    // cell. When cellIndex is -1 the test passes for any non-empty list and the
                    // marker goes to the first cell. With X = 0, 10, 20 and the marker between
                    // cells at 15, cellIndex is 2, so the marker stays put.
                    if (cellIndex < (workingData.Count - 1))
                    {
                        // The marker takes a cell's exact X value. This is what lets the
                        // exact-equality tests in the Up and Down modes find a cell afterwards.
                        adjustmentOverLay.Value = workingData[cellIndex + 1].X;
                    }
                }
            }
            else if (e.Key == Key.Left)
            {
                // move to the left 1 item 
                if (!tuningEnabledRealTime)
                {
                    // Left needs cellIndex above 0. At the first cell, or with -1 when the marker
                    // is past every cell, nothing moves. With X = 0, 10, 20 and the marker at 15,
                    // cellIndex is 2 and the marker goes to 10, the nearest cell on its left.
                    if (cellIndex > 0)
                    {
                        // Moving back one item from a marker between cells lands on the cell just
                        // left of the marker, because cellIndex pointed to the cell on its right.
                        adjustmentOverLay.Value = workingData[cellIndex - 1].X;
                    }
                }
            }
            else if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // move up a cell, or down a cell
                if (e.Key == Key.Up)
                {
                    // Up adds incrementValue to the chosen cells and caps each one at maxYAxis.
                    // The Down switch below uses the same mode numbers and picks the same cells,
                    // but subtracts instead.
                    switch (tuningMode)
                    {
                        // Vehicle Adjustment
                        case 0:
                        // Line Adjustment
                        case 6:
                            // Modes 0 and 6 share this code: only the seriesToMove cell whose X
                            // equals the marker changes.
                            foreach (ChartDataPoint cell in workingData)
                            {
                                // Exact double equality: this matches after Left or Right has put
                                // the marker on a cell's X. A marker left between cells matches
                                // nothing, and the press changes no data.
                                if (cell.X == adjustmentOverLay.Value)
                                {
                                    // The clamp puts the result at maxYAxis instead of skipping
                                    // the step. For example, Y = 95, incrementValue = 10 and
                                    // maxYAxis = 100 gives 105 > 100, so Y becomes 100. A further
                                    // press keeps it at 100.
                                    if (cell.Y + incrementValue <= maxYAxis)
                                    {
                                        cell.Y = cell.Y + incrementValue;
                                    }
                                        
                                    else
                                    {
                                        cell.Y = maxYAxis;
                                    }
                                        
                                    // In this mode MatrixData is written before the lookup, so it
                                    // takes the new value even when no DataPoint3D is found. In
                                    // the other modes MatrixData is written only inside the null
                                    // check.
                                    MatrixData[cell.Index].Z = cell.Y;
                                    // GetMatrixPointByIndex can return null. The point is updated
                                    // and queued only when one is found.
                                    DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                    if (testDataPoint != null)
                                    {
                                        testDataPoint.Z = cell.Y;
                                        // updatePoints is not checked for duplicates, so pressing
                                        // Up twice on the same cell appends the same point twice.
                                        updatePoints.Add(testDataPoint);
                                    }
                                    // Only the first matching cell changes. If two cells share
                                    // this X, the later one is left alone.
                                    break;
                                }
                            }
                            // The same list instance is assigned back; its cells were already
                            // changed in place above.
                            chart.Series[seriesToMove].ItemsSource = workingData;
                            break;
                        // Multiple Line Adjustment
                        case 1:
                            // Mode 1 walks every chart series by position, ignores the marker, and
                            // raises every cell of each series it accepts.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                // Only series whose Name contains "DataSeries" are edited. Other
                                // series on the chart, such as the one carrying the marker, are
                                // skipped.
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries"))
                                {
                                    // workingData is pointed at each accepted series in turn. From
                                    // here on it no longer refers to the seriesToMove list, which
                                    // is fine because the method ends after the switch.
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Same cap as in modes 0 and 6, applied to each cell on
                                        // its own, so cells that started at different heights can
                                        // end up equal at maxYAxis.
                                        if (cell.Y + incrementValue <= maxYAxis)
                                        {
                                            cell.Y = cell.Y + incrementValue;
                                        }
                                        else
                                        {
                                            cell.Y = maxYAxis;
                                        }
                                            
                                        // Here MatrixData is written only when a DataPoint3D is
                                        // found, so a cell with no point changes in the chart
                                        // alone.
                                        DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                        if (testDataPoint != null)
                                        {
                                            testDataPoint.Z = cell.Y;
                                            MatrixData[cell.Index].Z = cell.Y;
                                            updatePoints.Add(testDataPoint);
                                        }
                                    }
                                    // Assigned back once for each edited series, after all of its
                                    // cells have changed.
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Line Forward Adjustment
                        case 2:
                            // Mode 2 edits only the seriesToMove series.
                            foreach (ChartDataPoint cell in workingData)
                            {
                                // Every cell at or left of the marker is raised. With X = 0, 10,
                                // 20 and the marker at 10, the cells at 0 and 10 change and the
                                // one at 20 does not.
                                if (cell.X <= adjustmentOverLay.Value)
                                {
                                    if (cell.Y + incrementValue <= maxYAxis)
                                    {
                                        cell.Y = cell.Y + incrementValue;
                                    }
                                        
                                    else
                                    {
                                        cell.Y = maxYAxis;
                                    }
                                    // Each cell changed in this range queues its own point, so one
                                    // press can add several entries to updatePoints.
                                    DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                    if (testDataPoint != null)
                                    {
                                        testDataPoint.Z = cell.Y;
                                        MatrixData[cell.Index].Z = cell.Y;
                                        updatePoints.Add(testDataPoint);
                                    }
                                }
                            }
                            // Only the seriesToMove series is assigned back, since no other series
                            // was touched.
                            chart.Series[seriesToMove].ItemsSource = workingData;
                            break;
                        // Line Back Adjustment
                        case 3:
                            // Mode 3 is the mirror of mode 2 on the same single series.
                            foreach (ChartDataPoint cell in workingData)
                            {
                                // Every cell at or right of the marker is raised. With X = 0, 10,
                                // 20 and the marker at 10, the cells at 10 and 20 change.
                                if (cell.X >= adjustmentOverLay.Value)
                                {
                                    if (cell.Y + incrementValue <= maxYAxis)
                                    {
                                        cell.Y = cell.Y + incrementValue;
                                    }
                                        
                                    else
                                    {
                                        cell.Y = maxYAxis;
                                    }
                                    DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                    if (testDataPoint != null)
                                    {
                                        testDataPoint.Z = cell.Y;
                                        MatrixData[cell.Index].Z = cell.Y;
                                        updatePoints.Add(testDataPoint);
                                    }
                                }
                            }
                            chart.Series[seriesToMove].ItemsSource = workingData;
                            break;
                        // Multiple Line Forward Adjustment
                        case 4:
                            // Mode 4 edits one column, the cells whose X equals the marker, on a
                            // range of data series.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                // seriesIndex is the position in chart.Series, counting non-data
                                // series too, and it is compared straight with the combo box's
                                // SelectedIndex. Series at or after that position are edited. With
                                // nothing selected SelectedIndex is -1, so every data series
                                // passes.
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex >= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // As in modes 0 and 6, only a cell whose X equals the
                                        // marker exactly changes. Here no break follows, so every
                                        // matching cell in the series changes.
                                        if (cell.X == adjustmentOverLay.Value)
                                        {
                                            if (cell.Y + incrementValue <= maxYAxis)
                                            {
                                                cell.Y = cell.Y + incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = maxYAxis;
                                            }
                                                
                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    // Series that fail the name or position test are not assigned
                                    // back.
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Multiple Line Back Adjustment
                        case 5:
                            // Mode 5 is mode 4 with the range reversed: the same marker column, on
                            // series at or before the selected position.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                // With nothing selected, SelectedIndex is -1 and no seriesIndex
                                // passes, so this mode changes nothing.
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex <= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // An exact match again, so a marker between cells leaves
                                        // every series unchanged.
                                        if (cell.X == adjustmentOverLay.Value)
                                        {
                                            if (cell.Y + incrementValue <= maxYAxis)
                                            {
                                                cell.Y = cell.Y + incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = maxYAxis;
                                            }
                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }

                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Set Neighborhood Average Adjustment
                        case 7:
                            // The value is read from the seriesToMove cell at cellIndex before the
                            // loop reassigns workingData. cellIndex is the first cell at or past
                            // the marker, so a marker between cells uses the cell to its right.
                            // When cellIndex is -1, the marker is past the last cell and nothing
                            // changes.
                            if (cellIndex == -1)
                            {
                                // Leaving the switch here skips every write, so updatePoints gets
                                // nothing for this press.
                                break;
                            }
                            // Read while workingData still refers to the seriesToMove list. The
                            // loop below reassigns it, so this value has to be taken first.
                            double newValue = workingData[cellIndex].Y;
                            // Every data series at every position is flattened, not only the
                            // marker's column or the selected range.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries"))
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // The value is copied without the maxYAxis cap and without
                                        // incrementValue. For example, if the marker's cell holds
                                        // 42, every cell of every data series becomes 42.
                                        cell.Y = newValue;
                                        DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                        if (testDataPoint != null)
                                        {
                                            testDataPoint.Z = cell.Y;
                                            MatrixData[cell.Index].Z = cell.Y;
                                            updatePoints.Add(testDataPoint);
                                        }
                                    }
                                    // The whole series now holds one value, and each point that
                                    // was found was queued above.
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Multiple Lines Forward Average Adjustment
                        case 8:
                            // Mode 8 joins the series range of mode 4 with the cell range of mode
                            // 3.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                // Series at or after the selected position, counted in
                                // chart.Series, are edited. With nothing selected, SelectedIndex
                                // is -1 and all data series pass.
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex >= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // In each accepted series, cells at or right of the marker
                                        // are raised. This is the reverse of the cell test in mode
                                        // 2.
                                        if (cell.X >= adjustmentOverLay.Value)
                                        {
                                            if (cell.Y + incrementValue <= maxYAxis)
                                            {
                                                cell.Y = cell.Y + incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = maxYAxis;
                                            }
                                                
                                            // As in the other multi-series modes, MatrixData
                                            // changes only for cells that have a DataPoint3D.
                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Multiple Line Back Average Adjustment
                        case 9:
                            // Mode 9 joins the series range of mode 5 with the cell range of mode
                            // 2.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                // Series at or before the selected position are edited. With
                                // nothing selected none qualify, so nothing changes.
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex <= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Cells at or left of the marker are raised. With X = 0,
                                        // 10, 20 and the marker at 10, the cells at 0 and 10
                                        // change in every accepted series.
                                        if (cell.X <= adjustmentOverLay.Value)
                                        {
                                            if (cell.Y + incrementValue <= maxYAxis)
                                            {
                                                cell.Y = cell.Y + incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = maxYAxis;
                                            }
                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    // Assigned back inside the loop, so only series that were
                                    // edited get their source set again.
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                    }
                }
                else if (e.Key == Key.Down)
                {
                    // Down picks cells exactly as Up does for each mode, and its floor is the
                    // MinimumValue of the chart's second axis, read again for each cell.
                    switch (tuningMode)
                    {
                        // Vehicle Adjustment
                        case 0:
                        // Line Adjustment
                        case 6:
                            foreach (ChartDataPoint cell in workingData)
                            {
                                if (cell.X == adjustmentOverLay.Value)
                                {
                                    // The floor comes from the axis, not from a parameter. It must
                                    // be a NumericYAxis, or this cast throws on the first matching
                                    // cell.
                                    if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                    {
                                        cell.Y = cell.Y - incrementValue;
                                    }
                                        
                                    else
                                    {
                                        // Clamped to the floor instead of skipped. For example, Y
                                        // = 3, incrementValue = 5 and a minimum of 0 gives -2 < 0,
                                        // so Y becomes 0.
                                        cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                    }
                                        
                                    // As on Up, MatrixData is written here even when the lookup
                                    // below finds no DataPoint3D.
                                    MatrixData[cell.Index].Z = cell.Y;
                                    DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                    if (testDataPoint != null)
                                    {
                                        testDataPoint.Z = cell.Y;
                                        updatePoints.Add(testDataPoint);
                                    }
                                    // Only the first cell whose X equals the marker is lowered.
                                    break;
                                }
                            }
                            chart.Series[seriesToMove].ItemsSource = workingData;
                            break;
                        // Multiple Line Adjustment
                        case 1:
                            // Every cell of every data series is lowered, wherever the marker is.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries"))
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // The minimum is read again for each cell, so all cells in
                                        // all series share the same floor.
                                        if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                        {
                                            cell.Y = cell.Y - incrementValue;
                                        }
                                        else
                                        {
                                            cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                        }

                                        DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                        if(testDataPoint != null)
                                        {
                                            testDataPoint.Z = cell.Y;
                                            MatrixData[cell.Index].Z = cell.Y;
                                            updatePoints.Add(testDataPoint);
                                        }
                                    }
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Line Forward Adjustment
                        case 2:
                            // As on Up, mode 2 works only on the seriesToMove series.
                            foreach (ChartDataPoint cell in workingData)
                            {
                                // Cells at or left of the marker are lowered, the same range mode
                                // 2 raises on Up.
                                if (cell.X <= adjustmentOverLay.Value)
                                {
                                    if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                    {
                                        cell.Y = cell.Y - incrementValue;
                                    }
                                        
                                    else
                                    {
                                        cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                    }
                                        
                                    DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                    if (testDataPoint != null)
                                    {
                                        testDataPoint.Z = cell.Y;
                                        MatrixData[cell.Index].Z = cell.Y;
                                        updatePoints.Add(testDataPoint);
                                    }
                                }
                            }
                            chart.Series[seriesToMove].ItemsSource = workingData;
                            break;
                        // Line Back Adjustment
                        case 3:
                            // Mode 3 lowers the seriesToMove cells from the marker rightwards.
                            foreach (ChartDataPoint cell in workingData)
                            {
                                // Cells at or right of the marker are lowered. A marker past the
                                // last cell matches none, and nothing changes.
                                if (cell.X >= adjustmentOverLay.Value)
                                {
                                    if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                    {
                                        cell.Y = cell.Y - incrementValue;
                                    }
                                        
                                    else
                                    {
                                        cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                    }
                                        
                                    DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                    if (testDataPoint != null)
                                    {
                                        testDataPoint.Z = cell.Y;
                                        MatrixData[cell.Index].Z = cell.Y;
                                        updatePoints.Add(testDataPoint);
                                    }
                                }
                            }
                            chart.Series[seriesToMove].ItemsSource = workingData;
                            break;
                        // Multiple Line Forward Adjustment
                        case 4:
                            // Lowers the marker's column on data series at or after the selected
                            // position in chart.Series.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                // With nothing selected, SelectedIndex is -1 and every data series
                                // qualifies, as on Up.
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex >= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Needs an exact X match, so the marker must sit on a
                                        // cell's X.
                                        if (cell.X == adjustmentOverLay.Value)
                                        {
                                            if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                            {
                                                cell.Y = cell.Y - incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                            }

                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Multiple Line Back Adjustment
                        case 5:
                            // Lowers the marker's column on data series at or before the selected
                            // position. With nothing selected, no series is edited.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex <= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Every cell in a qualifying series whose X equals the
                                        // marker is lowered, not only the first one.
                                        if (cell.X == adjustmentOverLay.Value)
                                        {
                                            if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                            {
                                                cell.Y = cell.Y - incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                            }
                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Set Neighborhood Average Adjustment
                        case 7:
                            // As on Up, every data series cell takes the value of the seriesToMove
                            // cell at cellIndex, and a cellIndex of -1 changes nothing.
                            if (cellIndex == -1)
                            {
                                // A marker past the last cell leaves every series unchanged.
                                break;
                            }
                            // Taken from the seriesToMove list before workingData is repointed in
                            // the loop.
                            double newValue = workingData[cellIndex].Y;
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries"))
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Neither incrementValue nor the axis minimum is used, so
                                        // a Down press gives the same result as an Up press in
                                        // this mode.
                                        cell.Y = newValue;
                                        DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                        if (testDataPoint != null)
                                        {
                                            testDataPoint.Z = cell.Y;
                                            MatrixData[cell.Index].Z = cell.Y;
                                            updatePoints.Add(testDataPoint);
                                        }
                                    }
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Multiple Lines Forward Average Adjustment
                        case 8:
                            // Lowers cells at or right of the marker on data series at or after
                            // the selected position.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex >= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Cells left of the marker stay unchanged in every
                                        // accepted series.
                                        if (cell.X >= adjustmentOverLay.Value)
                                        {
                                            if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                            {
                                                cell.Y = cell.Y - incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                            }

                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                        // Multiple Line Back Average Adjustment
                        case 9:
                            // Lowers cells at or left of the marker on data series at or before
                            // the selected position.
                            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
                            {
                                if (chart.Series[seriesIndex].Name.Contains("DataSeries") && seriesIndex <= graphFocusLineComboBox.SelectedIndex)
                                {
                                    workingData = (List<ChartDataPoint>)(chart.Series[seriesIndex].ItemsSource);
                                    foreach (ChartDataPoint cell in workingData)
                                    {
                                        // Each cell is checked against the floor on its own, so
                                        // lower cells reach the minimum while higher ones keep
                                        // dropping by the full increment.
                                        if (cell.X <= adjustmentOverLay.Value)
                                        {
                                            if (cell.Y - incrementValue >= ((NumericYAxis)chart.Axes[1]).MinimumValue)
                                            {
                                                cell.Y = cell.Y - incrementValue;
                                            }
                                                
                                            else
                                            {
                                                cell.Y = ((NumericYAxis)chart.Axes[1]).MinimumValue;
                                            }
                                            DataPoint3D testDataPoint = GetMatrixPointByIndex(cell.Index);
                                            if (testDataPoint != null)
                                            {
                                                testDataPoint.Z = cell.Y;
                                                MatrixData[cell.Index].Z = cell.Y;
                                                updatePoints.Add(testDataPoint);
                                            }
                                        }
                                    }
                                    // The last write of the method; updatePoints now holds every
                                    // point this key press changed.
                                    chart.Series[seriesIndex].ItemsSource = workingData;
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
