/*
 * Builds and maintains the Infragistics grid that displays a tuning matrix, and keeps its
 * selection and focus in step with the view model. BindDataGrid ensures a 33-field layout (a
 * RowHeader field plus Col1 to Col32). It then relabels and shows or hides columns for the current
 * size, turns the flat list of 3D points into one row object per Y index, computes row headers for
 * the active mode, rebinds, applies numeric editor styles and restores focus. All of this reads
 * shared state from MatrixDataViewModel and MatrixData, and caches two editor styles between
 * calls. The mouse handlers block clicks during real-time display and move focus off the header
 * column, while ActivateRealTimeCell marks the cell at the view model's live row and column.
 */
using Infragistics.Windows.DataPresenter;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Entities.MatrixGridData;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;
using TuningLibrary.BL.Methods;
using Infragistics.Windows.Editors;

namespace TuningLibrary.BL.SharedControls.Matrix
{
  /// <summary>
  /// Interaction logic for Matrix.xaml
  /// </summary>
  public partial class Matrix : UserControl
  {
    #region Ui Event Handlers

    /// <summary>
    /// Saves the setting before updating the view model, so if SaveSettings throws, TuneMode and
    /// the grid mode stay unchanged and the error is only logged.
    /// </summary>
    private void matrixGridMode_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        ConfigurationMethods.SaveSettings(TuneModeConfigurationPropertyName, "Grid");
        MatrixDataViewModel.TuneMode = "Grid";

        SetMatrixTuneMode();
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Highlights the cell to reflect realtime value
    /// </summary>
    private void ActivateRealTimeCell()
    {
      // Both indices come from the view model. colIndex counts cells in layout order, so with the
      // layout from BindDataGrid, index 0 is the RowHeader cell and 1 is Col1.
      int rowIndex = MatrixDataViewModel.RowIndex;
      int colIndex = MatrixDataViewModel.ColIndex;

      // Check the indices are within the range of records & columns
      if (rowIndex < 0 || rowIndex >= matrixGrid.Records.Count || colIndex < 0)
      {
        // Exits quietly when there is nothing to mark, for example before any data is bound and
        // Records.Count is 0.
        return;
      }

      // Coerce the record into a DataRecord
      DataRecord record = matrixGrid.Records[rowIndex] as DataRecord;
      // The cast yields null for records that are not data rows, and colIndex may exceed the cell
      // count when the layout is smaller.
      if (record == null || colIndex >= record.Cells.Count)
      {
        return;
      }

      // Clears any earlier selection first, so only the live cell appears highlighted.
      matrixGrid.ExecuteCommand(DataPresenterCommands.ClearAllSelected);

      // Set the Cell as the active cell
      record.Cells[colIndex].IsActive = true;
    }

