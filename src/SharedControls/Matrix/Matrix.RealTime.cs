/*
 * Drives the matrix control's live display from engine readings and saves its splitter layout.
 * SetRealTimeValues takes a live cell position, a full RPM reading and a load value (MAP or TPS).
 * It moves the cursor overlays and snaps a one-point pointer series to the matching cell centre.
 * It also sets the pointer chart's axis window around that point, keeps the graph focus-line combo
 * on the live line, and converts the load into the unit shown by the graph cursors. Mode 0 puts
 * RPM on X and load on Y, every other mode swaps them, and the xValue and yValue fields carry over
 * between calls. The splitter drag handlers write the grid's row heights and column widths through
 * ConfigurationMethods.SaveSettings, and every method logs exceptions through
 * TuningFactory.LogError instead of rethrowing.
 */
using Infragistics.Controls.Charts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TuningLibrary.BL.Entities;
using TuningLibrary.BL.Entities.ChartData;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.Methods;
using TuningLibrary.BL.ViewModels;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    public partial class Matrix : UserControl
    {
        /// <summary>
        /// Sets the real-time cursor, data point and graph adjustment values
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="rpmFull"></param>
        /// <param name="mapTPSValue"></param>
        public void SetRealTimeValues(int colIndex, int rowIndex, int rpmFull, int mapTPSValue, bool forceUpdate = false)
        {
            // Everything below sits in one try block, so an exception at any step is logged at the
            // catch and the rest of the call is skipped, which can leave overlays and axes only
            // partly updated.
            try
            {
                // While real time is paused or the matrix is being bound, the call is dropped
                // outright and is not queued: RPMFull, the indexes and both graph cursors keep
                // their old values.
                if (!pauseRealTime && !BindingMatrix)
                {
                    // RPMFull is stored before the change check, so the comparison and the cursor
                    // positions below already use the new reading.
                    MatrixDataViewModel.RPMFull = rpmFull;
                    // MatrixMode 0 puts RPM on the pointer chart's X axis and load on Y, while
                    // every other mode swaps them; the two branches otherwise mirror each other
                    // step for step.
                    if (MatrixDataViewModel.MatrixMode == 0)
                    {
                        //Cell Is VE
                        MatrixDataViewModel.ColIndex = ((colIndex > MatrixDataViewModel.MatrixSize - 1) ? MatrixDataViewModel.MatrixSize - 1 : colIndex) + 1;
                        // ColIndex, set just above, is the column clamped to MatrixSize - 1 and
                        // made 1-based. RowIndex inverts the clamped row: with MatrixSize 16,
                        // rowIndex 3 gives 12 and rowIndex 20 clamps to 15 and gives 0.
                        MatrixDataViewModel.RowIndex = (MatrixDataViewModel.MatrixSize - 1) - ((rowIndex > MatrixDataViewModel.MatrixSize - 1) ? MatrixDataViewModel.MatrixSize - 1 : rowIndex);

                        // The redraw runs only when the RPM in hundreds or the load differs from
                        // what the overlays already show, so repeated identical samples do no
                        // chart work; forceUpdate bypasses this test.
                        if (((matrixXOverLay.Value != (MatrixDataViewModel.RPMFull / 100)) || (matrixYOverLay.Value != mapTPSValue)) || forceUpdate)
                        {
                            // The adjustment overlay is only moved while tuning in graph mode with
                            // real time active.
                            if (MatrixDataViewModel.TuneMode.ToLower() == "graph" && MatrixDataViewModel.RealTimeActive)
                            {
                                // The curve is read from the series selected in
                                // graphFocusLineComboBox before the combo is moved to this call's
                                // column further down, so it is the previously selected line.
                                List<ChartDataPoint> activeCurve = (List<ChartDataPoint>)this.matrixChart.Series[graphFocusLineComboBox.SelectedIndex].ItemsSource;
                                // A series with no items source gives null and the overlay is left
                                // alone; an items source of another type would make the cast throw
                                // and end up in the catch.
                                if (activeCurve != null)
                                {
                                    // (MatrixSize - 1) - RowIndex undoes the row inversion and
                                    // gives back the clamped rowIndex, so with MatrixSize 16 and
                                    // RowIndex 12 the X of point 3 on the focus curve is used.
                                    double x = activeCurve[(MatrixDataViewModel.MatrixSize - 1) - MatrixDataViewModel.RowIndex].X;
                                    // Writing only on change avoids reassigning the overlay on
                                    // every identical sample.
                                    if (this.graphAdjustmentOverLay.Value != x)
                                    {
                                        this.graphAdjustmentOverLay.Value = x;
                                    }
                                }
                            }

                            //Set Chart X-Axis
                            MatrixDataViewModel.ChartIntervalXAxis = 1;
                            // The X window is centred on the column's RPM. The step is
                            // MatrixRPMResolution / 100 per column, doubled for the EightByEight
                            // size, and the axis extends half a step, rounded up, to each side.
                            if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                            {
                                // xValue comes from the raw colIndex, not the clamped ColIndex.
                                // Example: resolution 500 on EightByEight gives a step of 10, so
                                // colIndex 3 gives xValue 30.
                                xValue = colIndex * ((MatrixDataViewModel.MatrixRPMResolution * 2) / 100);
                                // Worked through for resolution 500 and colIndex 3 on
                                // EightByEight: 3000 / 100 = 30, half of 10 is 5, so the axis runs
                                // from 25 to 35.
                                MatrixDataViewModel.ChartMinXAxis = ((colIndex * (MatrixDataViewModel.MatrixRPMResolution * 2)) / 100) - MatrixDataViewModel.ChartIntervalXAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution * 2 / 100) / 2));
                                MatrixDataViewModel.ChartMaxXAxis = ((colIndex * (MatrixDataViewModel.MatrixRPMResolution * 2)) / 100) + MatrixDataViewModel.ChartIntervalXAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution * 2 / 100) / 2));
                            }
                            else
                            {
                                // On other sizes the step is not doubled: resolution 500 gives a
                                // step of 5, so colIndex 3 gives xValue 15.
                                xValue = colIndex * (MatrixDataViewModel.MatrixRPMResolution / 100);
                                // Half of 5 is 2.5, which rounds up to 3, so the axis runs from 12
                                // to 18 and the window is one unit wider than the step.
                                MatrixDataViewModel.ChartMinXAxis = ((colIndex * MatrixDataViewModel.MatrixRPMResolution) / 100) - MatrixDataViewModel.ChartIntervalXAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution / 100) / 2));
                                MatrixDataViewModel.ChartMaxXAxis = ((colIndex * MatrixDataViewModel.MatrixRPMResolution) / 100) + MatrixDataViewModel.ChartIntervalXAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution / 100) / 2));
                            }

                            //Change Cursor Position
                            this.matrixXOverLay.Value = MatrixDataViewModel.RPMFull / 100;

                            //Update the Focus Line Combobox (if necessary)
                            if (MatrixDataViewModel.TuneMode.ToLower() == "graph" && MatrixDataViewModel.RealTimeActive)
                            {
                                // ColIndex - 1 is the clamped zero-based column, so the focus line
                                // follows the live column whenever graph tuning is active.
                                if (graphFocusLineComboBox.SelectedIndex != (MatrixDataViewModel.ColIndex - 1))
                                {
                                    graphFocusLineComboBox.SelectedIndex = (MatrixDataViewModel.ColIndex - 1);
                                }
                            }

                            //Set Chart Y-Axis
                            if (MatrixDataViewModel.MatrixSize == 16)
                            {
                                // For size 16 the Y bands are 17 wide and centred on multiples of
                                // 17 from 0 to 255; the axis spans one band. A load of 30 falls in
                                // 27 to 43, giving yValue 34 and an axis from 26 to 43. A boundary
                                // value such as 26 goes to the lower band, and negative loads land
                                // in the first band. From 265 up no branch matches, and sizes
                                // other than 16, EightByEight and 9 set no Y value here at all.
                                if (mapTPSValue <= 9) { MatrixDataViewModel.ChartMinYAxis = -9; yValue = 0; MatrixDataViewModel.ChartMaxYAxis = 9; }
                                else if (mapTPSValue >= 10 && mapTPSValue <= 26) { MatrixDataViewModel.ChartMinYAxis = 9; yValue = 17; MatrixDataViewModel.ChartMaxYAxis = 26; }
                                else if (mapTPSValue >= 27 && mapTPSValue <= 43) { MatrixDataViewModel.ChartMinYAxis = 26; yValue = 34; MatrixDataViewModel.ChartMaxYAxis = 43; }
                                else if (mapTPSValue >= 44 && mapTPSValue <= 60) { MatrixDataViewModel.ChartMinYAxis = 43; yValue = 51; MatrixDataViewModel.ChartMaxYAxis = 60; }
                                else if (mapTPSValue >= 61 && mapTPSValue <= 77) { MatrixDataViewModel.ChartMinYAxis = 60; yValue = 68; MatrixDataViewModel.ChartMaxYAxis = 77; }
                                else if (mapTPSValue >= 78 && mapTPSValue <= 94) { MatrixDataViewModel.ChartMinYAxis = 77; yValue = 85; MatrixDataViewModel.ChartMaxYAxis = 94; }
                                else if (mapTPSValue >= 95 && mapTPSValue <= 111) { MatrixDataViewModel.ChartMinYAxis = 94; yValue = 102; MatrixDataViewModel.ChartMaxYAxis = 111; }
                                else if (mapTPSValue >= 112 && mapTPSValue <= 128) { MatrixDataViewModel.ChartMinYAxis = 111; yValue = 119; MatrixDataViewModel.ChartMaxYAxis = 128; }
                                else if (mapTPSValue >= 129 && mapTPSValue <= 145) { MatrixDataViewModel.ChartMinYAxis = 128; yValue = 136; MatrixDataViewModel.ChartMaxYAxis = 145; }
                                else if (mapTPSValue >= 146 && mapTPSValue <= 162) { MatrixDataViewModel.ChartMinYAxis = 145; yValue = 153; MatrixDataViewModel.ChartMaxYAxis = 162; }
                                else if (mapTPSValue >= 163 && mapTPSValue <= 179) { MatrixDataViewModel.ChartMinYAxis = 162; yValue = 170; MatrixDataViewModel.ChartMaxYAxis = 179; }
                                else if (mapTPSValue >= 180 && mapTPSValue <= 196) { MatrixDataViewModel.ChartMinYAxis = 179; yValue = 187; MatrixDataViewModel.ChartMaxYAxis = 196; }
                                else if (mapTPSValue >= 197 && mapTPSValue <= 213) { MatrixDataViewModel.ChartMinYAxis = 196; yValue = 204; MatrixDataViewModel.ChartMaxYAxis = 213; }
                                else if (mapTPSValue >= 214 && mapTPSValue <= 230) { MatrixDataViewModel.ChartMinYAxis = 213; yValue = 221; MatrixDataViewModel.ChartMaxYAxis = 230; }
                                else if (mapTPSValue >= 231 && mapTPSValue <= 247) { MatrixDataViewModel.ChartMinYAxis = 230; yValue = 238; MatrixDataViewModel.ChartMaxYAxis = 247; }
                                else if (mapTPSValue >= 248 && mapTPSValue <= 264) { MatrixDataViewModel.ChartMinYAxis = 247; yValue = 255; MatrixDataViewModel.ChartMaxYAxis = 264; }
                            }
                            else if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                            {
                                // EightByEight bands are 34 wide and centred on multiples of 34 up
                                // to 238. A load of 100 lands in 86 to 119, giving yValue 102 and
                                // an axis from 85 to 119. From 256 up nothing matches, so yValue
                                // and the range stay as they were.
                                if (mapTPSValue <= 17) { MatrixDataViewModel.ChartMinYAxis = -17; yValue = 0; MatrixDataViewModel.ChartMaxYAxis = 17; }
                                else if (mapTPSValue >= 18 && mapTPSValue <= 51) { MatrixDataViewModel.ChartMinYAxis = 17; yValue = 34; MatrixDataViewModel.ChartMaxYAxis = 51; }
                                else if (mapTPSValue >= 52 && mapTPSValue <= 85) { MatrixDataViewModel.ChartMinYAxis = 51; yValue = 68; MatrixDataViewModel.ChartMaxYAxis = 85; }
                                else if (mapTPSValue >= 86 && mapTPSValue <= 119) { MatrixDataViewModel.ChartMinYAxis = 85; yValue = 102; MatrixDataViewModel.ChartMaxYAxis = 119; }
                                else if (mapTPSValue >= 120 && mapTPSValue <= 153) { MatrixDataViewModel.ChartMinYAxis = 119; yValue = 136; MatrixDataViewModel.ChartMaxYAxis = 153; }
                                else if (mapTPSValue >= 154 && mapTPSValue <= 187) { MatrixDataViewModel.ChartMinYAxis = 153; yValue = 170; MatrixDataViewModel.ChartMaxYAxis = 187; }
                                else if (mapTPSValue >= 188 && mapTPSValue <= 221) { MatrixDataViewModel.ChartMinYAxis = 187; yValue = 204; MatrixDataViewModel.ChartMaxYAxis = 221; }
                                else if (mapTPSValue >= 222 && mapTPSValue <= 255) { MatrixDataViewModel.ChartMinYAxis = 221; yValue = 238; MatrixDataViewModel.ChartMaxYAxis = 255; }
                            }
                            else if (MatrixDataViewModel.MatrixSize == 9)
                            {
                                // Bands here are 32 wide and centred on multiples of 32 up to 256.
                                // A boundary value such as 48 or 80 falls in the lower band.
                                // Anything from 272 up matches no branch, and yValue and the Y
                                // range keep their values from the previous call.
                                if (mapTPSValue <= 16) { MatrixDataViewModel.ChartMinYAxis = -16; yValue = 0; MatrixDataViewModel.ChartMaxYAxis = 16; }
                                else if (mapTPSValue >= 17 && mapTPSValue <= 48) { MatrixDataViewModel.ChartMinYAxis = 16; yValue = 32; MatrixDataViewModel.ChartMaxYAxis = 48; }
                                else if (mapTPSValue >= 49 && mapTPSValue <= 80) { MatrixDataViewModel.ChartMinYAxis = 48; yValue = 64; MatrixDataViewModel.ChartMaxYAxis = 80; }
                                else if (mapTPSValue >= 81 && mapTPSValue <= 112) { MatrixDataViewModel.ChartMinYAxis = 80; yValue = 96; MatrixDataViewModel.ChartMaxYAxis = 112; }
                                else if (mapTPSValue >= 113 && mapTPSValue <= 144) { MatrixDataViewModel.ChartMinYAxis = 112; yValue = 128; MatrixDataViewModel.ChartMaxYAxis = 144; }
                                else if (mapTPSValue >= 145 && mapTPSValue <= 176) { MatrixDataViewModel.ChartMinYAxis = 144; yValue = 160; MatrixDataViewModel.ChartMaxYAxis = 176; }
                                else if (mapTPSValue >= 177 && mapTPSValue <= 208) { MatrixDataViewModel.ChartMinYAxis = 176; yValue = 192; MatrixDataViewModel.ChartMaxYAxis = 208; }
                                else if (mapTPSValue >= 209 && mapTPSValue <= 240) { MatrixDataViewModel.ChartMinYAxis = 208; yValue = 224; MatrixDataViewModel.ChartMaxYAxis = 240; }
                                else if (mapTPSValue >= 241 && mapTPSValue < 272) { MatrixDataViewModel.ChartMinYAxis = 240; yValue = 256; MatrixDataViewModel.ChartMaxYAxis = 272; }
                            }

                            //Change Point Position
                            this.matrixYOverLay.Value = mapTPSValue;

                            //Set Up the two Points
                            var curve = new List<ChartDataPoint>();
                            // xValue and yValue are fields, so a value this call did not set, such
                            // as a load beyond every band, carries over from an earlier call into
                            // this point.
                            curve.Add(new ChartDataPoint(xValue, yValue));

                            //Set the Curve Position
                            this.matrixPointerChart.Series["matrixLineSeries"].ItemsSource = null;
                            // The ItemsSource is set to null before the new single-point list is
                            // assigned, so the series drops the old list before taking the new
                            // one.
                            this.matrixPointerChart.Series["matrixLineSeries"].ItemsSource = curve;

                            //Set the Pointer Chart Background Color (on cell-lock)

                            if ((this.matrixYOverLay.Value == curve[0].Y) && (this.matrixXOverLay.Value == curve[0].X))
                            {
                                // Assigning only on change avoids resetting the background on
                                // every redraw while the cell stays locked.
                                if (this.matrixPointerChart.Background != this.MatrixDataViewModel.MatrixGraphLockColor)
                                {
                                    this.matrixPointerChart.Background = this.MatrixDataViewModel.MatrixGraphLockColor;
                                }
                            }
                            else
                            {
                                // The same on-change check applies when returning to the gradient
                                // brush.
                                if (this.matrixPointerChart.Background != this.gradientBrush)
                                {
                                    this.matrixPointerChart.Background = this.gradientBrush;
                                }
                            }
                            curve.Clear();
                        }
                    }
                    else
                    {
                        //Cell Is Afr
                        MatrixDataViewModel.RowIndex = (MatrixDataViewModel.MatrixSize - 1) - ((rowIndex > MatrixDataViewModel.MatrixSize - 1) ? MatrixDataViewModel.MatrixSize - 1 : rowIndex);
                        // These are the same clamping and row inversion as in mode 0, in the other
                        // order; neither assignment depends on the other.
                        MatrixDataViewModel.ColIndex = ((colIndex > MatrixDataViewModel.MatrixSize - 1) ? MatrixDataViewModel.MatrixSize - 1 : colIndex) + 1;

                        // The axes are swapped here, so the Y overlay is compared with the RPM in
                        // hundreds and the X overlay with the load.
                        if (((matrixYOverLay.Value != MatrixDataViewModel.RPMFull / 100) || (matrixXOverLay.Value != mapTPSValue)) || forceUpdate)
                        {
                            if (MatrixDataViewModel.TuneMode.ToLower() == "graph" && MatrixDataViewModel.RealTimeActive)
                            {
                                // The focus line is the clamped rowIndex recovered from RowIndex,
                                // then bounded to the combo's item range.
                                int focusLine = (MatrixDataViewModel.MatrixSize - 1) - MatrixDataViewModel.RowIndex;
                                if (focusLine < 0)
                                {
                                    focusLine = 0;
                                }
                                else if (focusLine > graphFocusLineComboBox.Items.Count - 1)
                                {
                                    // With an empty combo this bound is -1. The range check that
                                    // follows then stops -1 from being selected, so the selection
                                    // is left untouched.
                                    focusLine = graphFocusLineComboBox.Items.Count - 1;
                                }
                                if (focusLine >= 0 && focusLine <= (graphFocusLineComboBox.Items.Count - 1) && graphFocusLineComboBox.SelectedIndex != focusLine)
                                {
                                    graphFocusLineComboBox.SelectedIndex = focusLine;
                                }
                            }

                            //Set Chart X-Axis
                            if (MatrixDataViewModel.MatrixSize == 16)
                            {
                                // The X bands on load reuse the size 16 table from mode 0: a load
                                // of 30 gives xValue 34 and an axis from 26 to 43, and from 265 up
                                // xValue keeps its previous value.
                                if (mapTPSValue <= 9) { MatrixDataViewModel.ChartMinXAxis = -9; xValue = 0; MatrixDataViewModel.ChartMaxXAxis = 9; }
                                else if (mapTPSValue >= 10 && mapTPSValue <= 26) { MatrixDataViewModel.ChartMinXAxis = 9; xValue = 17; MatrixDataViewModel.ChartMaxXAxis = 26; }
                                else if (mapTPSValue >= 27 && mapTPSValue <= 43) { MatrixDataViewModel.ChartMinXAxis = 26; xValue = 34; MatrixDataViewModel.ChartMaxXAxis = 43; }
                                else if (mapTPSValue >= 44 && mapTPSValue <= 60) { MatrixDataViewModel.ChartMinXAxis = 43; xValue = 51; MatrixDataViewModel.ChartMaxXAxis = 60; }
                                else if (mapTPSValue >= 61 && mapTPSValue <= 77) { MatrixDataViewModel.ChartMinXAxis = 60; xValue = 68; MatrixDataViewModel.ChartMaxXAxis = 77; }
                                else if (mapTPSValue >= 78 && mapTPSValue <= 94) { MatrixDataViewModel.ChartMinXAxis = 77; xValue = 85; MatrixDataViewModel.ChartMaxXAxis = 94; }
                                else if (mapTPSValue >= 95 && mapTPSValue <= 111) { MatrixDataViewModel.ChartMinXAxis = 94; xValue = 102; MatrixDataViewModel.ChartMaxXAxis = 111; }
                                else if (mapTPSValue >= 112 && mapTPSValue <= 128) { MatrixDataViewModel.ChartMinXAxis = 111; xValue = 119; MatrixDataViewModel.ChartMaxXAxis = 128; }
                                else if (mapTPSValue >= 129 && mapTPSValue <= 145) { MatrixDataViewModel.ChartMinXAxis = 128; xValue = 136; MatrixDataViewModel.ChartMaxXAxis = 145; }
                                else if (mapTPSValue >= 146 && mapTPSValue <= 162) { MatrixDataViewModel.ChartMinXAxis = 145; xValue = 153; MatrixDataViewModel.ChartMaxXAxis = 162; }
                                else if (mapTPSValue >= 163 && mapTPSValue <= 179) { MatrixDataViewModel.ChartMinXAxis = 162; xValue = 170; MatrixDataViewModel.ChartMaxXAxis = 179; }
                                else if (mapTPSValue >= 180 && mapTPSValue <= 196) { MatrixDataViewModel.ChartMinXAxis = 179; xValue = 187; MatrixDataViewModel.ChartMaxXAxis = 196; }
                                else if (mapTPSValue >= 197 && mapTPSValue <= 213) { MatrixDataViewModel.ChartMinXAxis = 196; xValue = 204; MatrixDataViewModel.ChartMaxXAxis = 213; }
                                else if (mapTPSValue >= 214 && mapTPSValue <= 230) { MatrixDataViewModel.ChartMinXAxis = 213; xValue = 221; MatrixDataViewModel.ChartMaxXAxis = 230; }
                                else if (mapTPSValue >= 231 && mapTPSValue <= 247) { MatrixDataViewModel.ChartMinXAxis = 230; xValue = 238; MatrixDataViewModel.ChartMaxXAxis = 247; }
                                else if (mapTPSValue >= 248 && mapTPSValue <= 264) { MatrixDataViewModel.ChartMinXAxis = 247; xValue = 255; MatrixDataViewModel.ChartMaxXAxis = 264; }
                            }
                            else if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                            {
                                // The EightByEight load bands are 34 wide: a load of 100 gives
                                // xValue 102 and an axis from 85 to 119, and from 256 up nothing
                                // changes.
                                if (mapTPSValue <= 17) { MatrixDataViewModel.ChartMinXAxis = -17; xValue = 0; MatrixDataViewModel.ChartMaxXAxis = 17; }
                                else if (mapTPSValue >= 18 && mapTPSValue <= 51) { MatrixDataViewModel.ChartMinXAxis = 17; xValue = 34; MatrixDataViewModel.ChartMaxXAxis = 51; }
                                else if (mapTPSValue >= 52 && mapTPSValue <= 85) { MatrixDataViewModel.ChartMinXAxis = 51; xValue = 68; MatrixDataViewModel.ChartMaxXAxis = 85; }
                                else if (mapTPSValue >= 86 && mapTPSValue <= 119) { MatrixDataViewModel.ChartMinXAxis = 85; xValue = 102; MatrixDataViewModel.ChartMaxXAxis = 119; }
                                else if (mapTPSValue >= 120 && mapTPSValue <= 153) { MatrixDataViewModel.ChartMinXAxis = 119; xValue = 136; MatrixDataViewModel.ChartMaxXAxis = 153; }
                                else if (mapTPSValue >= 154 && mapTPSValue <= 187) { MatrixDataViewModel.ChartMinXAxis = 153; xValue = 170; MatrixDataViewModel.ChartMaxXAxis = 187; }
                                else if (mapTPSValue >= 188 && mapTPSValue <= 221) { MatrixDataViewModel.ChartMinXAxis = 187; xValue = 204; MatrixDataViewModel.ChartMaxXAxis = 221; }
                                else if (mapTPSValue >= 222 && mapTPSValue <= 255) { MatrixDataViewModel.ChartMinXAxis = 221; xValue = 238; MatrixDataViewModel.ChartMaxXAxis = 255; }
                            }
                            else if (MatrixDataViewModel.MatrixSize == 9)
                            {
                                // Same 32-wide bands as the size 9 Y table: values from 272 up
                                // leave xValue and the X range unchanged from the last call.
                                if (mapTPSValue <= 16) { MatrixDataViewModel.ChartMinXAxis = -16; xValue = 0; MatrixDataViewModel.ChartMaxXAxis = 16; }
                                else if (mapTPSValue >= 17 && mapTPSValue <= 48) { MatrixDataViewModel.ChartMinXAxis = 16; xValue = 32; MatrixDataViewModel.ChartMaxXAxis = 48; }
                                else if (mapTPSValue >= 49 && mapTPSValue <= 80) { MatrixDataViewModel.ChartMinXAxis = 48; xValue = 64; MatrixDataViewModel.ChartMaxXAxis = 80; }
                                else if (mapTPSValue >= 81 && mapTPSValue <= 112) { MatrixDataViewModel.ChartMinXAxis = 80; xValue = 96; MatrixDataViewModel.ChartMaxXAxis = 112; }
                                else if (mapTPSValue >= 113 && mapTPSValue <= 144) { MatrixDataViewModel.ChartMinXAxis = 112; xValue = 128; MatrixDataViewModel.ChartMaxXAxis = 144; }
                                else if (mapTPSValue >= 145 && mapTPSValue <= 176) { MatrixDataViewModel.ChartMinXAxis = 144; xValue = 160; MatrixDataViewModel.ChartMaxXAxis = 176; }
                                else if (mapTPSValue >= 177 && mapTPSValue <= 208) { MatrixDataViewModel.ChartMinXAxis = 176; xValue = 192; MatrixDataViewModel.ChartMaxXAxis = 208; }
                                else if (mapTPSValue >= 209 && mapTPSValue <= 240) { MatrixDataViewModel.ChartMinXAxis = 208; xValue = 224; MatrixDataViewModel.ChartMaxXAxis = 240; }
                                else if (mapTPSValue >= 241 && mapTPSValue < 272) { MatrixDataViewModel.ChartMinXAxis = 240; xValue = 256; MatrixDataViewModel.ChartMaxXAxis = 272; }
                            }
                            //Change Cursor Position
                            this.matrixXOverLay.Value = mapTPSValue;

                            //Update the Focus Line Combobox (if necessary)
                            if (MatrixDataViewModel.TuneMode.ToLower() == "graph" && MatrixDataViewModel.RealTimeActive)
                            {
                                // Unlike mode 0, the focus combo was already moved to the live row
                                // earlier in this call. The point read from that curve is the live
                                // column (ColIndex - 1).
                                List<ChartDataPoint> activeCurve = (List<ChartDataPoint>)this.matrixChart.Series[graphFocusLineComboBox.SelectedIndex].ItemsSource;

                                if (activeCurve != null)
                                {
                                    // ColIndex is clamped to MatrixSize, so this index stays
                                    // within a curve that holds at least MatrixSize points.
                                    double x = activeCurve[MatrixDataViewModel.ColIndex - 1].X;
                                    if (this.graphAdjustmentOverLay.Value != x)
                                    {
                                        this.graphAdjustmentOverLay.Value = x;
                                    }
                                }
                            }

                            //Set Chart Y-Axis
                            yValue = rowIndex * (MatrixDataViewModel.MatrixRPMResolution / 100);
                            // The Y window is built from the raw rowIndex: the step is
                            // MatrixRPMResolution / 100 per row, doubled on EightByEight, with
                            // half a step, rounded up, on each side.
                            MatrixDataViewModel.ChartIntervalYAxis = 1;
                            if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                            {
                                yValue = rowIndex * ((MatrixDataViewModel.MatrixRPMResolution * 2) / 100);
                                MatrixDataViewModel.ChartMinYAxis = ((rowIndex * (MatrixDataViewModel.MatrixRPMResolution * 2)) / 100) - MatrixDataViewModel.ChartIntervalYAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution * 2 / 100) / 2));
                                MatrixDataViewModel.ChartMaxYAxis = ((rowIndex * (MatrixDataViewModel.MatrixRPMResolution * 2)) / 100) + MatrixDataViewModel.ChartIntervalYAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution * 2 / 100) / 2));
                            }
                            else
                            {
                                // Resolution 500 with rowIndex 2 on a non-EightByEight size gives
                                // yValue 10. The axis runs from 7 to 13, because 2.5 rounds up to
                                // 3.
                                yValue = rowIndex * (MatrixDataViewModel.MatrixRPMResolution / 100);
                                MatrixDataViewModel.ChartMinYAxis = ((rowIndex * MatrixDataViewModel.MatrixRPMResolution) / 100) - MatrixDataViewModel.ChartIntervalYAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution / 100) / 2));
                                MatrixDataViewModel.ChartMaxYAxis = ((rowIndex * MatrixDataViewModel.MatrixRPMResolution) / 100) + MatrixDataViewModel.ChartIntervalYAxis * Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(MatrixDataViewModel.MatrixRPMResolution / 100) / 2));
                            }

                            //Change Point Position
                            this.matrixYOverLay.Value = (MatrixDataViewModel.RPMFull / 100);

                            //Set Up the two Points
                            var curve = new List<ChartDataPoint>();
                            curve.Add(new ChartDataPoint(xValue, yValue));

                            //Set the Curve Position
                            this.matrixPointerChart.Series["matrixLineSeries"].ItemsSource = null;
                            this.matrixPointerChart.Series["matrixLineSeries"].ItemsSource = curve;

                            // This is the same exact-match lock test as in mode 0, with load on X
                            // and RPM on Y.
                            if ((this.matrixYOverLay.Value == curve[0].Y) && (this.matrixXOverLay.Value == curve[0].X))
                            {
                                if (this.matrixPointerChart.Background != this.MatrixDataViewModel.MatrixGraphLockColor)
                                {
                                    this.matrixPointerChart.Background = this.MatrixDataViewModel.MatrixGraphLockColor;
                                }
                            }
                            else
                            {
                                if (this.matrixPointerChart.Background != this.gradientBrush)
                                {
                                    this.matrixPointerChart.Background = this.gradientBrush;
                                }
                            }
                            curve.Clear();
                        }
                    }

                    //Set Real-Time Cursor In Graph
                    if (MatrixDataViewModel.TuneMode.ToLower() == "graph")
                    {
                        // This cursor updates on every call that passes the pause and binding
                        // check, even when the change test above skipped the redraw. TPS matrices
                        // divide the load by 2.55 onto a 0 to 100 scale, so 128 / 2.55 = 50.2 is
                        // shown as 50.
                        if (MatrixDataViewModel.IsTpsMatrix)
                        {
                            this.graphRealtimeOverLay.Value = Convert.ToInt32(Math.Round(Convert.ToDouble(mapTPSValue) / 2.55));
                        }
                        else
                        {
                            // Other matrices map the load linearly onto 0 to MaxY, rounded to two
                            // decimals: with MaxY 250, a load of 102 gives 102 / 255 * 250 =
                            // 100.00.
                            double mapkpa = Math.Round((Convert.ToDouble(mapTPSValue) / 255) * MatrixDataViewModel.MaxY, 2);
                            if (MatrixDataViewModel.IsMetric)
                            {
                                this.graphRealtimeOverLay.Value = mapkpa;
                            }
                            else
                            {
                                // Non-metric display converts the rounded kPa value with ToPSI, so
                                // the PSI figure starts from a value already rounded to two
                                // decimals.
                                this.graphRealtimeOverLay.Value = TuningLibrary.BL.Methods.CalculationMethods.ToPSI(mapkpa);
                            }
                        }
                    }

                    //Set Real-Time Cursor In Graph
                    if (MatrixDataViewModel.VisualMode.ToLower() == "graph")
                    {
                        // This applies the same conversion to the visual graph's cursor, gated by
                        // VisualMode rather than TuneMode, so both cursors may update in the same
                        // call.
                        if (MatrixDataViewModel.IsTpsMatrix)
                        {
                            this.graphVisualRealtimeOverLay.Value = Convert.ToInt32(Math.Round(Convert.ToDouble(mapTPSValue) / 2.55));
                        }
                        else
                        {
                            double mapkpa = Math.Round((Convert.ToDouble(mapTPSValue) / 255) * MatrixDataViewModel.MaxY, 2);
                            if (MatrixDataViewModel.IsMetric)
                            {
                                this.graphVisualRealtimeOverLay.Value = mapkpa;
                            }
                            else
                            {
                                this.graphVisualRealtimeOverLay.Value = TuningLibrary.BL.Methods.CalculationMethods.ToPSI(mapkpa);
                            }
                        }
                    }
                }
            }
            catch (Exception lEx)
            {
                // The full exception text is logged and the exception is swallowed, so callers are
                // never told that the update failed.
                TuningFactory.LogError(lEx.ToString());
            }
        }

        /// <summary>
        /// Saves the Grid's row height definitions
        /// </summary>
        public void SaveMatrixHorizontalHeightValues()
        {
            try
            {
                // Row 0 and row 2 heights are saved. Star sizes lose their asterisk, so "1.5*" is
                // stored as "1.5", while pixel heights are written as their number.
                TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(CubeHeightConfigurationPropertyName, matrixHorizontalSplitterGrid.RowDefinitions[0].Height.ToString().Replace("*", ""));
                // If saving row 0 throws, this second save is not attempted, because both share
                // one try block.
                TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(GraphHeightConfigurationPropertyName, matrixHorizontalSplitterGrid.RowDefinitions[2].Height.ToString().Replace("*", ""));
            }
            catch (Exception lEx)
            {
                // A failed save is logged only, and the layout stays as it is on screen.
                TuningFactory.LogError(lEx.ToString());
            }
        }

        /// <summary>
        /// Saves the Grid's Column width definitions
        /// </summary>
        public void SaveMatrixVerticalWidthValues()
        {
            try
            {
                // Column 0 and column 1 widths are saved with the same asterisk stripping, so "2*"
                // is stored as "2".
                TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(GridWidthConfigurationPropertyName, matrixVerticalSplitterGrid.ColumnDefinitions[0].Width.ToString().Replace("*", ""));
                TuningLibrary.BL.Methods.ConfigurationMethods.SaveSettings(VisualWidthConfigurationPropertyName, matrixVerticalSplitterGrid.ColumnDefinitions[1].Width.ToString().Replace("*", ""));
            }
            catch (Exception lEx)
            {
                // As with the heights, a failure here is logged and the second width may go
                // unsaved.
                TuningFactory.LogError(lEx.ToString());
            }
        }

        /// <summary>
        /// Save height when horizontal splitter drag ends
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MatrixHorizontalSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // The heights are saved after every completed drag, so the stored layout always
            // matches the last drag.
            SaveMatrixHorizontalHeightValues();
        }

        /// <summary>
        /// Save width when vertical splitter drag ends
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MatrixVerticalSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // The widths are saved after every completed vertical drag in the same way.
            SaveMatrixVerticalWidthValues();
        }

    }
}
