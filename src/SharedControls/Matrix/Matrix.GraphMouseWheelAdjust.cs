/*
 * Applies one mouse-wheel tick to the tuning chart and the matrix behind it. A positive Delta
 * raises values, a negative Delta lowers them, and tuningMode picks which chart points change.
 * Points are changed in place in the series' List<ChartDataPoint> item sources. Each new value is
 * copied into MatrixData and the 3D point by the point's Index, always in the single-point modes
 * and elsewhere only when GetMatrixPointByIndex finds a point. Single-point modes send the value
 * at once through UpdateSinglePoint and append to the shared updatePoints list, while the other
 * modes rebuild updatePoints for the tick and pass it to UpdateMultiplePoints. Rises stop at
 * maxYAxis and falls at the minimum of the chart's second axis, except in the column modes, which
 * copy an existing value instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Charts;
using System.Windows.Media;
using Microsoft.Win32;
using System.Drawing;
using Color = System.Windows.Media.Color;
using System.Windows.Input;
using TuningLibrary.BL.Entities.ChartData;
using TuningLibrary.BL.Entities.MatrixData;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    public partial class Matrix : UserControl
    {
        #region Public Methods

        /// <summary>
        /// Adjusts the mouse wheel chart.
        /// </summary>
        /// <param name="chart">The chart.</param>
        /// <param name="adjustmentOverLay">The adjustment over lay.</param>
        /// <param name="e">The e.</param>
        /// <param name="seriesToMove">The series to move.</param>
        /// <param name="tuningMode">The tuning mode.</param>
        /// <param name="incrementValue">The increment value.</param>
        /// <param name="maxYAxis">The maximum y axis.</param>
        public void AdjustMouseWheelChart(XamDataChart chart, ValueOverlay adjustmentOverLay, MouseWheelEventArgs e, string seriesToMove, int tuningMode, double incrementValue, double maxYAxis)
        {
            // Reads the item source of the series named by seriesToMove, which must be a
            // List<ChartDataPoint> or the cast throws. Modes 0, 6, 2 and 3, and the lowering case
            // 7, work on this list alone. The other modes replace data with each data series' list
            // in turn, so once they run it no longer refers to the seriesToMove list.
            List<ChartDataPoint> data = (List<ChartDataPoint>)chart.Series[seriesToMove].ItemsSource;
            // Only the sign of Delta counts: any positive amount is one raise step and any
            // negative amount one lowering step, however far the wheel turned. A Delta of zero
            // matches neither branch, and a tuningMode with no case falls through the switch, so
            // both leave everything unchanged.
            if (e.Delta > 0)
            {
                switch (tuningMode)
                {
                    // Both case labels run the same code, changing only the point under the
                    // cursor.
                    case 0: // Single Point Tuning
                    case 6: // Randomise
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            // The match is exact double equality with the overlay value. The point
                            // must sit exactly at the cursor X, so an overlay value lying between
                            // two X values selects nothing.
                            if (dataPoint.X == adjustmentOverLay.Value)
                            {
                                // Clamp at the top. With Y 95, step 10 and maxYAxis 100, the sum
                                // 105 is over the limit, so Y becomes 100. With Y 85 it becomes
                                // 95. With a positive step, a Y already above maxYAxis is also
                                // pulled down to the limit.
                                if (dataPoint.Y + incrementValue <= maxYAxis)
                                {
                                    dataPoint.Y = dataPoint.Y + incrementValue;
                                }
                                else
                                {
                                    dataPoint.Y = maxYAxis;
                                }
                                // Single point modes write MatrixData and send the value with
                                // UpdateSinglePoint straight away, without looking up the 3D
                                // point. MatrixData must hold an entry at dataPoint.Index. The
                                // entry is queued in updatePoints, so the caller sees a change.
                                MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                UpdateSinglePoint(dataPoint.Index, dataPoint.Y);
                                updatePoints.Add(MatrixData[dataPoint.Index]);
                                // The break ends the search at the first point at the cursor X, so
                                // if a series holds the same X twice, only the first of them
                                // changes.
                                break;
                            }
                        }
                        // The same list object is assigned back, because its points were already
                        // changed in place. This runs even when no point matched.
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 1: // Whole Map tuning
                        // Unlike the single-point modes, each multi-point mode starts a fresh
                        // updatePoints list. Afterwards it holds only this tick's changes, not the
                        // points queued by earlier single-point ticks.
                        updatePoints = new List<DataPoint3D>();

                        // Walks every series on the chart, whatever seriesToMove names. A series
                        // takes part only when its Name contains DataSeries, and all other series
                        // are left untouched.
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            if (chart.Series[index].Name.Contains("DataSeries"))
                            {
                                // data now refers to this series' list. The seriesToMove list read
                                // at the top is not used again in this mode.
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    if (dataPoint.Y + incrementValue <= maxYAxis)
                                    {
                                        dataPoint.Y = dataPoint.Y + incrementValue;
                                    }
                                    else
                                    {
                                        dataPoint.Y = maxYAxis;
                                    }
                                    // The 3D point is looked up by the chart point's Index. When
                                    // none is found, the chart Y has already changed, but neither
                                    // MatrixData nor updatePoints is touched for that point.
                                    var pt = GetMatrixPointByIndex(dataPoint.Index);
                                    if (pt != null)
                                    {
                                        pt.Z = dataPoint.Y;
                                        // Both the found point and the MatrixData entry at the
                                        // same Index get the new Z. MatrixData must hold an entry
                                        // at that Index whenever the lookup succeeds, or the
                                        // indexer fails.
                                        MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                        updatePoints.Add(pt);
                                    }
                                }
                                // Each series gets its own list back inside the loop, right after
                                // its points change.
                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        // All changed points go to UpdateMultiplePoints in one call after every
                        // series is done, not one call per point. If no point had a 3D match, an
                        // empty list is passed.
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 2: // Up and Left
                        updatePoints = new List<DataPoint3D>();
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            // Only the seriesToMove list is used here, and every point with X at
                            // or below the cursor changes. With X values 1000, 1500 and 2000 and
                            // the cursor at 1500, the points at 1000 and 1500 rise by one step and
                            // 2000 stays.
                            if (dataPoint.X <= adjustmentOverLay.Value)
                            {
                                if (dataPoint.Y + incrementValue <= maxYAxis)
                                {
                                    dataPoint.Y = dataPoint.Y + incrementValue;
                                }
                                else
                                {
                                    dataPoint.Y = maxYAxis;
                                }
                                // The 3D lookup and the MatrixData write follow the same rules as
                                // in the whole-map mode.
                                var pt = GetMatrixPointByIndex(dataPoint.Index);
                                if (pt != null)
                                {
                                    pt.Z = dataPoint.Y;
                                    MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                    updatePoints.Add(pt);
                                }
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        // The list written back is the seriesToMove list, since data is never
                        // reassigned in this mode.
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 3: // Up and Right
                        updatePoints = new List<DataPoint3D>();
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            // Mirror of the previous mode: points with X at or above the cursor
                            // change. With the cursor at 1500 and X values 1000, 1500 and 2000,
                            // the points at 1500 and 2000 rise.
                            if (dataPoint.X >= adjustmentOverLay.Value)
                            {
                                if (dataPoint.Y + incrementValue <= maxYAxis)
                                {
                                    dataPoint.Y = dataPoint.Y + incrementValue;
                                }
                                else
                                {
                                    dataPoint.Y = maxYAxis;
                                }
                                var pt = GetMatrixPointByIndex(dataPoint.Index);
                                if (pt != null)
                                {
                                    pt.Z = dataPoint.Y;
                                    MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                    updatePoints.Add(pt);
                                }
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 4: // Down and Left
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // The filter compares a position in chart.Series, where non-data
                            // series are counted too, with the selected index of
                            // graphFocusLineComboBox. Data series at that position or later take
                            // part. With the selection at 2, the series at positions 2, 3 and
                            // onward change if their Name contains DataSeries.
                            if (chart.Series[index].Name.Contains("DataSeries") && index >= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    // Within each chosen series, only points exactly at the cursor
                                    // X change, so the effect is one column across several series.
                                    // There is no break, so every exact match in a series changes.
                                    if (dataPoint.X == adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y + incrementValue <= maxYAxis)
                                        {
                                            dataPoint.Y = dataPoint.Y + incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = maxYAxis;
                                        }

                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }

                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 5: // Down and Right
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // Same as the previous mode, but with positions up to and including
                            // the selected index. With the selection at 2, the data series at
                            // positions 0, 1 and 2 take part.
                            if (chart.Series[index].Name.Contains("DataSeries") && index <= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    if (dataPoint.X == adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y + incrementValue <= maxYAxis)
                                        {
                                            dataPoint.Y = dataPoint.Y + incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = maxYAxis;
                                        }
                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }

                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 7: // Whole Column +
                        // On a raise, column mode sets values rather than adding to them. The Y of
                        // the first point in the selected series whose X is at or past the cursor
                        // is copied to every point of every data series. With X values 1000, 1500
                        // and 2000 and the cursor at 1200, index 1 is found, and the Y at 1500
                        // becomes the value of the whole map. Neither the step nor the axis limits
                        // are applied. With the cursor past the last point nothing changes.
                        int pointIndex = data.FindIndex(x => x.X >= adjustmentOverLay.Value);
                        // This exit comes before updatePoints is replaced. The list keeps whatever
                        // the previous tick left in it, and no update is sent.
                        if (pointIndex == -1)
                        {
                            break;
                        }
                        // The value is read from the seriesToMove list before the loop below
                        // reassigns data. Read later, it would come from another series.
                        double pointZ = data[pointIndex].Y;
                        updatePoints = new List<DataPoint3D>();
                        // This copy ignores graphFocusLineComboBox, so every data series is
                        // overwritten whatever line is selected.
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            if (chart.Series[index].Name.Contains("DataSeries"))
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    dataPoint.Y = pointZ;
                                    var pt = GetMatrixPointByIndex(dataPoint.Index);
                                    if (pt != null)
                                    {
                                        pt.Z = dataPoint.Y;
                                        MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                        updatePoints.Add(pt);
                                    }
                                }
                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 8: // Whole Row +
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // Two limits combine here: data series at or after the selected
                            // position, and, within each, points at or right of the cursor. With
                            // the selection at 1 and the cursor at 1500, series from position 1 on
                            // change their points at 1500 and 2000.
                            if (chart.Series[index].Name.Contains("DataSeries") && index >= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    // Each chosen point rises by one step, up to maxYAxis.
                                    if (dataPoint.X >= adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y + incrementValue <= maxYAxis)
                                        {
                                            dataPoint.Y = dataPoint.Y + incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = maxYAxis;
                                        }
                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }

                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 9: // Whole Row -
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // The opposite corner of the previous mode: data series up to and
                            // including the selected position.
                            if (chart.Series[index].Name.Contains("DataSeries") && index <= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    // Within each of those series, points at or left of the cursor
                                    // change. With the cursor at 1500, the points at 1000 and 1500
                                    // rise.
                                    if (dataPoint.X <= adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y + incrementValue <= maxYAxis)
                                        {
                                            dataPoint.Y = dataPoint.Y + incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = maxYAxis;
                                        }
                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }
                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                }
            }
            // This is a separate check rather than an else, so a Delta of zero does nothing. Its
            // cases mirror the raise branch with subtraction and a lower limit, apart from the
            // column mode.
            if (e.Delta < 0)
            {
                switch (tuningMode)
                {
                    case 0: // Single Point Tuning
                    case 6: // Randomise
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            if (dataPoint.X == adjustmentOverLay.Value)
                            {
                                // The lower limit is the MinimumValue of the chart's second axis,
                                // not a parameter. That axis must be a NumericYAxis, because
                                // otherwise the as-cast gives null and reading MinimumValue
                                // throws. With Y 3, step 5 and minimum 0, the result -2 is below
                                // the limit, so Y becomes 0.
                                if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                {
                                    dataPoint.Y = dataPoint.Y - incrementValue;
                                }
                                else
                                {
                                    dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                }
                                // Same path as the raise. MatrixData is written by Index and
                                // UpdateSinglePoint sends the value. The entry is then appended to
                                // updatePoints without clearing it, so repeated single-point ticks
                                // pile up in the list.
                                MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                UpdateSinglePoint(dataPoint.Index, dataPoint.Y);
                                updatePoints.Add(MatrixData[dataPoint.Index]);
                                break;
                            }
                        }
                        // Assigned back even when no point sits exactly at the cursor X.
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 1: // Whole Map tuning
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            if (chart.Series[index].Name.Contains("DataSeries"))
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    // The axis minimum is read again for every point. Each point
                                    // drops by one step and stops at that minimum.
                                    if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                    {
                                        dataPoint.Y = dataPoint.Y - incrementValue;
                                    }
                                    else
                                    {
                                        dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                    }
                                    // Points without a 3D match are lowered on the chart only and
                                    // are not queued.
                                    var pt = GetMatrixPointByIndex(dataPoint.Index);
                                    if (pt != null)
                                    {
                                        pt.Z = dataPoint.Y;
                                        MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                        updatePoints.Add(pt);
                                    }
                                }
                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 2: // Up and Left
                        updatePoints = new List<DataPoint3D>();
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            // Lowers the points of the seriesToMove list at or left of the cursor,
                            // clamped at the axis minimum.
                            if (dataPoint.X <= adjustmentOverLay.Value)
                            {
                                if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                {
                                    dataPoint.Y = dataPoint.Y - incrementValue;
                                }
                                else
                                {
                                    dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                }
                                var pt = GetMatrixPointByIndex(dataPoint.Index);
                                if (pt != null)
                                {
                                    pt.Z = dataPoint.Y;
                                    MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                    updatePoints.Add(pt);
                                }
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 3: // Up and Right
                        updatePoints = new List<DataPoint3D>();
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            // Lowers the points of the seriesToMove list at or right of the
                            // cursor.
                            if (dataPoint.X >= adjustmentOverLay.Value)
                            {
                                if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                {
                                    dataPoint.Y = dataPoint.Y - incrementValue;
                                }
                                else
                                {
                                    dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                }
                                var pt = GetMatrixPointByIndex(dataPoint.Index);
                                if (pt != null)
                                {
                                    pt.Z = dataPoint.Y;
                                    MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                    updatePoints.Add(pt);
                                }
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 4: // Down and Left
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // Same position filter as raising case 4: data series at or after the
                            // selected index of graphFocusLineComboBox.
                            if (chart.Series[index].Name.Contains("DataSeries") && index >= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    // Only exact matches with the cursor X drop, one step each.
                                    if (dataPoint.X == adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                        {
                                            dataPoint.Y = dataPoint.Y - incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                        }

                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }

                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 5: // Down and Right
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // Same position filter as raising case 5: data series at or before the
                            // selected index.
                            if (chart.Series[index].Name.Contains("DataSeries") && index <= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    if (dataPoint.X == adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                        {
                                            dataPoint.Y = dataPoint.Y - incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                        }
                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }

                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 7: // Whole Column -
                        updatePoints = new List<DataPoint3D>();
                        foreach (ChartDataPoint dataPoint in data)
                        {
                            // Lowering in column mode differs from raising. It works only on the
                            // seriesToMove list and needs a point exactly at the cursor X rather
                            // than the first one at or past it. It then copies that point's Y to
                            // every point of that one series, not to every data series.
                            if (dataPoint.X == adjustmentOverLay.Value)
                            {
                                // With Y values 10, 20 and 30 at X 1000, 1500 and 2000 and the
                                // cursor at 1500, all three become 20. No step or limit is
                                // applied. The inner loop changes only the items' Y values, not
                                // the list itself, so the outer foreach stays valid.
                                foreach (ChartDataPoint d in data)
                                {
                                    // dataPoint is itself in data, so it is set to its own value,
                                    // while every other point in the series takes its Y.
                                    d.Y = dataPoint.Y;
                                    var pt = GetMatrixPointByIndex(d.Index);
                                    if (pt != null)
                                    {
                                        pt.Z = d.Y;
                                        MatrixData[d.Index].Z = d.Y;
                                        updatePoints.Add(pt);
                                    }
                                }
                                // The break stops at the first exact match. With no match, nothing
                                // changes, but UpdateMultiplePoints still gets the fresh empty
                                // list and the series is assigned back.
                                break;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        chart.Series[seriesToMove].ItemsSource = data;
                        break;
                    case 8: // Whole Row +
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // Same selection as the raising case with this number: data series at
                            // or after the selected position and points at or past the cursor,
                            // each lowered by one step.
                            if (chart.Series[index].Name.Contains("DataSeries") && index >= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    if (dataPoint.X >= adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                        {
                                            dataPoint.Y = dataPoint.Y - incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                        }
                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }

                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        UpdateMultiplePoints(updatePoints);
                        break;
                    case 9: // Whole Row -
                        updatePoints = new List<DataPoint3D>();
                        for (int index = 0; index < chart.Series.Count; index++)
                        {
                            // Same selection as raising case 9: data series up to the selected
                            // position and points at or left of the cursor, each lowered down to
                            // the axis minimum at most.
                            if (chart.Series[index].Name.Contains("DataSeries") && index <= graphFocusLineComboBox.SelectedIndex)
                            {
                                data = (List<ChartDataPoint>)chart.Series[index].ItemsSource;
                                foreach (ChartDataPoint dataPoint in data)
                                {
                                    if (dataPoint.X <= adjustmentOverLay.Value)
                                    {
                                        if (dataPoint.Y - incrementValue >= (chart.Axes[1] as NumericYAxis).MinimumValue)
                                        {
                                            dataPoint.Y = dataPoint.Y - incrementValue;
                                        }
                                        else
                                        {
                                            dataPoint.Y = (chart.Axes[1] as NumericYAxis).MinimumValue;
                                        }
                                        var pt = GetMatrixPointByIndex(dataPoint.Index);
                                        if (pt != null)
                                        {
                                            pt.Z = dataPoint.Y;
                                            MatrixData[dataPoint.Index].Z = dataPoint.Y;
                                            updatePoints.Add(pt);
                                        }
                                    }
                                }
                                chart.Series[index].ItemsSource = data;
                            }
                        }
                        // Sends the collected points in one call after every chosen series is
                        // lowered. Points with no 3D match were changed on the chart only.
                        UpdateMultiplePoints(updatePoints);
                        break;
                }
            }
        }
        #endregion
    }
}
