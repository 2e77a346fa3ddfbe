/*
 * Sizes the grid's rows to fill the control's height and handles cell edits and selection in the
 * matrix grid. Row height goes to the view model, either from the control's live height on resize
 * or from a height the caller supplies before layout. An edited value is range-checked while
 * editing ends, then copied into MatrixData and the matching point. That point is queued in
 * updatePoints, the matrix is written to the device, and the queued points are passed to
 * UpdateMultiplePoints. Selection changes refresh the graph line or the cube selection, depending
 * on VisualMode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using TuningLibrary.BL.Entities.MatrixData;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using TuningLibrary.BL.Entities;
using System.Windows.Media.Effects;
using TuningLibrary.BL.Factories.Tuning;
using static TuningLibrary.BL.Factories.Tuning.TuningFactory;
using TuningLibrary.BL.ViewModels;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix : UserControl, IComponentConnector
    {
        private void matrixGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.RefreshGridGraphSize();
        }

        public void RefreshGridGraphSize()
        {
            try
            {
                int recordCount = this.matrixGrid.Records.Count;

                // With no records a fixed row height of 25 is used, which also avoids dividing by
                // zero.
                if (recordCount == 0)
                {
                    this.MatrixDataViewModel.RowHeight = 25;
                }
                else if (this.matrixUserControl.ActualHeight > 0)
                {
                    // The height left after the axis title bar and a fixed 56 is shared evenly
                    // among the rows: 500 high, a 44 title bar and 10 records give (500-44-56)/10
                    // = 40. While ActualHeight is still zero, RowHeight is left unchanged.
                    this.MatrixDataViewModel.RowHeight = (this.matrixUserControl.ActualHeight - this.gridXAxisTitleBarPanel.ActualHeight - 56) / recordCount;
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        public void PrepareGridSize(double availableHeight)
        {
            try
            {
                int recordCount = this.matrixGrid.Records.Count;
                if (recordCount == 0 || availableHeight <= 0)
                {
                    return;
                }

                // Measuring with unbounded space gives the title bar a DesiredSize even before
                // layout has set its ActualHeight.
                this.gridXAxisTitleBarPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                this.MatrixDataViewModel.RowHeight = (availableHeight - this.gridXAxisTitleBarPanel.DesiredSize.Height - 56) / recordCount;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixGrid_EditModeEnded(object sender, EditModeEndedEventArgs e)
        {
            try
            {
                // A null point or an unchanged value skips the update and the device write.
                DataPoint3D mp = GetMatrixPoint(e.Cell.Field.Index, e.Cell.Record.Index);

                if (mp != null && mp.Z != Convert.ToDouble(e.Cell.Value))
                {
                    // Both the MatrixData entry at the point's index and the point itself take the
                    // new value, so the queued point carries it.
                    this.MatrixData[mp.Index].Z = Convert.ToDouble(e.Cell.Value);
                    mp.Z = Convert.ToDouble(e.Cell.Value);
                    this.updatePoints.Add(mp);

                    // The device write comes before UpdateMultiplePoints receives the whole
                    // accumulated list.
                    this.WriteDataMatrixToDevice();
                    UpdateMultiplePoints(this.updatePoints);
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixGrid_EditModeEnding(object sender, EditModeEndingEventArgs e)
        {
            try
            {
                if (this.MatrixDataViewModel.TuningMatrixIndex == 0)
                {
                    // This cast needs the cell value to be a double; anything else throws, is
                    // logged, and the edit is not cancelled.
                    double value = (double)e.Cell.Value;

                    // The bounds are inclusive, and the check runs only when TuningMatrixIndex is
                    // 0.
                    if (value < this.MatrixDataViewModel.MinCellValue || value > this.MatrixDataViewModel.MaxCellValue)
                    {
                        // Cancelling stops the edit from ending for an out-of-range value.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixGrid_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            try
            {
                // VisualMode is lowercased so the match ignores case; other modes do nothing.
                switch (this.MatrixDataViewModel.VisualMode.ToLower())
                {
                    case "graph":
                        // The graph line is refreshed only when a cell is active.
                        if (this.matrixGrid.ActiveCell != null)
                            this.SetVisualGraphLineVisibility();
                        break;
                    case "cube":
                        SetSelectedCubeItems(0, 0);
                        break;
                    default:
                        break;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }
    }
}
