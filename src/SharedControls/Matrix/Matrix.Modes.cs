/*
 * Switches the matrix control between its visual modes (cube, graph, hidden) and its tune modes
 * (graph, grid), saves the user's choices through the configuration methods and rebinds the
 * matching views. Mode strings on MatrixDataViewModel are compared lower-cased, so the click
 * handlers store capitalised names and then call the Set methods, which read them back. The file
 * also loads an Excel sheet into a list of points checked against the matrix size and the cube's Z
 * axis, and packs the matrix into a byte array for WriteMatrixCallback. It interpolates a selected
 * grid block linearly, first down its two edge columns and then across each row, and writes the
 * result back to MatrixData and the device. Most public methods and handlers catch any exception
 * and pass it to TuningFactory.LogError instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using TuningLibrary.BL;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.Methods;
using bas = TuningLibrary.BL.Methods;
using cfm = TuningLibrary.BL.Methods.ConfigurationMethods;
using Microsoft.Win32;
using System.IO;
using Infragistics.Documents.Excel;
using Infragistics.Windows.DataPresenter;
using Path = System.Windows.Shapes.Path;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix : UserControl
    {
        /// <summary>
        /// Applies MatrixDataViewModel.VisualMode to the layout. It first clears both menu check
        /// marks and hides the cube options, so only the chosen branch turns its own items back on.
        /// It then focuses the grid or the chart according to TuneMode. BindingMatrix is raised
        /// while the switch runs.
        /// </summary>
        public void SetMatrixVisualMode()
        {
            try
            {
                BindingMatrix = true;
                matrixOptionsButtonCubeModeMenuImage.Source = null;
                matrixOptionsButtonHiddenModeMenuImage.Source = null;
                matrixCubeOptions.Visibility= Visibility.Collapsed;
                // Values are compared lower-cased, so "Cube" and "cube" both select the cube
                // branch. Any unmatched value goes to default, which hides the cube, the graph and
                // the splitter. A null VisualMode makes ToLower throw, and the catch below logs
                // it.
                switch (MatrixDataViewModel.VisualMode.ToLower())
                {
                    case "cube":
                        matrixCubeOptions.Visibility = Visibility.Visible;
                        // Interval display is reapplied from the view model each time the cube
                        // becomes visible.
                        SetMatrixShowIntervals(MatrixDataViewModel.ShowIntervals);
                        matrixOptionsButtonCubeModeMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                        // Stored heights may end in a star-notation "*", which is stripped before
                        // conversion, and both rows become star weights. For example, stored
                        // values of 500 and 230 give the cube row 500/730 of the shared space,
                        // about 68%.
                        matrixHorizontalSplitterGrid.RowDefinitions[0].Height = new GridLength(Convert.ToDouble(cfm.RetrieveSettings(CubeHeightConfigurationPropertyName, TypeCode.Double).ToString().Replace("*", "")), GridUnitType.Star);
                        matrixHorizontalSplitterGrid.RowDefinitions[2].Height = new GridLength(Convert.ToDouble(cfm.RetrieveSettings(GraphHeightConfigurationPropertyName, TypeCode.Double).ToString().Replace("*", "")), GridUnitType.Star);
                        matrixHorizontalSplitter.Visibility = Visibility.Visible;
                        matrixCubeVisualMode.Visibility = Visibility.Visible;
                        matrixGraphVisualMode.Visibility = Visibility.Collapsed;
                        // Scale is read from settings each time the cube is shown. The rotation
                        // below is the same fixed quaternion that the reset-layout handler
                        // applies, so it replaces whatever rotation the chart had.
                        matrixDataSurfaceChart.Scale = Convert.ToDouble(cfm.RetrieveSettings(MatrixScalePropertyName, TypeCode.Double));
                        Quaternion quat = new Quaternion();
                        quat.X = -0.52;
                        quat.Y = -0.09;
                        quat.Z = -0.16;
                        quat.W = 0.83;
                        QuaternionRotation3D quatRotation = new QuaternionRotation3D();
                        quatRotation.Quaternion = quat;
                        matrixDataSurfaceChart.Rotation = quatRotation;
                        // Bind3DCube runs only after scale and rotation are set.
                        Bind3DCube();
                        break;
                    // Uses the same stored row weights as the cube branch but shows the graph
                    // visual and binds it with BindVisualGraph. The cube options stay collapsed
                    // from the reset at the top.
                    case "graph":
                        matrixHorizontalSplitterGrid.RowDefinitions[0].Height = new GridLength(Convert.ToDouble(cfm.RetrieveSettings(CubeHeightConfigurationPropertyName, TypeCode.Double).ToString().Replace("*", "")), GridUnitType.Star);
                        matrixHorizontalSplitterGrid.RowDefinitions[2].Height = new GridLength(Convert.ToDouble(cfm.RetrieveSettings(GraphHeightConfigurationPropertyName, TypeCode.Double).ToString().Replace("*", "")), GridUnitType.Star);
                        matrixHorizontalSplitter.Visibility = Visibility.Visible;
                        matrixCubeVisualMode.Visibility = Visibility.Collapsed;
                        matrixGraphVisualMode.Visibility = Visibility.Visible;
                        BindVisualGraph();
                        break;
                    // A zero star weight on row 0 takes the visual area out of the layout. Unlike
                    // default, this branch leaves matrixGraphVisualMode's visibility as it was.
                    case "hidden":
                        matrixHorizontalSplitter.Visibility = Visibility.Collapsed;
                        matrixHorizontalSplitterGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Star);
                        matrixOptionsButtonHiddenModeMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                        matrixCubeVisualMode.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        matrixHorizontalSplitter.Visibility = Visibility.Collapsed;
                        matrixHorizontalSplitterGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Star);
                        matrixCubeVisualMode.Visibility = Visibility.Collapsed;
                        matrixGraphVisualMode.Visibility = Visibility.Collapsed;
                        matrixOptionsButtonHiddenModeMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                        break;
                }
                // Focus follows the tune mode, not the visual mode. Any value other than "grid"
                // focuses the chart.
                if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                {
                    matrixGrid.Focus();
                }
                else
                {
                    matrixChart.Focus();
                }
                BindingMatrix = false;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// Shows either the graph or the grid tuning container for TuneMode. "graph" selects the
        /// chart and any other value selects the grid. Both menu checks are cleared first, so only
        /// the active mode's item ends up checked.
        /// </summary>
        public void SetMatrixTuneMode()
        {
            try
            {
                matrixOptionsButtonGraphModeMenuImage.Source = null;
                matrixOptionsButtonGridModeMenuImage.Source = null;
                if (MatrixDataViewModel.TuneMode.ToLower() == "graph")
                {
                    matrixGraphTuneContainer.Visibility = Visibility.Visible;
                    matrixGridTuneContainer.Visibility = Visibility.Collapsed;
                    matrixOptionsButtonGraphModeMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                    graphFocusLineComboBoxLine1.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine2.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine3.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine4.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine5.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine6.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine7.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine8.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine9.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine10.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine11.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine12.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine13.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine14.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine15.Visibility = Visibility.Visible;
                    graphFocusLineComboBoxLine16.Visibility = Visibility.Visible;
                    if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                    {                        
                        graphFocusLineComboBoxLine9.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine10.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine11.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine12.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine13.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine14.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine15.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine16.Visibility = Visibility.Collapsed;
                    }
                    else if (MatrixDataViewModel.MatrixSize == 9)
                    {
                        graphFocusLineComboBoxLine10.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine11.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine12.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine13.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine14.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine15.Visibility = Visibility.Collapsed;
                        graphFocusLineComboBoxLine16.Visibility = Visibility.Collapsed;
                    }
                    // The chart is bound only after selector visibility is settled, and then it
                    // takes focus.
                    BindDataGraph();
                    matrixChart.Focus();
                }
                else
                {
                    matrixGraphTuneContainer.Visibility = Visibility.Collapsed;
                    matrixGridTuneContainer.Visibility = Visibility.Visible;
                    matrixOptionsButtonGridModeMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                    BindDataGrid();
                    // The row-header style comes from the control's resources and is set on the
                    // first field of the first layout only if it differs, so repeated switches
                    // don't reassign it. It is applied after BindDataGrid. If the grid has no
                    // field layout, the indexing throws and the catch logs it.
                    Style style = Resources["rowHeaderStyle"] as Style;
                    if (matrixGrid.FieldLayouts[0].Fields[0].Settings.CellValuePresenterStyle != style)
                    {
                        matrixGrid.FieldLayouts[0].Fields[0].Settings.CellValuePresenterStyle = style;
                    }
                    matrixGrid.Focus();
                }
                BindingMatrix = false;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// Stores the real-time flag on the view model and refreshes the views that depend on it.
        /// Turning it on resets the focus-line selector to its first entry. In graph tune mode it
        /// also rebinds and focuses the chart; in grid tune mode it only moves focus. Turning it
        /// off rebinds the chart only when ShowAllLines is set in graph tune mode. In both cases
        /// the visual graph is rebound when the visual mode is "graph".
        /// </summary>
        public void SetMatrixRealTimeMode(bool isEnabled)
        {
            try
            {
                MatrixDataViewModel.RealTimeActive = isEnabled;
                if (isEnabled)
                {
                    graphFocusLineComboBox.SelectedIndex = 0;
                    if (MatrixDataViewModel.TuneMode.ToLower() == "graph")
                    {
                        BindDataGraph();
                        matrixChart.Focus();
                    }
                    else
                    {
                        matrixGrid.Focus();
                    }
                }
                else
                {
                    if (MatrixDataViewModel.ShowAllLines && MatrixDataViewModel.TuneMode.ToLower() == "graph")
                    {
                        BindDataGraph();
                    }
                }
                if (MatrixDataViewModel.VisualMode.ToLower() == "graph")
                {
                    BindVisualGraph();
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Only forwards the flag to MatrixDataViewModel; an exception from the setter is logged.
        /// </summary>
        public void SetIsMouseEnabled(bool isEnabled)
        {
            try
            {
                MatrixDataViewModel.IsMouseEnabled = isEnabled;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// Asks for an .xlsx file and reads its first worksheet into MatrixSize × MatrixSize
        /// points. It returns null when the dialog is cancelled, the workbook is null, a value is
        /// out of range, or reading fails. Failures that throw inside the inner try, such as a
        /// non-numeric cell or a wrong size, also show a validation message.
        /// </summary>
        public List<DataPoint3D> ValidateExcelImportFile()
        {
            List<DataPoint3D> returnMatrixData = new List<DataPoint3D>();
            try
            {
                // RestoreDirectory makes the dialog restore the process's current directory after
                // it closes.
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "Excel files|*.xlsx",
                    DefaultExt = "xlsx",
                    Title = "Select a file",
                    RestoreDirectory = true
                };
                // ShowDialog returns a nullable bool, so both false and null lead to the null
                // result below.
                if (openFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        Workbook wb;
                        // FileShare.ReadWrite lets the file open even while another process has it
                        // open for writing. The stream is closed as soon as Workbook.Load returns.
                        using (FileStream stream = File.Open(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            wb = Workbook.Load(stream);
                        }
                        if (wb == null)
                        {
                            return null;
                        }
                        // Only the first worksheet is read; any others are ignored.
                        Worksheet wsData = wb.Worksheets[0];
                        // rowColCount is the zero-based row stored in Y. count is the one-based
                        // column stored in X and is reset for each row.
                        int rowColCount = 0;
                        int count = 1;
                        foreach (WorksheetRow r in wsData.Rows)
                        {
                            count = 1;
                            foreach (WorksheetCell cell in r.Cells)
                            {
                                // Cells past MatrixSize in a row are skipped, and the row loop
                                // below stops after MatrixSize rows, so a larger sheet is cropped
                                // to its top-left block. For an 8×8 matrix, at most 8 cells are
                                // read from each of the first 8 rows.
                                if (count > MatrixDataViewModel.MatrixSize)
                                {
                                    break;
                                }
                                DataPoint3D cellData = new DataPoint3D();
                                cellData.X = count;///all the col + 1
                                cellData.Y = rowColCount;///all the rows
                                // A value below zero or above the cube's current Z-axis maximum
                                // rejects the whole file by returning null, without the message
                                // box. A cell that cannot be converted to double throws instead
                                // and reaches that message.
                                double cellRealData = Convert.ToDouble(cell.Value);
                                if (cellRealData < 0 || cellRealData > matrixDataSurfaceChart.ZAxis.ActualMaximumValue)
                                {
                                    return null;
                                }
                                cellData.Z = cellRealData;
                                returnMatrixData.Add(cellData);
                                count++;
                            }
                            rowColCount++;
                            if (rowColCount >= MatrixDataViewModel.MatrixSize)
                            {
                                break;
                            }
                        }
                        // Short rows or missing rows leave fewer than MatrixSize² points. An 8×8
                        // matrix needs exactly 64, so 63 points throw here into the catch that
                        // shows the validation message.
                        if(returnMatrixData.Count != (MatrixDataViewModel.MatrixSize * MatrixDataViewModel.MatrixSize))
                        {
                            throw new Exception("Invalid size");
                        }
                        foreach (var md in returnMatrixData)
                        {
                            // Index is filled in only after the size check, copied from the point
                            // GetMatrixPoint returns for the same X and Y.
                            md.Index = GetMatrixPoint(md.X, md.Y).Index;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("The selected file data is not valid. Please ensure that there is only numbers present and no characters of empty cells. Please select a valid file and try again.", "Validation Failure", MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }
                }
                else
                {
                    returnMatrixData = null;
                }
                return returnMatrixData;
            }
            catch
            {
                // Failures outside the file reading, such as in the dialog itself, return null
                // without any message.
                return null;
            }
        }

        /// <summary>
        /// Flips ShowIntervals by calling SetMatrixShowIntervals with the opposite value, and saves
        /// the new state as the string "true" or "false".
        /// </summary>
        private void matrixOptionsButtonShowIntervalsMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!MatrixDataViewModel.ShowIntervals)
                {
                    SetMatrixShowIntervals(true);
                    cfm.SaveSettings(ShowTimingIntervalsConfigurationPropertyName, "true");
                }
                else
                {
                    SetMatrixShowIntervals(false);
                    cfm.SaveSettings(ShowTimingIntervalsConfigurationPropertyName, "false");
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Restores the default layout: cube visual mode at scale 0.55, the fixed rotation, both
        /// splitters visible and a 500:230 column split, and saves matching settings. The rows are
        /// set 1:1 here. The saved cube and graph heights of 500 and 230 give a 500:230 row split
        /// the next time SetMatrixVisualMode runs.
        /// </summary>
        private void matrixOptionsButtonResetLayoutMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cfm.SaveSettings(VisualModeConfigurationPropertyName, "Cube");
                MatrixDataViewModel.VisualMode = "Cube";
                matrixDataSurfaceChart.Scale = .55;
                cfm.SaveSettings(MatrixScalePropertyName, "0.55");
                matrixOptionsButtonCubeModeMenuImage.Source = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/Check16x16.png"));
                matrixOptionsButtonHiddenModeMenuImage.Source = null;
                matrixOptionsButtonChartModeMenuImage.Source = null;
                Quaternion quat = new Quaternion();
                quat.X = -0.52;
                quat.Y = -0.09;
                quat.Z = -0.16;
                quat.W = 0.83;
                QuaternionRotation3D quatRotation = new QuaternionRotation3D();
                quatRotation.Quaternion = quat;
                matrixDataSurfaceChart.Rotation = quatRotation;
                matrixVerticalSplitter.Visibility = Visibility.Visible;
                matrixHorizontalSplitter.Visibility = Visibility.Visible;
                matrixCubeVisualMode.Visibility = Visibility.Visible;
                matrixVerticalSplitterGrid.ColumnDefinitions[0].Width = new GridLength(500, GridUnitType.Star);
                matrixVerticalSplitterGrid.ColumnDefinitions[1].Width = new GridLength(230, GridUnitType.Star);
                matrixHorizontalSplitterGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                matrixHorizontalSplitterGrid.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
                cfm.SaveSettings(CubeHeightConfigurationPropertyName, "500");
                cfm.SaveSettings(GraphHeightConfigurationPropertyName, "230");
                cfm.SaveSettings(GridWidthConfigurationPropertyName, "250");
                cfm.SaveSettings(VisualWidthConfigurationPropertyName, "250");
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
            // ResetGridFocus sits outside the try, so it runs even when a step above throws.
            ResetGridFocus();
        }

        private void matrixOptionsButtonExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Export only invokes its callback; any exception it raises is logged here.
                ExportToExcelMatrixCallback();
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixOptionsButtonImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Import only invokes its callback; any exception it raises is logged here.
                ImportExcelMatrixCallback();
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixHiddenMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each visual-mode handler saves the capitalised name first, sets it on the view
                // model, then calls SetMatrixVisualMode, which matches it lower-cased.
                cfm.SaveSettings(VisualModeConfigurationPropertyName, "Hidden");
                MatrixDataViewModel.VisualMode = "Hidden";
                SetMatrixVisualMode();
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixCubeMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cfm.SaveSettings(VisualModeConfigurationPropertyName, "Cube");
                MatrixDataViewModel.VisualMode = "Cube";
                SetMatrixVisualMode();
                // The scale is read again after the switch. In cube mode, SetMatrixVisualMode has
                // already applied the same stored value.
                matrixDataSurfaceChart.Scale = Convert.ToDouble(cfm.RetrieveSettings(MatrixScalePropertyName, TypeCode.Double));
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void matrixGraphVisualMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cfm.SaveSettings(VisualModeConfigurationPropertyName, "Graph");
                MatrixDataViewModel.VisualMode = "Graph";
                SetMatrixVisualMode();
                // In graph mode the surface chart is collapsed, but its scale is still set from
                // the stored value.
                matrixDataSurfaceChart.Scale = Convert.ToDouble(cfm.RetrieveSettings(MatrixScalePropertyName, TypeCode.Double));
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Packs MatrixData into one byte per cell, in enumeration order, and passes the array to
        /// WriteMatrixCallback.
        /// </summary>
        public void WriteDataMatrixToDevice()
        {
            try
            {
                byte[] matrixBytes = new byte[MatrixDataViewModel.MatrixSize * MatrixDataViewModel.MatrixSize];
                int count = 0;

                foreach (var m in MatrixData)
                {
                    // Each Z is multiplied by MultiplyDivide and rounded by Convert.ToByte; for
                    // example, Z 12.5 with a factor of 10 gives 125. A product outside 0–255, or
                    // more points than MatrixSize², throws before the callback runs, so nothing is
                    // written and the exception is logged.
                    matrixBytes[count] = Convert.ToByte(m.Z * MatrixDataViewModel.MultiplyDivide);
                    count++;
                }
                WriteMatrixCallback(matrixBytes);
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Fills the rectangular block spanned by the grid selection with linear values. It runs
        /// down the left and right edge columns between their corners, then across every row
        /// between its edge cells. It then syncs MatrixData and sends the whole matrix to the
        /// device.
        /// </summary>
        public void Interpolate()
        {
            try
            {
                // At least four selected cells are required before distinct columns and rows are
                // counted; fewer shows the selection error.
                if (matrixGrid.SelectedItems.Cells.Count < 4)
                {
                    MessageBox.Show("Not enough cells are selected. Please select atleast 2 rows and 2 columns!", "Invalid Selection", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Distinct field and record indexes give the block bounds. Only the extreme
                // indexes matter, so the cells between them need not be selected.
                List<int> fieldIndexes = new List<int>();
                List<int> recordIndexes = new List<int>();
                foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                {
                    if (!fieldIndexes.Contains(cell.Field.Index))
                    {
                        fieldIndexes.Add(cell.Field.Index);
                    }
                    if (!recordIndexes.Contains(cell.Record.Index))
                    {
                        recordIndexes.Add(cell.Record.Index);
                    }
                }
                // A selection within a single column or a single row returns silently, without a
                // message.
                if (fieldIndexes.Count <= 1 || recordIndexes.Count <= 1)
                {
                    return;
                }
                // Answering No goes to the else branch below, which shows the same selection
                // message as a too-small selection.
                if (MessageBox.Show("You are about to interpolate the selected block. Do you want to continue?", "Interpolate", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {

                    int firstCol = fieldIndexes.Min();
                    int lastCol = fieldIndexes.Max();
                    int firstRow = recordIndexes.Min();
                    int lastRow = recordIndexes.Max();
                    // Every cell within the bounds, selected or not; the passes below rewrite them all.
                    IEnumerable<Cell> blockCells = matrixGrid.Records.Cast<DataRecord>().SelectMany(r => r.Cells).Where(c => c.Field.Index >= firstCol && c.Field.Index <= lastCol && c.Record.Index >= firstRow && c.Record.Index <= lastRow);
                    /// check if the matrix we are interpolating can actually be interpolated
                    /// if the first and last rows are at least one row apart
                    if (lastRow - firstRow > 0)
                    {
                        // gradiant is the step per row, positive when values fall. point starts at
                        // the top value, and each interior row subtracts one step. For example, 10
                        // at the top and 4 at the bottom over rows 2 to 5 gives a step of 2, so
                        // rows 3 and 4 get 8 and 6.
                        double gradiant = 0;
                        double point = 0;
                        DataPoint3D firstPoint = null;
                        DataPoint3D lastPoint = null;
                        firstPoint = GetMatrixPoint(firstCol, firstRow);
                        lastPoint = GetMatrixPoint(firstCol, lastRow);
                        point = firstPoint.Z;
                        if (firstPoint.Z > lastPoint.Z)
                        {
                            gradiant = Convert.ToDouble((firstPoint.Z - lastPoint.Z) / (lastRow - firstRow));
                        }
                        else
                        {
                            gradiant = -Convert.ToDouble((lastPoint.Z - firstPoint.Z) / (lastRow - firstRow));
                        }
                        foreach (Record record in matrixGrid.Records)
                        {
                            foreach (Cell cell in ((DataRecord)record).Cells)
                            {
                                // Only interior rows of the edge column change; the corners keep
                                // their values. point advances once per matching cell, so the
                                // records are expected in increasing index order.
                                if (cell.Record.Index < lastRow && cell.Record.Index > firstRow && cell.Field.Index == firstCol)
                                {
                                    if (firstPoint.Z != lastPoint.Z)
                                    {
                                        point -= gradiant;
                                        // point keeps full precision and only the stored cell
                                        // value is rounded: to one decimal for "N1", otherwise to
                                        // a whole number. Rounding therefore never accumulates
                                        // along the column.
                                        if (MatrixDataViewModel.CellFormat == "N1")
                                        {
                                            cell.Value = Math.Round(point, 1);
                                        }
                                        else
                                        {
                                            cell.Value = Math.Round(point, 0);
                                        }
                                    }
                                    else
                                    {
                                        // Equal end values copy that value into every interior
                                        // cell of the column.
                                        cell.Value = firstPoint.Z;
                                    }
                                }
                            }
                        }
                        // Repeats the same steps for the right edge column; fieldIndexes.Max() is
                        // lastCol.
                        firstPoint = GetMatrixPoint(fieldIndexes.Max(), firstRow);
                        lastPoint = GetMatrixPoint(fieldIndexes.Max(), lastRow);
                        point = firstPoint.Z;
                        if (firstPoint.Z > lastPoint.Z)
                        {
                            gradiant = Convert.ToDouble((firstPoint.Z - lastPoint.Z) / (lastRow - firstRow));
                        }
                        else
                        {
                            gradiant = -Convert.ToDouble((lastPoint.Z - firstPoint.Z) / (lastRow - firstRow));
                        }
                        foreach (Record record in matrixGrid.Records)
                        {
                            foreach (Cell cell in ((DataRecord)record).Cells)
                            {
                                if (cell.Record.Index < lastRow && cell.Record.Index > firstRow && cell.Field.Index == lastCol)
                                {
                                    if (firstPoint.Z != lastPoint.Z)
                                    {
                                        point -= gradiant;
                                        if (MatrixDataViewModel.CellFormat == "N1")
                                        {
                                            cell.Value = Math.Round(point, 1);
                                        }
                                        else
                                        {
                                            cell.Value = Math.Round(point, 0);
                                        }
                                    }
                                    else
                                    {
                                        cell.Value = firstPoint.Z;
                                    }
                                }
                            }
                        }
                        /// get the coords of all the points that we are going to update - this is so that we can set the internal values and also then can update the resources
                        /// only the interpolated borders top and bottom
                        updatePoints = new List<DataPoint3D>();
                        /// get all updated values and update internal data
                        foreach (Cell cell in blockCells)
                        {
                            /// get the point
                            DataPoint3D updatePoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                            /// validate that the point is present
                            if (updatePoint != null)
                            {
                                // Grid values are copied into the point and into MatrixData, at
                                // the point's Index, before the row pass. That pass reads its edge
                                // values through GetMatrixPoint and needs the newly interpolated
                                // column values.
                                updatePoint.Z = Convert.ToDouble(cell.Value);
                                MatrixData[updatePoint.Index].Z = updatePoint.Z;
                                /// add the point to the list
                                updatePoints.Add(updatePoint);
                            }
                        }
                        // For each row from firstRow to lastRow inclusive, the left and right edge
                        // cells now hold column results. The top and bottom rows therefore run
                        // between the original corners, and inner rows run between interpolated
                        // edges.
                        DataPoint3D horizontalFirstPoint = null;
                        DataPoint3D horizontalLastPoint = null;
                        foreach (DataRecord record in matrixGrid.Records)
                        {
                            if (record.Cells.Record.Index <= lastRow && record.Cells.Record.Index >= firstRow)
                            {
                                horizontalFirstPoint = GetMatrixPoint(firstCol, record.Cells.Record.Index);
                                horizontalLastPoint = GetMatrixPoint(lastCol, record.Cells.Record.Index);
                                point = horizontalFirstPoint.Z;
                                if (horizontalFirstPoint.Z > horizontalLastPoint.Z)
                                {
                                    // This pass interpolates across each row from firstRow to
                                    // lastRow inclusive, using the same formula over lastCol -
                                    // firstCol. For example, 8 at the left and 2 at the right over
                                    // three columns gives steps of 2, so the middle columns get 6
                                    // and 4.
                                    gradiant = Convert.ToDouble((horizontalFirstPoint.Z - horizontalLastPoint.Z) / (lastCol - firstCol));
                                }
                                else
                                {
                                    gradiant = -Convert.ToDouble((horizontalLastPoint.Z - horizontalFirstPoint.Z) / (lastCol - firstCol));
                                }
                                foreach (Cell cell in record.Cells)
                                {
                                    if (cell.Field.Index > firstCol && cell.Field.Index < lastCol)
                                    {
                                        if (horizontalFirstPoint.Z != horizontalLastPoint.Z)
                                        {
                                            point -= gradiant;
                                            if (MatrixDataViewModel.CellFormat == "N1")
                                            {
                                                cell.Value = Math.Round(point, 1);
                                            }
                                            else
                                            {
                                                cell.Value = Math.Round(point, 0);
                                            }
                                        }
                                        else
                                        {
                                            // With equal ends, every interior cell of the row gets
                                            // that value.
                                            cell.Value = horizontalLastPoint.Z;
                                        }
                                    }
                                }
                            }
                        }
                        /// get the coords of all the points that we are going to update - this is so that we can set the internal values and also then can update the resources
                        updatePoints = new List<DataPoint3D>();
                        /// get all updated values and update internal data
                        foreach (Cell cell in blockCells)
                        {
                            /// get the point
                            DataPoint3D updatePoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                            /// validate that the point is present
                            if (updatePoint != null)
                            {
                                // This second sync copies the whole block again, now including the
                                // row results. updatePoints then holds exactly the block's points
                                // for UpdateMultiplePoints.
                                updatePoint.Z = Convert.ToDouble(cell.Value);
                                MatrixData[updatePoint.Index].Z = updatePoint.Z;
                                /// add the point to the list
                                updatePoints.Add(updatePoint);
                            }
                        }
                        // The full matrix goes to the device before the changed points are handed
                        // to UpdateMultiplePoints. The completion message appears only after both
                        // return.
                        WriteDataMatrixToDevice();
                        UpdateMultiplePoints(updatePoints);
                        MessageBox.Show("Matrix interpolation completed!", "Completed", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Not enough cells are selected. Please select atleast 2 rows and 2 columns!", "Invalid Selection", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged. Grid cells already changed keep their new values, since
                // nothing above restores them.
                TuningFactory.LogError(ex.ToString());
            }
        }
    }
}