    /// <summary>
    /// Later code indexes fields by position (fields[i], field.Index &gt; 0), so the layout must
    /// keep RowHeader at 0 and Col1 to Col32 at 1 to 32. If no FieldLayouts exist yet, the
    /// exception is logged and nothing is bound.
    /// </summary>
    public void BindDataGrid()
    {
      try
      {
        FieldCollection fields = matrixGrid.FieldLayouts[0].Fields;

        // Only re-create columns if the structure is missing or incomplete
        bool columnsValid = fields.Count == 33 && fields[0].Name == "RowHeader";
        // Stops at the first field whose name does not match its position, so a reordered or
        // renamed layout is rebuilt.
        for (int i = 1; columnsValid && i <= 32; i++)
        {
          columnsValid = fields[i].Name == "Col" + i;
        }

        if (!columnsValid)
        {
          // Clear the fields
          if (fields.Count > 0)
          {
            // Clears even a partial layout, so the rebuilt fields land at the expected indices.
            fields.Clear();
          }

          // Rebuild column structure
          Field headerField = new Field();
          // The header field has an empty label and gets no format, visibility or editor changes
          // below, which all start at index 1.
          headerField.Name = "RowHeader";
          headerField.Label = "";
          fields.Add(headerField);

          for (int i = 1; i <= 32; i++)
          {
            Field columnField = new Field();
            columnField.Name = "Col" + i;
            columnField.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            columnField.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            // Column widths are fixed, so the matrix keeps a uniform cell grid.
            columnField.AllowResize = false;
            fields.Add(columnField);
          }
        }

        // Column Settings - Database or screen type>
        for (int i = 1; i <= 32; i++)
        {
          // Safe by position because the layout above always holds 33 fields.
          Field field = fields[i];

          // Cell precision
          field.Format = MatrixDataViewModel.CellFormat;

          // Column Headers
          field.Label = GetMatrixGridColumnLabel(i);

          // Collapse columns above active size
          field.Visibility = i > MatrixDataViewModel.MatrixSize ? Visibility.Collapsed : Visibility.Visible;

          // Reset cell style
          if (field.CellValuePresenterStyle != null)
          {
            field.CellValuePresenterStyle = null;
          }
        }

        // One row object per active row; rows beyond MatrixSize are never created.
        List<MatrixGridData> gridData = new List<MatrixGridData>();

        // Initialize row headers
        for (int i = 0; i < MatrixDataViewModel.MatrixSize; i++)
        {
          // Cells with no matching data point keep the default values of a new MatrixGridData.
          gridData.Add(new MatrixGridData());
        }

        if (MatrixData != null)
        {
          // Build up the Matrix Grid Data for binding
          // Complete the Tuning Matrix Rows based on Matrix Mode
          if (MatrixDataViewModel.MatrixMode == 0)
          {
            // Fuel and Timing Maps

            foreach (DataPoint3D dp in this.MatrixData)
            {
              // X selects Col1 to Col32, and other X values fall through and are ignored. Y is
              // truncated to a zero-based row index. A Y at or beyond MatrixSize throws, and the
              // exception is logged, so the previous DataSource stays bound.
              switch (dp.X)
              {
                case 1:
                  gridData[(int)dp.Y].Col1 = dp.Z;
                  break;
                case 2:
                  gridData[(int)dp.Y].Col2 = dp.Z;
                  break;
                case 3:
                  gridData[(int)dp.Y].Col3 = dp.Z;
                  break;
                case 4:
                  gridData[(int)dp.Y].Col4 = dp.Z;
                  break;
                case 5:
                  gridData[(int)dp.Y].Col5 = dp.Z;
                  break;
                case 6:
                  gridData[(int)dp.Y].Col6 = dp.Z;
                  break;
                case 7:
                  gridData[(int)dp.Y].Col7 = dp.Z;
                  break;
                case 8:
                  gridData[(int)dp.Y].Col8 = dp.Z;
                  break;
                case 9:
                  gridData[(int)dp.Y].Col9 = dp.Z;
                  break;
                case 10:
                  gridData[(int)dp.Y].Col10 = dp.Z;
                  break;
                case 11:
                  gridData[(int)dp.Y].Col11 = dp.Z;
                  break;
                case 12:
                  gridData[(int)dp.Y].Col12 = dp.Z;
                  break;
                case 13:
                  gridData[(int)dp.Y].Col13 = dp.Z;
                  break;
                case 14:
                  gridData[(int)dp.Y].Col14 = dp.Z;
                  break;
                case 15:
                  gridData[(int)dp.Y].Col15 = dp.Z;
                  break;
                case 16:
                  gridData[(int)dp.Y].Col16 = dp.Z;
                  break;
                case 17:
                  gridData[(int)dp.Y].Col17 = dp.Z;
                  break;
                case 18:
                  gridData[(int)dp.Y].Col18 = dp.Z;
                  break;
                case 19:
                  gridData[(int)dp.Y].Col19 = dp.Z;
                  break;
                case 20:
                  gridData[(int)dp.Y].Col20 = dp.Z;
                  break;
                case 21:
                  gridData[(int)dp.Y].Col21 = dp.Z;
                  break;
                case 22:
                  gridData[(int)dp.Y].Col22 = dp.Z;
                  break;
                case 23:
                  gridData[(int)dp.Y].Col23 = dp.Z;
                  break;
                case 24:
                  gridData[(int)dp.Y].Col24 = dp.Z;
                  break;
                case 25:
                  gridData[(int)dp.Y].Col25 = dp.Z;
                  break;
                case 26:
                  gridData[(int)dp.Y].Col26 = dp.Z;
                  break;
                case 27:
                  gridData[(int)dp.Y].Col27 = dp.Z;
                  break;
                case 28:
                  gridData[(int)dp.Y].Col28 = dp.Z;
                  break;
                case 29:
                  gridData[(int)dp.Y].Col29 = dp.Z;
                  break;
                case 30:
                  gridData[(int)dp.Y].Col30 = dp.Z;
                  break;
                case 31:
                  gridData[(int)dp.Y].Col31 = dp.Z;
                  break;
                case 32:
                  gridData[(int)dp.Y].Col32 = dp.Z;
                  break;
              }
            }

            // Determine the value of the row headers
            if (!MatrixDataViewModel.IsTpsMatrix)
            {
              if (MatrixDataViewModel.IsMetric)
              {
                for (int i = 0; i < MatrixDataViewModel.MatrixSize; i++)
                {
                  // Rows run evenly from MaxY at the top down to 0 at the bottom. For example,
                  // MaxY 100 and size 9 give a step of 12.5, so the headers read 100.00, 87.50 and
                  // so on down to 0.00.
                  double newRowHeader = Math.Round((MatrixDataViewModel.MaxY - (i * (MatrixDataViewModel.MaxY / (MatrixDataViewModel.MatrixSize - 1)))), 2);
                  gridData[i].RowHeader = newRowHeader.ToString("N2");
                }
              }
              else
              {
                for (int i = 0; i < MatrixDataViewModel.MatrixSize; i++)
                {
                  // Uses the same formula and N2 format as the metric branch.
                  double newRowHeader = Math.Round((MatrixDataViewModel.MaxY - (i * (MatrixDataViewModel.MaxY / (MatrixDataViewModel.MatrixSize - 1)))), 2);
                  gridData[i].RowHeader = newRowHeader.ToString("N2");
                }
              }
            }
            else
            {
              for (int i = 0; i < MatrixDataViewModel.MatrixSize; i++)
              {
                // Headers count down from 100 to 0 in percent, in decimal arithmetic. For size 16,
                // the step is 100/15, so row 1 is 100 - 6.7 = 93.3, and row 15 rounds 100.0000…5
                // to 100.0, giving 0.0.
                gridData[i].RowHeader = (100 - (Math.Round(Convert.ToDecimal(Convert.ToDecimal(100) / Convert.ToDecimal(MatrixDataViewModel.MatrixSize - 1)) * Convert.ToDecimal(i), 1))).ToString("N1");
              }
            }


          }
          else
          {
            // Cyl Trim and Trans Brake Maps

            foreach (DataPoint3D dp in this.MatrixData)
            {
              switch (dp.X)
              {
                case 1:
                  gridData[(int)dp.Y].Col1 = dp.Z;
                  break;
                case 2:
                  gridData[(int)dp.Y].Col2 = dp.Z;
                  break;
                case 3:
                  gridData[(int)dp.Y].Col3 = dp.Z;
                  break;
                case 4:
                  gridData[(int)dp.Y].Col4 = dp.Z;
                  break;
                case 5:
                  gridData[(int)dp.Y].Col5 = dp.Z;
                  break;
                case 6:
                  gridData[(int)dp.Y].Col6 = dp.Z;
                  break;
                case 7:
                  gridData[(int)dp.Y].Col7 = dp.Z;
                  break;
                case 8:
                  gridData[(int)dp.Y].Col8 = dp.Z;
                  break;
                case 9:
                  gridData[(int)dp.Y].Col9 = dp.Z;
                  break;
                case 10:
                  gridData[(int)dp.Y].Col10 = dp.Z;
                  break;
                case 11:
                  gridData[(int)dp.Y].Col11 = dp.Z;
                  break;
                case 12:
                  gridData[(int)dp.Y].Col12 = dp.Z;
                  break;
                case 13:
                  gridData[(int)dp.Y].Col13 = dp.Z;
                  break;
                case 14:
                  gridData[(int)dp.Y].Col14 = dp.Z;
                  break;
                case 15:
                  gridData[(int)dp.Y].Col15 = dp.Z;
                  break;
                case 16:
                  gridData[(int)dp.Y].Col16 = dp.Z;
                  break;
                case 17:
                  gridData[(int)dp.Y].Col17 = dp.Z;
                  break;
                case 18:
                  gridData[(int)dp.Y].Col18 = dp.Z;
                  break;
                case 19:
                  gridData[(int)dp.Y].Col19 = dp.Z;
                  break;
                case 20:
                  gridData[(int)dp.Y].Col20 = dp.Z;
                  break;
                case 21:
                  gridData[(int)dp.Y].Col21 = dp.Z;
                  break;
                case 22:
                  gridData[(int)dp.Y].Col22 = dp.Z;
                  break;
                case 23:
                  gridData[(int)dp.Y].Col23 = dp.Z;
                  break;
                case 24:
                  gridData[(int)dp.Y].Col24 = dp.Z;
                  break;
                case 25:
                  gridData[(int)dp.Y].Col25 = dp.Z;
                  break;
                case 26:
                  gridData[(int)dp.Y].Col26 = dp.Z;
                  break;
                case 27:
                  gridData[(int)dp.Y].Col27 = dp.Z;
                  break;
                case 28:
                  gridData[(int)dp.Y].Col28 = dp.Z;
                  break;
                case 29:
                  gridData[(int)dp.Y].Col29 = dp.Z;
                  break;
                case 30:
                  gridData[(int)dp.Y].Col30 = dp.Z;
                  break;
                case 31:
                  gridData[(int)dp.Y].Col31 = dp.Z;
                  break;
                case 32:
                  gridData[(int)dp.Y].Col32 = dp.Z;
                  break;
              }
            }

            // Determine the value of the row headers
            int Y;
            // Account for 8x8 default create templates skip x16 values b/c the are the same
            if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
            {
              // Y is one step above the top header, and the 8x8 case uses a doubled step. For
              // example, resolution 500 and size 8 give Y = 8000, so the headers are 7000, 6000
              // and so on down to 0. Size 16 with the same resolution gives 7500 down to 0.
              Y = MatrixDataViewModel.MatrixRPMResolution * 2 * MatrixDataViewModel.MatrixSize;
            }
            else
            {
              Y = MatrixDataViewModel.MatrixRPMResolution * MatrixDataViewModel.MatrixSize;
            }

            for (int i = 0; i < MatrixDataViewModel.MatrixSize; i++)
            {
              if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
              { gridData[i].RowHeader = (Y - (MatrixDataViewModel.MatrixRPMResolution * 2) - (i * MatrixDataViewModel.MatrixRPMResolution * 2)).ToString(); }
              else
              {
                gridData[i].RowHeader = (Y - (MatrixDataViewModel.MatrixRPMResolution) - (i * MatrixDataViewModel.MatrixRPMResolution)).ToString();
              }
            }
          }
          // Rebind grid with refreshed data
          matrixGrid.DataSource = null;
          // The grid is rebound to the new list right after the source is cleared. When MatrixData
          // is null, this is skipped and the old rows stay, shown under the new labels and
          // visibility.
          matrixGrid.DataSource = gridData;
        }

        // Refresh chart items
        RefreshGridGraphSize();

        // Setup NumericEditors for proper string-to-number conversion in decimal/whole number cells
        if (matrixGrid.Records.Count > 0)
        {
          // Editor settings live on the shared fields, so the first record's layout is enough to
          // configure every row.
          DataRecord firstRecord = matrixGrid.Records[0] as DataRecord;
          if (firstRecord != null)
          {
            // Only the N1 format is treated as decimal and edited as double. Any other format is
            // edited as int.
            bool isDecimalCells = MatrixDataViewModel.CellFormat == "N1";
            Style cachedEditorStyle = GetNumberEditorStyle(isDecimalCells);
            Type cachedEditAsType = isDecimalCells ? typeof(double) : typeof(int);

            foreach (Field field in firstRecord.FieldLayout.Fields)
            {
              // Skips the RowHeader field so it stays a text column.
              if (field.Index > 0)
              {
                field.Format = MatrixDataViewModel.CellFormat;

                // Only reconfigure editor settings if the cell format actually require it
                if (field.Settings.EditAsType != cachedEditAsType)
                {
                  field.Settings.EditAsType = cachedEditAsType;
                }
                if (field.Settings.EditorStyle != cachedEditorStyle)
                {
                  field.Settings.EditorStyle = cachedEditorStyle;
                }
              }
            }
          }
        }

        // Ensure database tables with no row header, get focus after data is bound
        ResetGridFocus();
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }
    }
    /// <summary>
    /// i is the one-based column number, so the first value column is always labelled 0. Labels are
    /// also computed for collapsed columns beyond MatrixSize.
    /// </summary>
    private string GetMatrixGridColumnLabel(int i)
    {
      string label;

      // RPM Header
      if (MatrixDataViewModel.MatrixMode == 0)
      {
        if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
        {
          // The RPM step is doubled for 8x8. For example, resolution 500 gives 0, 1000 and so on
          // up to 7000. The 9, 16 and default branches all use a single step: 0, 500, 1000, and so
          // on.
          double c = (((i - 1) * (MatrixDataViewModel.MatrixRPMResolution * 2)));
          label = Convert.ToInt32(c).ToString();
        }
        else if (MatrixDataViewModel.MatrixSize == 9)
        {
          double c = (((i - 1) * MatrixDataViewModel.MatrixRPMResolution));

          label = Convert.ToInt32(c).ToString();
        }
        else if (MatrixDataViewModel.MatrixSize == 16)
        {
          double c = (((i - 1) * MatrixDataViewModel.MatrixRPMResolution));

          label = Convert.ToInt32(c).ToString();
        }
        else
        {
          double c = (((i - 1) * MatrixDataViewModel.MatrixRPMResolution));

          label = Convert.ToInt32(c).ToString();

        }
      }
      else
      {
        // MPH Header
        if (MatrixDataViewModel.IsTpsMatrix)
        {
          // Columns run evenly from 0 to MaxX. For example, MaxX 100 and size 9 give 0.0, 12.5 and
          // so on up to 100.0. The TPS case uses one decimal and the speed cases below use two.
          double columnValue = MatrixDataViewModel.MaxX / Convert.ToDouble(MatrixDataViewModel.MatrixSize - 1) * (i - 1);
          double roundedValue = Math.Round(columnValue, 1);

          label = roundedValue.ToString("N1");

        }

        // Show MPH for speed
        else
        {
          if (MatrixDataViewModel.IsMetric)
          {
            double columnValue = MatrixDataViewModel.MaxX / Convert.ToDouble(MatrixDataViewModel.MatrixSize - 1) * (i - 1);
            double roundedValue = Math.Round(columnValue, 2);

            label = roundedValue.ToString("N2");
          }
          else
          {
            double columnValue = MatrixDataViewModel.MaxX / Convert.ToDouble(MatrixDataViewModel.MatrixSize - 1) * (i - 1);
            double roundedValue = Math.Round(columnValue, 2);

            label = roundedValue.ToString("N2");
          }
        }
      }
      return label;
    }

