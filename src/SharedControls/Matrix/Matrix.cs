/*
 * Shows tuning matrix data as a 3D surface or as a line graph, and keeps either view in step with
 * the editing grid, the focus-line combo box and the adjustment overlay. Bind3DCube builds a
 * MatrixDataContainer from the view model's size, mode and resolution and binds its four point
 * collections to four surface series. UpdateSinglePoint and UpdateMultiplePoints push value
 * changes into that container at idle priority in cube mode, or refresh the graph values in graph
 * mode. A click on the surface is mapped back to a matrix entry, which moves the grid's active
 * cell or the graph's focus line and overlay. SetSelectedCubeItems then recomputes the highlighted
 * points from the tuning matrix type. Handlers log exceptions through TuningFactory.LogError and
 * do not rethrow them.
 */
using Newtonsoft.Json;
using System;
using System.Windows;
using TuningLibrary.BL.Entities.ChartData;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Factories.Tuning;
using Infragistics.Windows.DataPresenter;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using Infragistics.Documents.Excel;
using TuningLibrary.BL.Methods;
using System.Windows.Media.Imaging;
using TuningLibrary.BL.ViewModels;
using TuningLibrary.BL.Entities;
using System.Linq;
using Infragistics.Controls.Charts;
using System.Windows.Controls.Primitives;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Binds the 3d cube.
        /// </summary>
        public void Bind3DCube()
        {
            try
            {
                // An 8x8 matrix gets double the RPM resolution, so a resolution of 500 reaches the
                // container as 1000. Other sizes pass it unchanged.
                if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                {
                    // The fourth argument depends on the mode. RefreshMatrix passes MaxY and every
                    // other mode passes MaxX, and the same rule holds in the branches for other
                    // sizes below.
                    if (MatrixDataViewModel.MatrixMode == (int)MatrixModeTypeEnum.RefreshMatrix)
                    {
                        DataCollection = new MatrixDataContainer(
                            MatrixData, 
                            MatrixDataViewModel.MatrixRPMResolution * 2, 
                            MatrixDataViewModel.MaxY, 
                            MatrixDataViewModel.IsMetric, 
                            MatrixDataViewModel.MatrixSize, 
                            MatrixDataViewModel.MatrixMode);
                    }
                    else
                    {
                        DataCollection = new MatrixDataContainer(
                            MatrixData, 
                            MatrixDataViewModel.MatrixRPMResolution * 2, 
                            MatrixDataViewModel.MaxX, 
                            MatrixDataViewModel.IsMetric, 
                            MatrixDataViewModel.MatrixSize, 
                            MatrixDataViewModel.MatrixMode);
                    }
                }
                else if (MatrixDataViewModel.MatrixMode == (int)MatrixModeTypeEnum.RefreshMatrix)
                {
                    // Matrices that are not 8x8 in RefreshMatrix mode keep the plain resolution
                    // and use MaxY.
                    DataCollection = new MatrixDataContainer(
                        MatrixData, 
                        MatrixDataViewModel.MatrixRPMResolution, 
                        MatrixDataViewModel.MaxY, 
                        MatrixDataViewModel.IsMetric, 
                        MatrixDataViewModel.MatrixSize, 
                        MatrixDataViewModel.MatrixMode);
                }
                else
                {
                    DataCollection = new MatrixDataContainer(
                        MatrixData, 
                        MatrixDataViewModel.MatrixRPMResolution, 
                        MatrixDataViewModel.MaxX, 
                        MatrixDataViewModel.IsMetric, 
                        MatrixDataViewModel.MatrixSize, 
                        MatrixDataViewModel.MatrixMode);
                }

                // All four series are detached before the new container's collections are
                // attached, so no chart keeps showing points from the previous container.
                matrixDataSurfaceChart.ItemsSource = null;
                matrixIndicatorXSurfaceChart.ItemsSource = null;
                matrixIndicatorYSurfaceChart.ItemsSource = null;
                matrixSelectedSurfaceChart.ItemsSource = null;
                // DataPoints, IndicatorXPoints, IndicatorYPoints and SelectedPoints each drive
                // their own surface series. Later updates and selections change these collections
                // in place rather than rebinding.
                matrixDataSurfaceChart.ItemsSource = DataCollection.DataPoints;
                matrixIndicatorXSurfaceChart.ItemsSource = DataCollection.IndicatorXPoints;
                matrixIndicatorYSurfaceChart.ItemsSource = DataCollection.IndicatorYPoints;
                matrixSelectedSurfaceChart.ItemsSource = DataCollection.SelectedPoints;
                // The scale is read from stored settings as a Double. If conversion throws, the
                // catch logs the error, but the series are already bound with the new data.
                matrixDataSurfaceChart.Scale = Convert.ToDouble(ConfigurationMethods.RetrieveSettings(MatrixScalePropertyName, System.TypeCode.Double));
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. If construction succeeded before the failure,
                // DataCollection already holds the new container even though binding may be
                // incomplete.
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the matrix show intervals.
        /// </summary>
        /// <param name="showInterval">if set to true [show interval].</param>
        public void SetMatrixShowIntervals(bool showInterval)
        {
            try
            {
                // The flag is stored on the view model before the menu image changes, so the image
                // always reflects the stored state.
                MatrixDataViewModel.ShowIntervals = showInterval;
                if (showInterval)
                {
                    // The check image, loaded from the library's pack resources, marks the Show
                    // Intervals menu item as on.
                    matrixOptionsButtonShowIntervalsMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                }
                else
                {
                    // Removing the image is how the menu item shows the option as off.
                    matrixOptionsButtonShowIntervalsMenuImage.Source = null;
                }

                // Focus goes back to the grid so keyboard editing continues there after the menu
                // closes.
                matrixGrid.Focus();
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Updates the multiple points.
        /// </summary>
        /// <param name="updatePoints">The update points.</param>
        public void UpdateMultiplePoints(List<DataPoint3D> updatePoints)
        {
            try
            {
                // VisualMode is lowercased before comparing, so "Cube" and "cube" both match. Any
                // value other than cube or graph makes this a no-op.
                if (MatrixDataViewModel.VisualMode.ToLower() == "cube")
                {
                    // The container update is queued at ApplicationIdle, so it runs after pending
                    // input and rendering. The lambda captures the list reference, so changes the
                    // caller makes before it runs are seen. An exception inside the queued action
                    // is raised outside this try block.
                    Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => { DataCollection.Update(updatePoints); }));
                }
                else if (MatrixDataViewModel.VisualMode.ToLower() == "graph")
                {
                    // In graph mode the given points are not used; all graph values are refreshed
                    // from the current data.
                    RefreshVisualGraphValues();
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Updates the single point.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newValue">The new value.</param>
        public void UpdateSinglePoint(int index, double newValue)
        {
            try
            {
                // Behaves like UpdateMultiplePoints, but for one index and value.
                if (MatrixDataViewModel.VisualMode.ToLower() == "cube")
                {
                    // The index and new value are captured by the lambda and applied to the
                    // container once the dispatcher is idle.
                    Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => { DataCollection.Update(index, newValue); }));
                }
                else if (MatrixDataViewModel.VisualMode.ToLower() == "graph")
                {
                    // Graph mode refreshes every value, whichever index changed.
                    RefreshVisualGraphValues();
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Handles the SeriesMouseUp event of the SurfaceChart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Controls.Charts.Chart3DMouseButtonEventArgs"/> instance containing the event data.</param>
        private void SurfaceChart_SeriesMouseUp(object sender, Infragistics.Controls.Charts.Chart3DMouseButtonEventArgs e)
        {
            try
            {
                // Clicks on the surface are ignored while real-time data is active, so the
                // selection cannot move under live updates.
                if (MatrixDataViewModel.RealTimeActive == false)
                {
                    // GetPoint turns the chart's click coordinates into a visual point. A null
                    // result means no point was hit, and nothing further happens.
                    var visualPoint = DataCollection.GetPoint(e.X, e.Y);
                    if (visualPoint != null)
                    {
                        // The matrix entry is found by matching Index, which links the visual
                        // point to the grid and graph positions.
                        var point = DataCollection.MatrixData.Find(x => x.Index == visualPoint.Index);

                        if (point != null)
                        {
                            // TuneMode is compared in lowercase. Any value other than grid takes
                            // the graph branch.
                            if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                            {
                                // The grid's active cell is moved only when LockIndex is -1.
                                // Otherwise only the highlight is refreshed below.
                                if (MatrixDataViewModel.LockIndex == -1)
                                {
                                    // The old active cell and the whole selection are cleared
                                    // first, so the new cell becomes the only selection.
                                    matrixGrid.ActiveCell = null;
                                    matrixGrid.ExecuteCommand(DataPresenterCommands.ClearAllSelected);                                    

                                    if (point != null)
                                    {
                                        // Rows come from Y and columns from X, so a point at X=3,
                                        // Y=5 activates cell 3 of record 5. Convert.ToInt32 rounds
                                        // any fractional coordinates to whole numbers.
                                        matrixGrid.ActiveCell = (matrixGrid.Records[Convert.ToInt32(point.Y)] as DataRecord).Cells[Convert.ToInt32(point.X)];
                                        matrixGrid.ActiveCell.IsActive = true;
                                    }

                                    // For the injector startup and warmup matrices,
                                    // SetSelectedCubeItems reads the highlight from SelectedItems,
                                    // so the active cell must also be added there.
                                    if (MatrixDataViewModel.TuningMatrixIndex == (int)TuningMatrixTypeEnum.Injectorstartup || MatrixDataViewModel.TuningMatrixIndex == (int)TuningMatrixTypeEnum.Injectorswarmup)
                                    {
                                        matrixGrid.SelectedItems.Cells.Add(matrixGrid.ActiveCell);
                                    }

                                    // Highlights the surface points for the newly active cell.
                                    SetSelectedCubeItems();
                                    matrixGrid.Focus();
                                }
                                
                                // Runs even when LockIndex blocked the grid move, so the highlight
                                // still follows the grid's current state.
                                SetSelectedCubeItems();
                            }
                            else
                            {
                                // The series at the combo box's current index is read as a list of
                                // ChartDataPoint. Only a non-empty list lets the click move the
                                // graph.
                                var dataPoints = (List<ChartDataPoint>)matrixChart.Series[graphFocusLineComboBox.SelectedIndex].ItemsSource;
                                if (dataPoints.Count > 0)
                                {
                                    // In RefreshMatrix mode each graph line is a column. X picks
                                    // the line (X-1, since locations start at 1), and Y is
                                    // reversed to pick the point. With MatrixSize 16 and
                                    // Location.Y 3, the index is 16-1-3 = 12.
                                    if (MatrixDataViewModel.MatrixMode == (int)MatrixModeTypeEnum.RefreshMatrix)
                                    {
                                        graphFocusLineComboBox.SelectedIndex = Convert.ToInt32(point.Location.X - 1);
                                        var targetPoint = dataPoints[MatrixDataViewModel.MatrixSize - 1 - point.Location.Y];
                                        if (targetPoint != null && graphAdjustmentOverLay.Value != targetPoint.X)
                                        {
                                            // The overlay is moved to the target point's X only
                                            // when the value differs, so the overlay's value is
                                            // set only on a real move.
                                            graphAdjustmentOverLay.Value = targetPoint.X;
                                        }

                                        // The click location is passed on so the non-grid
                                        // selection rules in SetSelectedCubeItems can use x and y.
                                        SetSelectedCubeItems(point.Location.X, point.Location.Y);
                                    }
                                    else
                                    {
                                        graphFocusLineComboBox.SelectedIndex = Convert.ToInt32(MatrixDataViewModel.MatrixSize - 1 - point.Location.Y);
                                        var targetPoint = dataPoints[point.Location.X - 1];
                                        if (targetPoint != null && graphAdjustmentOverLay.Value != targetPoint.X)
                                        {
                                            graphAdjustmentOverLay.Value = targetPoint.X;
                                        }

                                        SetSelectedCubeItems(point.Location.X, point.Location.Y);
                                    }
                                }
                                
                                // Focus goes to the chart so keyboard adjustments apply to the
                                // graph that was just positioned.
                                matrixChart.Focus();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }

            // The event is marked handled in every case, including ignored clicks and logged
            // errors, so it does not bubble further.
            e.Handled = true;
        }

        /// <summary>
        /// Sets the selected cube items.
        /// </summary>
        public void SetSelectedCubeItems(int x = 0, int y = 0)
        {
            try
            {
                // Highlighting applies only in cube visual mode. In graph mode the method does
                // nothing.
                if (MatrixDataViewModel.VisualMode.ToLower() == "cube")
                {
                    // Collects the Index values of the points to highlight. Cases that leave it
                    // empty end with no highlighted points.
                    List<int> selectedIndexes = new List<int>();                    

                    // In grid tune mode the selection comes from the grid's active or selected
                    // cells, and the x and y parameters are not used.
                    if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                    {
                        switch (MatrixDataViewModel.TuningMatrixIndex)
                        {
                            // For MassAirFlow the list stays empty whether or not a cell is
                            // active.
                            case (int)TuningMatrixTypeEnum.MassAirFlow:
                                if (matrixGrid.ActiveCell != null)
                                {
                                    selectedIndexes.Clear();
                                }
                                break;
                            case (int)TuningMatrixTypeEnum.ECT:
                                // ECT highlights every point in the matrix.
                                foreach (var point in MatrixData)
                                {
                                    selectedIndexes.Add(point.Index);     
                                }                                
                                break;
                            // IAT, AirFuelRatio, IAC and Spark never highlight anything.
                            case (int)TuningMatrixTypeEnum.IAT:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.AirFuelRatio:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.IAC:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.Spark:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.Injectorswarmup:
                                // Injector warmup highlights exactly the cells selected in the
                                // grid, each mapped through GetMatrixPoint with its column and
                                // row.
                                if (matrixGrid.SelectedItems.Cells.Count > 0)
                                {
                                    foreach (var cell in matrixGrid.SelectedItems.Cells)
                                    {
                                        var point = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                        if (point != null)
                                        {
                                            selectedIndexes.Add(point.Index);
                                        }                                    
                                    }
                                }
                                else
                                {
                                    selectedIndexes.Clear();
                                }
                                break;
                            case (int)TuningMatrixTypeEnum.Injectorstartup:
                                // Injector startup uses the same rule as injector warmup.
                                if (matrixGrid.SelectedItems.Cells.Count > 0)
                                {
                                    foreach (var cell in matrixGrid.SelectedItems.Cells)
                                    {
                                        var point = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                        if (point != null)
                                        {
                                            selectedIndexes.Add(point.Index);
                                        }
                                    }
                                }
                                else
                                {
                                    selectedIndexes.Clear();
                                }
                                break;
                            // WUE highlights a corner block: rows at or above the active row and
                            // columns at or right of the active column. With the active cell at
                            // row 2, column 3, it highlights rows 0 to 2 and columns 3 and up.
                            case (int)TuningMatrixTypeEnum.WUE:
                                if (matrixGrid.ActiveCell != null)
                                {
                                    foreach (var row in matrixGrid.Records)
                                    {
                                        if (row.Index <= matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in ((DataRecord)row).Cells)
                                            {
                                                if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    var point = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (point != null)
                                                    {
                                                        selectedIndexes.Add(point.Index);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // Injector highlights the opposite corner: rows at or below the active
                            // row and columns at or left of the active column.
                            case (int)TuningMatrixTypeEnum.Injector:
                                if (matrixGrid.ActiveCell != null)
                                {
                                    foreach (var row in matrixGrid.Records)
                                    {
                                        if (row.Index >= matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in ((DataRecord)row).Cells)
                                            {
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    var point = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (point != null)
                                                    {
                                                        selectedIndexes.Add(point.Index);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Outside grid mode, selection uses the x and y from the surface click.
                        // Both default to 0 when the caller passes none.
                        switch (MatrixDataViewModel.TuningMatrixIndex)
                        {
                            case (int)TuningMatrixTypeEnum.MassAirFlow:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.ECT:
                                foreach (var point in MatrixData)
                                {
                                    selectedIndexes.Add(point.Index);
                                }
                                break;
                            case (int)TuningMatrixTypeEnum.IAT:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.AirFuelRatio:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.IAC:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.Spark:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.Injectorswarmup:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.Injectorstartup:
                                selectedIndexes.Clear();
                                break;
                            case (int)TuningMatrixTypeEnum.WUE:
                                // WUE keeps points with X at least x and Y at most y. For x=3,
                                // y=2, a point at (4, 1) is highlighted and a point at (2, 1) is
                                // not.
                                foreach (var point in MatrixData)
                                {
                                    if (point.X >= x && point.Y <= y)
                                    {
                                        selectedIndexes.Add(point.Index);
                                    }
                                }
                                break;
                            case (int)TuningMatrixTypeEnum.Injector:
                                // Injector keeps points with X at most x and Y at least y, the
                                // mirror of the WUE rule.
                                foreach (var point in MatrixData)
                                {
                                    if (point.X <= x && point.Y >= y)
                                    {
                                        selectedIndexes.Add(point.Index);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    if (selectedIndexes != null && DataCollection != null)
                    {
                        // SetSelected receives the list even when it is empty, so that empty list
                        // is what the container receives.
                        DataCollection.SetSelected(selectedIndexes);
                    }
                }
            }
            catch (Exception ex)
            {
                // Selection errors are logged and leave the previous highlight in place.
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the graphFocusLineComboBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void graphFocusLineComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Nothing happens until MatrixData has been set.
            if (MatrixData != null)
            {
                // Both the tuning graph and the visual graph update their line visibility from the
                // new focus line.
                SetDataGraphLineVisibility();
                SetVisualGraphLineVisibility();

                // The chart is null-checked before it receives focus.
                if (matrixChart != null)
                {
                    matrixChart.Focus();
                }
            }
        }

        /// <summary>
        /// Updates the show all graph lines.
        /// </summary>
        /// <param name="showAllLines">if set to <c>true</c> [show all lines].</param>
        public void UpdateShowAllGraphLines(bool showAllLines)
        {
            // The flag is stored first because the bind methods below run after it is set.
            MatrixDataViewModel.ShowAllLines = showAllLines;
            // Tune mode and visual mode are checked separately, so both graphs rebind when both
            // are in graph mode.
            if (MatrixDataViewModel.TuneMode.ToLower() == "graph")
            {
                BindDataGraph();
            }

            if (MatrixDataViewModel.VisualMode.ToLower() == "graph")
            {
                BindVisualGraph();
            }
        }

        /// <summary>
        /// Handles the Click event of the matrixGraphMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void matrixGraphMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The choice is saved to settings, then set on the view model, and then
                // SetMatrixTuneMode applies it. Other code compares TuneMode in lowercase, so the
                // capitalised value matches "graph".
                ConfigurationMethods.SaveSettings(TuneModeConfigurationPropertyName, "Graph");
                MatrixDataViewModel.TuneMode = "Graph";
                SetMatrixTuneMode();
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }
    }
}
