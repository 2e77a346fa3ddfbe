/*
 * Turns the release of a key over matrixGrid into a commit of edited values. The released key and
 * the single held modifier are looked up in ApplicationSystemKeys.SystemKeys to get a code. The
 * handler then branches on MatrixDataViewModel.LockIndex, on that code or on the key itself, and
 * on TuningMatrixIndex to choose a set of grid cells. Each chosen cell's value is converted to a
 * double and stored as Z, both on the point from GetMatrixPoint and on the MatrixData entry at
 * that point's Index. Only then are WriteDataMatrixToDevice and UpdateSinglePoint or
 * UpdateMultiplePoints called, and e.Handled is set last, with the updatePoints field replaced at
 * the start of every multi-cell commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Windows.DataPresenter;
using System.Windows.Input;
using System.Windows;
using Infragistics.Windows.Editors;
using System.Windows.Threading;
using TuningLibrary.BL.Entities.Hotkey;
using TuningLibrary.BL.Entities.MatrixData;
using Infragistics.Documents.Excel;
using TuningLibrary.BL.Factories.Tuning;
using Infragistics.Windows.DataPresenter.Events;


namespace TuningLibrary.BL.SharedControls.Matrix
{
    public partial class Matrix : UserControl
    {
        /// <summary>
        /// Copies edited grid cells into MatrixData, writes the map to the device and refreshes the
        /// chart. This happens when a key mapped to commit code 110 or 111 is released, or, in some
        /// modes, when Enter or an arrow key is released. It runs on key-up, after the grid has
        /// already processed the key-down of the same key. TuningMatrixIndex sets the shape of the
        /// committed range. LockIndex above -1 switches to the locked rules. MatrixMode picks the
        /// lock axis, and RealTimeActive narrows the selection cases when unlocked.
        /// </summary>
        private void matrixGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // One try covers the whole handler, so an exception from the key lookup, a record
            // cast, a value conversion or an absent active cell stops it at that step. Z values
            // already copied into MatrixData before the throw stay there, even though
            // WriteDataMatrixToDevice and the chart refresh for that commit never run. Example: in
            // a three-cell range whose second cell holds text that is not a number, the first
            // cell's Z is changed in MatrixData but is not sent.
            try
            {
                // Holds which single modifier is down: 0 none, 1 Alt, 2 Control, 3 Shift. It is
                // matched against the Action of each entry in ApplicationSystemKeys.SystemKeys.
                int actionKey = 0;
                // Stays 0 when no entry matches, and 0 is never a commit code. Unmapped keys can
                // therefore only act through the Enter and arrow paths.
                int code = 0;
                // While Alt is held, WPF reports the key as Key.System and puts the real key in
                // SystemKey. Without this, no Alt combination could match a mapped key.
                Key key = e.Key == Key.System ? e.SystemKey : e.Key;

                // Equals, not a flag test, so exactly one modifier must be down. Ctrl+Shift,
                // Alt+Shift and other combinations leave the code at 0 and are looked up like the
                // plain key.
                if (Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                {
                    // Keyboard.Modifiers gives the modifier state at the moment the key is
                    // released, not when it was pressed. Example: press Alt, press F5, let go of
                    // Alt, then let go of F5. The F5 key-up sees no modifier, actionKey stays 0,
                    // and an entry for Alt with F5 is not matched.
                    actionKey = (int)ActionKeys.ActionKeyAlt;
                }
                else if (Keyboard.Modifiers.Equals(ModifierKeys.Control))
                {
                    // ModifierKeys does not tell left from right, so either Control key gives the
                    // same actionKey, and a mapped entry with this action answers to both.
                    actionKey = (int)ActionKeys.ActionKeyControl;
                }
                else if (Keyboard.Modifiers.Equals(ModifierKeys.Shift))
                {
                    // Shift held together with the Windows key, or with any second modifier, fails
                    // this equality and leaves actionKey at 0. Example: Shift+Windows+F2 is looked
                    // up as plain F2.
                    actionKey = (int)ActionKeys.ActionKeyShift;
                }

                // Keys are compared by name, case-insensitively, together with the modifier code.
                // Example: an entry for F5 with Action 2 is hit by Ctrl+F5, but not by F5 alone.
                // Ctrl+Shift+F5 is looked up as plain F5.
                if (ApplicationSystemKeys.SystemKeys.Exists(k => k.Key.ToString().ToLower().Equals(key.ToString().ToLower()) && k.Action.Equals(actionKey)))
                {
                    // Find returns the first match, so when the same key and modifier are mapped
                    // twice the earliest entry's Code wins.
                    code = ApplicationSystemKeys.SystemKeys.Find(k => k.Key.ToString().ToLower().Equals(key.ToString().ToLower()) && k.Action.Equals(actionKey)).Code;
                }

                // LockIndex above -1 means a field or record is locked; which one depends on
                // MatrixMode, see case 1. Only case 1 reads LockIndex. The other ranges are taken
                // around the active cell or from the selection without regard to the lock.
                if (MatrixDataViewModel.LockIndex > -1)
                {
                    // Only codes 110 and 111 commit here. Any other key goes to the Enter and
                    // arrow handling in the else branch below.
                    if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                    {
                        // Range shapes by TuningMatrixIndex, all including the active cell. 0 is
                        // the active cell. 1 is the locked field or record. 2 and 3 are the active
                        // record before or after the active field. 4 and 5 are the active field
                        // before or after the active record. 6 and 7 are the selection. 8 is
                        // records up to the active one with fields from the active one on. 9 is
                        // records from the active one on with fields up to the active one.
                        switch (MatrixDataViewModel.TuningMatrixIndex)
                        {
                         // Commits just the active cell and refreshes one chart point. Without an
                         // active cell nothing is written, but the key is still marked handled.
                         case 0:
                                {
                                    // The point for the active cell is used without a null test.
                                    // When GetMatrixPoint returns null for this cell, reading
                                    // Index throws, the catch logs it, nothing is written and
                                    // e.Handled stays false. The range cases below skip such cells
                                    // instead.
                                    if (matrixGrid.ActiveCell != null)
                                    {
                                        // The grid position is turned into a MatrixData index
                                        // through the Index of the returned point.
                                        int index = GetMatrixPoint(matrixGrid.ActiveCell.Field.Index, matrixGrid.ActiveCell.Record.Index).Index;
                                        MatrixData[index].Z = Convert.ToDouble(matrixGrid.ActiveCell.Value);
                                        // WriteDataMatrixToDevice takes no arguments and is not
                                        // told which index changed, so the Z value is stored in
                                        // MatrixData first. Swapping these two lines would call it
                                        // before the new Z is in place.
                                        WriteDataMatrixToDevice();
                                        // The chart refresh comes after the device write, so if
                                        // the write throws the chart keeps showing the old value.
                                        UpdateSinglePoint(index, Convert.ToDouble(matrixGrid.ActiveCell.Value));
                                    }
                                    // Set even when there is no active cell, so this key-up routes
                                    // no further.
                                    e.Handled = true;
                                }
                                break;
                            // The lock axis comes from MatrixMode and the line to commit comes
                            // from LockIndex. The active cell plays no part, so this case commits
                            // even when no cell is active.
                            case 1:
                                {
                                    // updatePoints is a field. A new list per commit keeps points
                                    // from an earlier commit from being sent to the chart again.
                                    updatePoints = new List<DataPoint3D>();

                                    // In MatrixMode 0 the lock is on a field, and LockIndex is
                                    // compared with Field.Index. In any other mode it is on a
                                    // record and compared with Record.Index. Example: LockIndex 3
                                    // commits every cell of field 3 in mode 0, and every cell of
                                    // record 3 in mode 1.
                                    if (MatrixDataViewModel.MatrixMode == 0)
                                    {
                                        // The cast assumes the grid holds only data records. Any
                                        // other record type throws, and the commit is dropped
                                        // through the catch.
                                        foreach (var record in matrixGrid.Records)
                                        {
                                            // Every record is walked and every cell is tested
                                            // against LockIndex, so the cost is records times
                                            // fields. Example: a grid of 10 records and 16 fields
                                            // makes 160 field tests to commit the 10 cells of one
                                            // locked field.
                                            foreach (Cell cell in ((DataRecord)record).Cells)
                                            {
                                                // Field.Index is compared with LockIndex as a plain
                                                // number, so LockIndex 0 locks the first field. Only
                                                // values below 0 mean no lock, as the outer test
                                                // shows.
                                                if (cell.Field.Index == MatrixDataViewModel.LockIndex)
                                                {
                                                    // The point is looked up only for cells that pass
                                                    // the lock test. With one cell per field in each
                                                    // record, GetMatrixPoint is called once per record
                                                    // here rather than once per cell.
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    // A null point means the cell has no place in the
                                                    // map. It is skipped and does not count toward the
                                                    // chart update.
                                                    if (cellPoint != null)
                                                    {
                                                        // Z is set on both the returned point and the
                                                        // MatrixData entry. The list passed to
                                                        // UpdateMultiplePoints then carries the new value
                                                        // whether or not GetMatrixPoint returns the stored
                                                        // instance.
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        // Trace: with LockIndex 3, a cell in record 0, field
                                                        // 3 holding 4.2 sets cellPoint.Z to 4.2, the
                                                        // MatrixData entry at cellPoint.Index gets 4.2, and
                                                        // the point joins updatePoints. The value is
                                                        // converted once and the Z just set is reused, so
                                                        // both stores hold the same double.
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        // Points are added record by record, so updatePoints
                                                        // runs down the locked field from the first record
                                                        // to the last.
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Declaring the loop variable as DataRecord casts each
                                        // item explicitly, so a non-data record throws here as
                                        // well.
                                        foreach (DataRecord record in matrixGrid.Records)
                                        {
                                            // Only records whose Index equals LockIndex pass.
                                            // Every other record is still visited and cast to
                                            // DataRecord, so the loop covers the whole Records
                                            // collection to commit a single row.
                                            if (record.Index == MatrixDataViewModel.LockIndex)
                                            {
                                                // No field test is applied here, so every cell of
                                                // the locked record is committed, including field 0
                                                // whenever it has a map point. Example: LockIndex 2
                                                // in a grid of six fields commits up to six cells of
                                                // record 2.
                                                foreach (var cell in record.Cells)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Runs even when nothing was collected, for example a
                                    // LockIndex past the last field or record. The device is then
                                    // written and the chart refreshed with an empty list.
                                    WriteDataMatrixToDevice();
                                    // UpdateMultiplePoints is called once with the whole list, not
                                    // once per cell, so the chart update for the range is a single
                                    // call.
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                            // Example: with the active cell at record 2, field 3, fields 0 to 3 of
                            // record 2 are committed, less any cells without a map point.
                            case 2:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        // ActiveCell is read for every record with no null test.
                                        // With no active cell, the first comparison throws and the
                                        // catch logs it. MatrixData is unchanged because no cell
                                        // has been copied yet.
                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                // This repeats the outer record test for a cell of
                                                // that same record, so it passes for each cell
                                                // reached here. The field test below is what narrows
                                                // the range.
                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                {
                                                    // The bound is inclusive. Example: with the active
                                                    // cell at field 0, only field 0 of the active record
                                                    // is committed. At the last field, the whole record
                                                    // is.
                                                    if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;

                            // Example: with the active cell at record 2, field 3 in a six-field
                            // grid, fields 3 to 5 of record 2 are committed.
                            case 3:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    // Each record is cast to DataRecord as the loop reads it,
                                    // before its Index is compared. A record of another type
                                    // anywhere in Records therefore throws, even when it lies
                                    // outside the range.
                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                {
                                                    // The lower bound includes the active field.
                                                    // Example: with the active cell at the last field of
                                                    // the record, only that one cell is committed.
                                                    if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                            // Every cell of every record is visited and filtered, so the cost
                            // follows the whole grid even for a short column. Example: with the
                            // active cell at record 4, field 2, records 0 to 4 of field 2 are
                            // committed.
                            case 4:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    // Unlike cases 2 and 3, the record bound is tested per cell,
                                    // not per record. Records after the active one are still
                                    // walked cell by cell before their cells are rejected.
                                    foreach (var record in matrixGrid.Records)
                                    {
                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                        {
                                            // Inclusive bound. Example: with the active cell at
                                            // record 0, only the cell of record 0 in the active
                                            // field is committed.
                                            if (cell.Record.Index <= matrixGrid.ActiveCell.Record.Index)
                                            {
                                                // The field must equal the active field exactly, so
                                                // the range is one column wide however many fields
                                                // the grid has.
                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        // Trace: with the active cell at record 2, field 1,
                                                        // the cells of records 0, 1 and 2 in field 1 pass
                                                        // both tests. Every other cell fails one of them and
                                                        // is never looked up.
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;

                            // Example: with eight records and the active cell at record 5, field
                            // 2, records 5 to 7 of field 2 are committed.
                            case 5:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (var record in matrixGrid.Records)
                                    {
                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                        {
                                            // Inclusive from the active record to the end.
                                            // Example: with the active cell on the last record,
                                            // the range is that single cell. On record 0 it is the
                                            // whole column.
                                            if (cell.Record.Index >= matrixGrid.ActiveCell.Record.Index)
                                            {
                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                            // Cases 6 and 7 both commit the selected cells. With the lock active
                            // they ignore RealTimeActive, unlike the unlocked branch. With nothing
                            // selected the map is still written and the chart refreshed with an
                            // empty list.
                            case 6:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    // Only the Cells collection of SelectedItems is read. Cells
                                    // are visited in the order that collection holds them, and
                                    // updatePoints keeps that order.
                                    foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                    {
                                        // Each selected cell is looked up on its own, so a
                                        // selection may span any records and fields. Example: four
                                        // selected cells, one of which has no map point, give
                                        // three points and three Z changes.
                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                        if (cellPoint != null)
                                        {
                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                            updatePoints.Add(cellPoint);
                                        }
                                    }
                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                            // This body matches case 6 line for line. A change to one copy leaves
                            // the other as it was.
                            case 7:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                    {
                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                        if (cellPoint != null)
                                        {
                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                            updatePoints.Add(cellPoint);
                                        }
                                    }
                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                            // Example: in a 6 by 6 grid with the active cell at record 2, field 3,
                            // records 0 to 2 and fields 3 to 5 are committed, nine cells.
                            case 8:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    // The record bound is tested once per record here, so records
                                    // after the active one are skipped without visiting their
                                    // cells.
                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        // Trace for an active cell at record 0, field 0: only
                                        // record 0 passes and every field passes the test below,
                                        // so the whole first record is committed.
                                        if (record.Index <= matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                // The field bound is inclusive and runs to the last
                                                // field. The active cell is always inside the range,
                                                // so it is committed whenever it has a map point.
                                                if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                            // Example: in a 6 by 6 grid with the active cell at record 2, field 3,
                            // records 2 to 5 and fields 0 to 3 are committed, sixteen cells.
                            case 9:
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        // Records from the active one to the end pass. As in case
                                        // 8, the record bound is tested once per record.
                                        if (record.Index >= matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                // Trace for an active cell on the last record at
                                                // field 0: one record passes and only field 0 within
                                                // it, so a single cell is committed.
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Without a commit code, only Enter under case 7 and arrow keys along the
                        // lock axis commit. These tests look at the key alone, so they also fire
                        // with modifiers held, such as Shift+Left. Every other key leaves
                        // e.Handled false.
                        switch (key)
                        {
                            // Reached only when Enter is not mapped to 110 or 111 for the held
                            // modifier. Enter commits only under TuningMatrixIndex 7, and then it
                            // takes the whole map, not the selection that the commit codes take
                            // for case 7.
                            case Key.Enter:
                                {
                                    switch (MatrixDataViewModel.TuningMatrixIndex)
                                    {
                                        // Under a lock, this Enter commit tests neither LockIndex
                                        // nor MatrixMode. The locked field or record is committed
                                        // along with every other cell.
                                        case 7:
                                            {
                                                updatePoints = new List<DataPoint3D>();

                                                // Every cell with a map point is copied, edited or
                                                // not, so the device write and chart refresh cover
                                                // the full table.
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    // Cells are copied record by record in grid order.
                                                    // For a full commit, updatePoints ends up holding
                                                    // one point for every cell that has a map point.
                                                    foreach (Cell cell in ((DataRecord)record).Cells)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                }

                                                WriteDataMatrixToDevice();
                                                UpdateMultiplePoints(updatePoints);
                                                e.Handled = true;
                                            }
                                            break;
                                    }
                                }
                                break;
                            // Left and Right commit only in MatrixMode 0, where the lock is on a
                            // field. In any other mode these keys leave e.Handled false.
                            case Key.Left:
                            // Left and Right share one block. Which of the two was released makes
                            // no difference to the range; only the active cell at release does.
                            case Key.Right:
                                {
                                    if (MatrixDataViewModel.MatrixMode == 0)
                                    {
                                        // Each range below is coded again rather than shared with
                                        // the commit-code branch or the Up and Down branch. A
                                        // change to one range in one place leaves the other copies
                                        // as they were.
                                        switch (MatrixDataViewModel.TuningMatrixIndex)
                                        {
                                            // Same single-cell commit as commit-code case 0, using
                                            // whichever cell is active when the key is released.
                                            case 0:
                                                {
                                                    // Example: edit field 2 of record 1, then press
                                                    // Right. If field 3 is active when the key is
                                                    // released, field 3's value is committed, and the
                                                    // edit in field 2 is not copied by this key-up.
                                                    if (matrixGrid.ActiveCell != null)
                                                    {
                                                        int index = GetMatrixPoint(matrixGrid.ActiveCell.Field.Index, matrixGrid.ActiveCell.Record.Index).Index;
                                                        MatrixData[index].Z = Convert.ToDouble(matrixGrid.ActiveCell.Value);
                                                        WriteDataMatrixToDevice();
                                                        UpdateSinglePoint(index, Convert.ToDouble(matrixGrid.ActiveCell.Value));
                                                    }
                                                    e.Handled = true;
                                                }
                                                break;
                                            // Only mode 0 reaches this block, so the lock here is
                                            // always on a field and no MatrixMode test is needed,
                                            // unlike the commit-code case 1.
                                            case 1:
                                                {
                                                    updatePoints = new List<DataPoint3D>();

                                                    foreach (var record in matrixGrid.Records)
                                                    {
                                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                                        {
                                                            // In mode 0 the lock is on a field, so Field.Index
                                                            // is compared with LockIndex. Every other cell
                                                            // yields null and is dropped by the check below.
                                                            DataPoint3D cellPoint = cell.Field.Index == MatrixDataViewModel.LockIndex ? GetMatrixPoint(cell.Field.Index, cell.Record.Index) : null;
                                                            if (cellPoint != null)
                                                            {
                                                                cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                updatePoints.Add(cellPoint);
                                                            }
                                                        }
                                                    }

                                                    // Nothing in this block reads ActiveCell, so the
                                                    // locked field is committed whichever cell the arrow
                                                    // key left active.
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            // Cases 2 to 9 here take the same ranges as the
                                            // commit-code cases above, measured from the cell that
                                            // is active when the key is released.
                                            case 2:
                                                {
                                                    // Example: in mode 0 with record 1 active, if Right
                                                    // leaves field 3 active at release, fields 0 to 3 of
                                                    // record 1 are committed.
                                                    updatePoints = new List<DataPoint3D>();

                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                                {
                                                                    if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                                    {
                                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                        if (cellPoint != null)
                                                                        {
                                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                            updatePoints.Add(cellPoint);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 3:
                                                {
                                                    // Example: with field 4 active at release in a
                                                    // six-field grid, fields 4 and 5 of the active
                                                    // record are committed.
                                                    updatePoints = new List<DataPoint3D>();

                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                                {
                                                                    if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                                    {
                                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                        if (cellPoint != null)
                                                                        {
                                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                            updatePoints.Add(cellPoint);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 4:
                                                {
                                                    // Even in mode 0, where the lock is on a field, this
                                                    // range follows the active field and not LockIndex.
                                                    // The two can differ, and then the locked field is
                                                    // not part of the commit.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (var record in matrixGrid.Records)
                                                    {
                                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                                        {
                                                            if (cell.Record.Index <= matrixGrid.ActiveCell.Record.Index)
                                                            {
                                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;

                                            case 5:
                                                {
                                                    // Example: with eight records and record 6, field 1
                                                    // active at release, records 6 and 7 of field 1 are
                                                    // committed.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (var record in matrixGrid.Records)
                                                    {
                                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                                        {
                                                            if (cell.Record.Index >= matrixGrid.ActiveCell.Record.Index)
                                                            {
                                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 6:
                                                {
                                                    // The selection is read at key-up, so it is whatever
                                                    // the grid holds as selected once the key-down has
                                                    // been processed.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            // On an arrow key, case 7 takes the selection, while
                                            // Enter under case 7 takes the whole map.
                                            case 7:
                                                {
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 8:
                                                {
                                                    // Example: with record 3, field 1 active at release
                                                    // in a 5 by 5 grid, records 0 to 3 and fields 1 to 4
                                                    // are committed, sixteen cells.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index <= matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 9:
                                                {
                                                    // Example: with record 3, field 1 active at release
                                                    // in a 5 by 5 grid, records 3 and 4 and fields 0 and
                                                    // 1 are committed, four cells.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index >= matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                            // Up and Down commit only in MatrixMode 1, where the lock is on a
                            // record. In any other mode these keys leave e.Handled false.
                            case Key.Up:
                            case Key.Down:
                                {
                                    // The test is for mode 1 exactly, so mode 0 and any mode above
                                    // 1 do nothing here. The commit-code case 1, by contrast,
                                    // treats every mode other than 0 as a record lock.
                                    if (MatrixDataViewModel.MatrixMode == 1)
                                    {
                                        switch (MatrixDataViewModel.TuningMatrixIndex)
                                        {
                                            case 0:
                                                {
                                                    if (matrixGrid.ActiveCell != null)
                                                    {
                                                        int index = GetMatrixPoint(matrixGrid.ActiveCell.Field.Index, matrixGrid.ActiveCell.Record.Index).Index;
                                                        MatrixData[index].Z = Convert.ToDouble(matrixGrid.ActiveCell.Value);
                                                        WriteDataMatrixToDevice();
                                                        UpdateSinglePoint(index, Convert.ToDouble(matrixGrid.ActiveCell.Value));
                                                    }
                                                    e.Handled = true;
                                                }
                                                break;
                                            // Every cell of every record is walked and tested
                                            // against LockIndex. This differs from the commit-code
                                            // case 1, which compares once per record and skips the
                                            // other records' cells entirely.
                                            case 1:
                                                {
                                                    updatePoints = new List<DataPoint3D>();

                                                    foreach (var record in matrixGrid.Records)
                                                    {
                                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                                        {
                                                            // In mode 1 the lock is on a record, so Record.Index
                                                            // is compared with LockIndex. This mirrors the
                                                            // Field.Index test used for Left and Right.
                                                            DataPoint3D cellPoint = cell.Record.Index == MatrixDataViewModel.LockIndex ? GetMatrixPoint(cell.Field.Index, cell.Record.Index) : null;
                                                            if (cellPoint != null)
                                                            {
                                                                cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                updatePoints.Add(cellPoint);
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 2:
                                                {
                                                    // Example: if Down leaves record 3, field 2 active
                                                    // at release, fields 0 to 2 of record 3 are
                                                    // committed, and no other record is included.
                                                    updatePoints = new List<DataPoint3D>();

                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                                {
                                                                    if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                                    {
                                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                        if (cellPoint != null)
                                                                        {
                                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                            updatePoints.Add(cellPoint);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 3:
                                                {
                                                    // Example: if Up leaves record 0, field 4 active in
                                                    // a six-field grid, fields 4 and 5 of record 0 are
                                                    // committed.
                                                    updatePoints = new List<DataPoint3D>();

                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                                {
                                                                    if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                                    {
                                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                        if (cellPoint != null)
                                                                        {
                                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                            updatePoints.Add(cellPoint);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 4:
                                                {
                                                    // In mode 1 the lock is on a record, yet this range
                                                    // is a column: the active field from record 0 down
                                                    // to the active record.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (var record in matrixGrid.Records)
                                                    {
                                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                                        {
                                                            if (cell.Record.Index <= matrixGrid.ActiveCell.Record.Index)
                                                            {
                                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;

                                            case 5:
                                                {
                                                    // Example: if Up leaves record 2, field 0 active in
                                                    // a grid of five records, records 2 to 4 of field 0
                                                    // are committed.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (var record in matrixGrid.Records)
                                                    {
                                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                                        {
                                                            if (cell.Record.Index >= matrixGrid.ActiveCell.Record.Index)
                                                            {
                                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 6:
                                                {
                                                    // Like every selection case, this one never reads
                                                    // ActiveCell, so it commits with no cell active as
                                                    // long as cells are selected.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 7:
                                                {
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 8:
                                                {
                                                    // Example: if Down leaves record 1, field 3 active
                                                    // in a 4 by 4 grid, records 0 and 1 of field 3 are
                                                    // committed, two cells.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index <= matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                            case 9:
                                                {
                                                    // Example: if Up leaves record 2, field 2 active in
                                                    // a 4 by 4 grid, records 2 and 3 and fields 0 to 2
                                                    // are committed, six cells.
                                                    updatePoints = new List<DataPoint3D>();
                                                    foreach (DataRecord record in matrixGrid.Records)
                                                    {
                                                        if (record.Index >= matrixGrid.ActiveCell.Record.Index)
                                                        {
                                                            foreach (var cell in record.Cells)
                                                            {
                                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                                {
                                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                                    if (cellPoint != null)
                                                                    {
                                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                                        updatePoints.Add(cellPoint);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    WriteDataMatrixToDevice();
                                                    UpdateMultiplePoints(updatePoints);
                                                    e.Handled = true;
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Without a lock, every range needs code 110 or 111. The only exception is
                    // case 7, which also commits the whole map on Enter.
                    switch (MatrixDataViewModel.TuningMatrixIndex)
                    {
                        // Any LockIndex of -1 or less lands in this branch. A TuningMatrixIndex
                        // below 0 or above 9 matches no case, so the key-up is left unhandled.
                        case 0:
                            {
                                // The code test sits inside each case rather than before the
                                // switch, because case 7 must also react to Enter when no commit
                                // code is found.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    // Field 0 is never committed in this branch, unlike the locked
                                    // case 0. A commit code pressed on field 0 still marks the key
                                    // handled.
                                    if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.Field.Index > 0)
                                    {
                                        // Example: with a commit code released on record 2, field
                                        // 1, that cell's point gets the converted value. The same
                                        // key on record 2, field 0 changes nothing but is still
                                        // marked handled.
                                        int index = GetMatrixPoint(matrixGrid.ActiveCell.Field.Index, matrixGrid.ActiveCell.Record.Index).Index;
                                        MatrixData[index].Z = Convert.ToDouble(matrixGrid.ActiveCell.Value);

                                        WriteDataMatrixToDevice();
                                        UpdateSinglePoint(index, Convert.ToDouble(matrixGrid.ActiveCell.Value));
                                    }
                                    e.Handled = true;
                                }
                            }
                            break;
                        // With no lock to follow, case 1 commits every cell that has a map point,
                        // the same as Enter under case 7.
                        case 1:
                            {
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();

                                    // Every record is cast and every cell with a map point is
                                    // converted. A single unreadable value anywhere in the grid
                                    // therefore stops the whole commit before the device write.
                                    foreach (var record in matrixGrid.Records)
                                    {
                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                        {
                                            DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                            if (cellPoint != null)
                                            {
                                                // Trace: a grid of three records and four fields,
                                                // with a map point for every cell, adds twelve
                                                // points and twelve Z values before the one device
                                                // write.
                                                cellPoint.Z = Convert.ToDouble(cell.Value);
                                                MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                updatePoints.Add(cellPoint);
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            break;
                        // Cases 2 to 5, 8 and 9 commit the same ranges as the locked branch. See
                        // the examples there.
                        case 2:
                            {
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();

                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        // The matching record is found by scanning every record's
                                        // Index, so the cost grows with the record count even
                                        // though only one row is committed.
                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                {
                                                    if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            break;
                        case 3:
                            {
                                // The code must be the commit code found for this key and
                                // modifier. Enter or an arrow key without such a code does nothing
                                // in this case.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();

                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index == matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Record.Index == matrixGrid.ActiveCell.Record.Index)
                                                {
                                                    if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                    {
                                                        DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                        if (cellPoint != null)
                                                        {
                                                            cellPoint.Z = Convert.ToDouble(cell.Value);
                                                            MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                            updatePoints.Add(cellPoint);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            break;
                        case 4:
                            {
                                // Example: with the active cell at record 3, field 0 and a commit
                                // code released, records 0 to 3 of field 0 are committed, four
                                // cells at most.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (var record in matrixGrid.Records)
                                    {
                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                        {
                                            if (cell.Record.Index <= matrixGrid.ActiveCell.Record.Index)
                                            {
                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            break;

                        case 5:
                            {
                                // Example: with ten records and record 7, field 2 active, records
                                // 7 to 9 of field 2 are committed.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (var record in matrixGrid.Records)
                                    {
                                        foreach (Cell cell in ((DataRecord)record).Cells)
                                        {
                                            if (cell.Record.Index >= matrixGrid.ActiveCell.Record.Index)
                                            {
                                                if (cell.Field.Index == matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            break;
                        case 6:
                            {
                                // Example: with three cells selected and a commit code released,
                                // RealTimeActive false writes all three. RealTimeActive true
                                // writes only the active cell, which is chosen without regard to
                                // the selection.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    // When RealTimeActive is set, a commit code takes only the
                                    // active cell and the selection is ignored. Otherwise the
                                    // whole selection is committed, and the map is written even
                                    // when nothing is selected.
                                    if (!MatrixDataViewModel.RealTimeActive)
                                    {
                                        updatePoints = new List<DataPoint3D>();
                                        foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                        {
                                            DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                            if (cellPoint != null)
                                            {
                                                // The point's Index, not the cell's grid position,
                                                // picks the MatrixData entry, so the grid and
                                                // MatrixData can be laid out in different orders.
                                                cellPoint.Z = Convert.ToDouble(cell.Value);
                                                MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                updatePoints.Add(cellPoint);
                                            }
                                        }
                                        WriteDataMatrixToDevice();
                                        UpdateMultiplePoints(updatePoints);
                                    }
                                    else
                                    {
                                        // With real-time active and no active cell, nothing is
                                        // written, but the key is still marked handled.
                                        if (matrixGrid.ActiveCell != null)
                                        {
                                            // The real-time path refreshes the chart through
                                            // UpdateSinglePoint with the active cell's value, as
                                            // case 0 does. It leaves updatePoints holding the list
                                            // from the last multi-cell commit.
                                            int index = GetMatrixPoint(matrixGrid.ActiveCell.Field.Index, matrixGrid.ActiveCell.Record.Index).Index;
                                            MatrixData[index].Z = Convert.ToDouble(matrixGrid.ActiveCell.Value);
                                            WriteDataMatrixToDevice();
                                            UpdateSinglePoint(index, Convert.ToDouble(matrixGrid.ActiveCell.Value));
                                        }
                                    }
                                    e.Handled = true;
                                }
                            }
                            break;
                        // Same commit-code handling as case 6, plus the Enter path below.
                        case 7:
                            {
                                // This body repeats case 6 for the commit code. The else below
                                // adds Enter as a second trigger, for this index only.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    if (!MatrixDataViewModel.RealTimeActive)
                                    {
                                        updatePoints = new List<DataPoint3D>();
                                        foreach (Cell cell in matrixGrid.SelectedItems.Cells)
                                        {
                                            DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                            if (cellPoint != null)
                                            {
                                                cellPoint.Z = Convert.ToDouble(cell.Value);
                                                MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                updatePoints.Add(cellPoint);
                                            }
                                        }
                                        WriteDataMatrixToDevice();
                                        UpdateMultiplePoints(updatePoints);
                                    }
                                    else
                                    {
                                        if (matrixGrid.ActiveCell != null)
                                        {
                                            int index = GetMatrixPoint(matrixGrid.ActiveCell.Field.Index, matrixGrid.ActiveCell.Record.Index).Index;
                                            MatrixData[index].Z = Convert.ToDouble(matrixGrid.ActiveCell.Value);
                                            WriteDataMatrixToDevice();
                                            UpdateSinglePoint(index, Convert.ToDouble(matrixGrid.ActiveCell.Value));
                                        }
                                    }
                                    e.Handled = true;
                                }
                                else if (key == Key.Enter)
                                {
                                    {
                                        // Reached only when Enter is not mapped to 110 or 111 for
                                        // the held modifier. If it is mapped, the branch above
                                        // runs instead and commits the selection or the active
                                        // cell rather than the whole map.
                                        updatePoints = new List<DataPoint3D>();

                                        // This whole-map commit matches the locked Enter path:
                                        // both copy every cell with a map point, whatever is
                                        // selected and whichever cell is active.
                                        foreach (var record in matrixGrid.Records)
                                        {
                                            foreach (Cell cell in ((DataRecord)record).Cells)
                                            {
                                                DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                if (cellPoint != null)
                                                {
                                                    cellPoint.Z = Convert.ToDouble(cell.Value);
                                                    MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                    updatePoints.Add(cellPoint);
                                                }
                                            }
                                        }

                                        // Example: in a 4 by 4 grid where every cell has a map
                                        // point, Enter commits sixteen points and hands all
                                        // sixteen to UpdateMultiplePoints in one call.
                                        WriteDataMatrixToDevice();
                                        UpdateMultiplePoints(updatePoints);
                                        e.Handled = true;
                                    }
                                }
                            }
                            break;
                        case 8:
                            {
                                // Example: with record 1, field 2 active in a grid of three
                                // records and five fields, records 0 and 1 and fields 2 to 4 are
                                // committed, six cells.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index <= matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            break;
                        case 9:
                            {
                                // Example: with record 1, field 2 active in a grid of three
                                // records and five fields, records 1 and 2 and fields 0 to 2 are
                                // committed, six cells.
                                if (code == (int)SystemKeys.PageUp || code == (int)SystemKeys.PageDown)
                                {
                                    updatePoints = new List<DataPoint3D>();
                                    foreach (DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index >= matrixGrid.ActiveCell.Record.Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index)
                                                {
                                                    DataPoint3D cellPoint = GetMatrixPoint(cell.Field.Index, cell.Record.Index);
                                                    if (cellPoint != null)
                                                    {
                                                        cellPoint.Z = Convert.ToDouble(cell.Value);
                                                        MatrixData[cellPoint.Index].Z = cellPoint.Z;
                                                        updatePoints.Add(cellPoint);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    WriteDataMatrixToDevice();
                                    UpdateMultiplePoints(updatePoints);
                                    e.Handled = true;
                                }
                            }
                            // A key-up with no commit code under this index ends here with
                            // e.Handled false, so it continues routing.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. Every commit path sets e.Handled only after the
                // device write and chart refresh, so a throw leaves it false and the key-up keeps
                // routing.
                TuningFactory.LogError(ex.ToString());
            }
        }
    }
}