    /// <summary>
    /// Each style is created lazily once and then reused. Returning the same instance on every call
    /// lets the reference comparison in BindDataGrid skip reassigning an unchanged editor style.
    /// </summary>
    private Style GetNumberEditorStyle(bool decimalCells)
    {
      if (decimalCells)
      {
        if (numberEditorStyleDecimal == null)
        {
          numberEditorStyleDecimal = new Style(typeof(XamNumericEditor));
          // The prompt character is set to '\0', so unfilled positions in the editor show no
          // placeholder symbol.
          numberEditorStyleDecimal.Setters.Add(new Setter(XamNumericEditor.PromptCharProperty, '\0'));
          // The mask limits decimal input to a double with two integer digits and one fractional
          // digit.
          numberEditorStyleDecimal.Setters.Add(new Setter(XamNumericEditor.MaskProperty, "{double:2.1}"));
        }
        return numberEditorStyleDecimal;
      }

      if (numberEditorStyleWhole == null)
      {
        numberEditorStyleWhole = new Style(typeof(XamNumericEditor));
        numberEditorStyleWhole.Setters.Add(new Setter(XamNumericEditor.PromptCharProperty, '\0'));
      }
      return numberEditorStyleWhole;
    }

    /// <summary>
    /// With no active cell, focus goes to the first row's Col1, skipping the RowHeader cell. An
    /// empty grid makes Records[0] throw, and that exception is only logged.
    /// </summary>
    public void ResetGridFocus()
    {
      try
      {
        if (matrixGrid.ActiveCell == null)
        {
          matrixGrid.ActiveCell = (matrixGrid.Records[0] as DataRecord).Cells[1];
        }

        if (matrixGrid.ActiveCell != null)
        {
          matrixGrid.ActiveCell.IsActive = true;
          matrixGrid.ActiveCell.IsSelected = true;
          matrixGrid.Focus();
        }
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }
    }

    /// <summary>
    /// Bounds are inclusive. With Min 0 and Max 100, current 99.5 plus 0.5 gives 100 and is valid,
    /// while plus 1 gives 100.5 and is rejected. If an exception occurs, it is logged and the
    /// method still returns true.
    /// </summary>
    public bool IsNewCellValueValid(double currentValue, double increment)
    {
      try
      {
        double newValue = currentValue + increment;

        if (newValue < MatrixDataViewModel.MinCellValue || newValue > MatrixDataViewModel.MaxCellValue)
        {
          // New value is out of bounds
          return false;
        }
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }

      return true;

    }

    #endregion

    /// <summary>
    /// This runs in the preview phase, before the grid reacts to the click. Marking the event
    /// handled while real-time display is active stops the mouse from moving the cell that
    /// ActivateRealTimeCell highlights.
    /// </summary>
    private void matrixGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (this.MatrixDataViewModel.RealTimeActive)
        {
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }
    }

    /// <summary>
    /// Only a click that leaves the active cell in the RowHeader column, at index 0, is redirected.
    /// Focus moves to the first row's Col1, not to the clicked row. This repeats the ResetGridFocus
    /// steps after clearing the active cell.
    /// </summary>
    private void matrixGrid_MouseDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (matrixGrid.ActiveCell != null)
        {
          if (matrixGrid.ActiveCell.Field.Index == 0)
          {
            matrixGrid.ActiveCell = null;
            if (matrixGrid.ActiveCell == null)
            {
              matrixGrid.ActiveCell = (matrixGrid.Records[0] as DataRecord).Cells[1];
            }

            if (matrixGrid.ActiveCell != null)
            {
              matrixGrid.ActiveCell.IsActive = true;
              matrixGrid.ActiveCell.IsSelected = true;
              matrixGrid.Focus();
            }
          }
        }
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }
    }
  }
}
