/*
 * Maps each key pressed in the Matrix grid to a hotkey code and applies it before the grid's own
 * keyboard handling runs. The code comes from ApplicationSystemKeys.SystemKeys, matched on key
 * name and one exact modifier, and the raw key is kept beside it so later stages can test either
 * one. Zoom acts on matrixDataSurfaceChart, while the lock and every cell step read and write
 * shared state in MatrixDataViewModel: LockIndex, MatrixMode, RealTimeActive, MatrixSize,
 * CellIncrementValue and the Min and Max cell limits. Cell steps go through IsNewCellValueValid,
 * and whether e.Handled ends up set decides whether the grid also acts on the same press.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TuningLibrary.BL.Entities.Hotkey;
using TuningLibrary.BL.Factories.Tuning;

#endregion

namespace TuningLibrary.BL.SharedControls.Matrix
{
    public partial class Matrix : UserControl
    {
        #region Event Handlers

        /// <summary>
        /// Runs on the tunnelling PreviewKeyDown, before the grid's own key processing, so setting
        /// e.Handled keeps a key from moving the active cell or reaching the cell editor. Zoom is
        /// handled first, then the lock toggle, then lock movement, and last the per-table editing.
        /// Each stage returns before the next when it acts.
        /// </summary>
        private void matrixGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Everything runs inside one try block. Any exception from a conversion, a grid
            // command or the callback is passed to TuningFactory.LogError and not rethrown, so the
            // key event ends with whatever Handled value had been set before the failure.
            try
            {
                // actionKey stays 0 both with no modifier and with any combination of modifiers,
                // because each test below requires Keyboard.Modifiers to equal a single modifier
                // exactly. Ctrl+Shift+key therefore matches the same hotkeys as the plain key.
                int actionKey = 0;
                // Receives the Code of the matching hotkey entry. Later branches compare code
                // against SystemKeys members, while the raw-key switches compare actualKey, so one
                // press can be acted on through either route.
                int code = 0;
                // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
                // Without this substitution, no Alt hotkey could ever match.
                Key actualKey = e.Key == Key.System ? e.SystemKey : e.Key;
                // The modifier comes from the keyboard's current state through Keyboard.Modifiers,
                // not from the event arguments, and is compared with == against whole ModifierKeys
                // values.
                if (Keyboard.Modifiers == ModifierKeys.Alt)
                {
                    actionKey = (int)ActionKeys.ActionKeyAlt;
                }
                else if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    actionKey = (int)ActionKeys.ActionKeyControl;
                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    actionKey = (int)ActionKeys.ActionKeyShift;
                }
                // Key names are compared as strings, ignoring case, together with the exact
                // modifier code. Find returns the first match, so when two entries share the same
                // key and modifier, the earlier one wins. With no match, code stays 0.
                if (ApplicationSystemKeys.SystemKeys.Exists(delegate (Hotkey k) { return k.Key.ToString().ToLower() == actualKey.ToString().ToLower() && k.Action == actionKey; }))
                {
                    // Exists is tested first so that .Code is read only from an entry that Find
                    // has actually located. The list is scanned twice with the same predicate.
                    code = ApplicationSystemKeys.SystemKeys.Find(delegate (Hotkey k) { return k.Key.ToString().ToLower() == actualKey.ToString().ToLower() && k.Action == actionKey; }).Code;
                }
                if (code == (int)SystemKeys.ZoomIn)
                {
                    // Zoom changes by 0.01 per press, between 0.40 and about 1.00. The bound is
                    // tested before the step, so the last step can end slightly past it, for
                    // example 0.995 to 1.005. Repeated additions of 0.01 as a double also drift,
                    // so the top value is not exactly 1.00.
                    if (matrixDataSurfaceChart.Scale < 1.00)
                    {
                        // Scale is read and written on matrixDataSurfaceChart itself, so the zoom
                        // level lives on the chart between presses and this handler keeps no copy
                        // of it.
                        matrixDataSurfaceChart.Scale += 0.01;
                    }
                    // Handled even at the limit, so the zoom key never reaches the grid. Zoom
                    // works in every table type and in real-time mode, since it is tested first.
                    e.Handled = true;
                    return;
                }
                if (code == (int)SystemKeys.ZoomOut)
                {
                    // No further step is taken once Scale is 0.40 or less. Starting from 1.00, it
                    // takes about 60 presses to reach the lower bound.
                    if (matrixDataSurfaceChart.Scale > 0.40)
                    {
                        // The lower bound is tested before subtracting, so from 0.405 one press
                        // gives 0.395, just under 0.40, and the next press changes nothing.
                        matrixDataSurfaceChart.Scale -= 0.01;
                    }
                    e.Handled = true;
                    return;
                }
                // Toggles the row or column lock. While real-time data is active, the key is
                // swallowed and the lock is left as it is.
                if (code == (int)SystemKeys.Lockcells)
                {
                    if (!MatrixDataViewModel.RealTimeActive)
                    {
                        // A LockIndex of -1 means no lock. Any other value is the locked field
                        // index in MatrixMode 0 or the locked record index in MatrixMode 1, and
                        // every LockIndex test below follows that split.
                        if (MatrixDataViewModel.LockIndex > -1)
                        {
                            // Unlocking depends on LockIndex alone, so it works with no active
                            // cell and no selection at all.
                            MatrixDataViewModel.LockIndex = -1;
                        }
                        else
                        {
                            // Whenever there is an active cell the lock is taken from it, not from
                            // an earlier multi-cell selection; the selection is cleared once the
                            // lock is set.
                            if (matrixGrid.ActiveCell == null)
                            {
                                // With no active cell, the lock is taken from the first entry of
                                // the selection, and only when at least one field is selected. If
                                // none is selected, LockIndex stays -1.
                                if (matrixGrid.SelectedItems.Fields.Count > 0)
                                {
                                    if (MatrixDataViewModel.MatrixMode == 0)
                                    {
                                        // In MatrixMode 0 a column is locked, so the index of the
                                        // first selected field is used.
                                        MatrixDataViewModel.LockIndex = matrixGrid.SelectedItems.Fields[0].Index;
                                    }
                                    else
                                    {
                                        // In MatrixMode 1 a row is locked, so the index of the
                                        // first selected record is used.
                                        MatrixDataViewModel.LockIndex = matrixGrid.SelectedItems.Records[0].Index;
                                    }
                                }
                            }
                            else if (MatrixDataViewModel.MatrixMode == 0)
                            {
                                // Field 0 cannot be locked. The key is swallowed and returns
                                // before focus is restored, so neither the lock nor the callback
                                // below runs.
                                if (matrixGrid.ActiveCell.Field.Index > 0)
                                {
                                    MatrixDataViewModel.LockIndex = matrixGrid.ActiveCell.Field.Index;
                                }
                                else
                                {
                                    e.Handled = true;
                                    return;
                                }
                            }
                            else
                            {
                                // Record 0 is refused in the same way when the lock is taken from
                                // the active cell.
                                if (matrixGrid.ActiveCell.Record.Index > 0)
                                {
                                    MatrixDataViewModel.LockIndex = matrixGrid.ActiveCell.Record.Index;
                                }
                                else
                                {
                                    e.Handled = true;
                                    return;
                                }
                            }
                            // Runs only on the set-lock path. The unlock branch skips it, as do
                            // the early returns for index 0.
                            matrixGrid.ExecuteCommand(Infragistics.Windows.DataPresenter.DataPresenterCommands.ClearAllSelected);
                            // ForceEasyTuneModeMatrixCallback is invoked after the new LockIndex
                            // and the cleared selection are in place, so by the time it runs the
                            // lock is already set.
                            ForceEasyTuneModeMatrixCallback.Invoke();
                        }
                        // Focus returns to the grid after both the lock and the unlock path, so
                        // keys pressed afterwards go to the grid again.
                        matrixGrid.Focus();
                    }
                    // Handled is set on every Lockcells press, whether the lock was set, cleared
                    // or blocked by real-time mode, so the bound key never reaches the grid.
                    e.Handled = true;
                }
                else
                {
                    // While a row or column is locked, the Up and Down hotkey codes move the lock
                    // instead of editing. They return without setting Handled, whether or not the
                    // lock moved, so the grid also processes the same key press with its own
                    // navigation. These are hotkey codes, not the raw arrow keys tested further
                    // down.
                    if (MatrixDataViewModel.LockIndex > -1)
                    {
                        // Because of the returns in this block, a press mapped to the Up or Down
                        // code does no editing while a lock is held, whatever the table type.
                        if (code == (int)SystemKeys.Up)
                        {
                            // In MatrixMode 0 the lock moves over fields 1 to MatrixSize. Up
                            // lowers it but never below 1, and Down raises it to at most
                            // MatrixSize. With MatrixSize 16 the locked column stays within fields
                            // 1 to 16, never field 0.
                            if (MatrixDataViewModel.LockIndex > 1 && MatrixDataViewModel.MatrixMode == 0)
                            {
                                MatrixDataViewModel.LockIndex--;
                            }
                            else if (MatrixDataViewModel.LockIndex < MatrixDataViewModel.MatrixSize - 1 && MatrixDataViewModel.MatrixMode == 1)
                            {
                                MatrixDataViewModel.LockIndex++;
                            }
                            return;
                        }
                        if (code == (int)SystemKeys.Down)
                        {
                            // In MatrixMode 0, Down stops at MatrixSize itself. With LockIndex 16
                            // and MatrixSize 16, the Down code leaves the lock at 16.
                            if (MatrixDataViewModel.LockIndex < MatrixDataViewModel.MatrixSize && MatrixDataViewModel.MatrixMode == 0)
                            {
                                MatrixDataViewModel.LockIndex++;
                            }
                            else if (MatrixDataViewModel.LockIndex > 0 && MatrixDataViewModel.MatrixMode == 1)
                            {
                                // Down in MatrixMode 1 lowers the record lock by one. Once it is
                                // at 0, a press changes nothing.
                                MatrixDataViewModel.LockIndex--;
                            }
                            return;
                        }
                    }
                    // This per-axis switch only blocks or steps keys. When a case breaks instead
                    // of returning, the press still goes on to the table-type switch below, even
                    // if Handled was already set.
                    if (MatrixDataViewModel.MatrixMode == 0)
                    {
                        // In MatrixMode 0 columns are the locked unit. Up and Down are the keys
                        // that may navigate along the lock or step an open editor, while Left and
                        // Right are only blocked in real-time mode.
                        switch (actualKey)
                        {
                            case Key.Left:
                            case Key.Right:
                                // In real-time mode, Left and Right are swallowed so the active
                                // cell does not move. Otherwise they fall through to the
                                // table-type switch.
                                if (MatrixDataViewModel.RealTimeActive)
                                {
                                    e.Handled = true;
                                    return;
                                }
                                break;
                            case Key.Up:
                                // In real-time mode all four arrows are swallowed in MatrixMode 0:
                                // Left and Right above, Up here and Down below. The active cell
                                // therefore cannot be moved by arrows while live data runs.
                                if (MatrixDataViewModel.RealTimeActive)
                                {
                                    e.Handled = true;
                                    return;
                                }
                                // With a column locked, Up and Down only navigate. Focus goes back
                                // to the grid and the key is passed on unhandled, so the grid
                                // moves the active cell along the locked column. The table-type
                                // switch below is skipped, so no value changes.
                                if (MatrixDataViewModel.LockIndex > -1)
                                {
                                    matrixGrid.Focus();
                                    return;
                                }
                                else if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.IsActive && matrixGrid.ActiveCell.IsInEditMode)
                                {
                                    // In an open editor on the value table, Up adds one increment.
                                    // If IsNewCellValueValid refuses the step, the value stays as
                                    // it is, unlike PageUp, which pins it to the limit. The key is
                                    // handled either way, so the grid does not leave the cell. For
                                    // other table types it is not handled here and goes on to the
                                    // table-type switch.
                                    if (MatrixDataViewModel.TuningMatrixIndex == (int)TableValueType.MatrixValues)
                                    {
                                        // The converted value is passed to IsNewCellValueValid
                                        // with the signed increment, here +CellIncrementValue, and
                                        // written back only if the step is accepted. With a value
                                        // of 12.5 and an increment of 0.5, an accepted Up writes
                                        // 13.0.
                                        if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                        {
                                            matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                        }
                                        e.Handled = true;
                                    }
                                }
                                // Control continues to the table-type switch. In the MatrixValues
                                // case the raw Up key acts only in MatrixMode 1, so the editor
                                // step is not applied a second time unless the press also carries
                                // a PageUp or PageDown code.
                                break;
                            case Key.Down:
                                if (MatrixDataViewModel.RealTimeActive)
                                {
                                    e.Handled = true;
                                    return;
                                }
                                if (MatrixDataViewModel.LockIndex > -1)
                                {
                                    matrixGrid.Focus();
                                    return;
                                }
                                else if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.IsActive && matrixGrid.ActiveCell.IsInEditMode)
                                {
                                    // Down mirrors Up with the increment subtracted.
                                    if (MatrixDataViewModel.TuningMatrixIndex == (int)TableValueType.MatrixValues)
                                    {
                                        if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                        {
                                            matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                        }
                                        e.Handled = true;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // MatrixMode 1 mirrors mode 0 with the axes swapped. Up and Down are
                        // blocked in real-time mode, while Right and Left step the value in an
                        // open editor or navigate along a locked row.
                        switch (actualKey)
                        {
                            case Key.Up:
                            case Key.Down:
                                // MatrixMode 1 has no editor step on Up or Down. Outside real-time
                                // mode they break and reach the table-type switch, where
                                // MatrixValues, RpmLabels and IgnitionValues use them to step a
                                // locked row.
                                if (MatrixDataViewModel.RealTimeActive)
                                {
                                    e.Handled = true;
                                    return;
                                }
                                break;
                            case Key.Right:
                                // With a row locked, Right passes through unhandled, so the grid
                                // moves along the locked row and the table-type switch is skipped.
                                if (MatrixDataViewModel.LockIndex > -1)
                                {
                                    // Focus is set on the grid before the key is passed on, the
                                    // same step that the MatrixMode 0 Up and Down branches take
                                    // for a locked column.
                                    matrixGrid.Focus();
                                    return;
                                }
                                else if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.IsActive && matrixGrid.ActiveCell.IsInEditMode && MatrixDataViewModel.TuningMatrixIndex == (int)TableValueType.MatrixValues)
                                {
                                    // Right adds one increment and Left subtracts one. A refused
                                    // step leaves the value unchanged.
                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                    {
                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                    }
                                    // Handled is set only when the editor was open on
                                    // MatrixValues. Otherwise Right breaks to the table-type
                                    // switch with Handled still false.
                                    e.Handled = true;
                                }
                                break;
                            case Key.Left:
                                // Left mirrors Right. A locked row passes it to the grid for
                                // navigation, and an open editor on MatrixValues takes one
                                // increment off the value.
                                if (MatrixDataViewModel.LockIndex > -1)
                                {
                                    matrixGrid.Focus();
                                    return;
                                }
                                else if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.IsActive && matrixGrid.ActiveCell.IsInEditMode && MatrixDataViewModel.TuningMatrixIndex == (int)TableValueType.MatrixValues)
                                {
                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                    {
                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                    }
                                    e.Handled = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // Each table type decides which cells one step touches. Every case ends in
                    // return, so a key that a case does not mark as handled goes on to the grid's
                    // default handling, such as moving the active cell or paging.
                    switch (MatrixDataViewModel.TuningMatrixIndex)
                    {
                        // MatrixValues edits single cells only: PageUp and PageDown step the
                        // active cell, Enter toggles its editor, and the arrows step it only on
                        // the axis that a lock leaves free.
                        case (int)TableValueType.MatrixValues:
                            {
                                // Hotkey codes are tested before the raw key in every table type.
                                // If a hotkey is bound to an arrow or Enter, the hotkey branch
                                // runs and the raw-key branch is never reached.
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            // PageUp and PageDown act on the active cell alone and
                                            // skip field 0. The key is handled even when there is
                                            // no active cell, so the grid never pages in the value
                                            // table.
                                            if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                // The step is checked against the active cell's
                                                // current value. With CellIncrementValue 0.5 and the
                                                // cell at 12.0, an accepted PageUp writes 12.5.
                                                if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                {
                                                    matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                }
                                                else
                                                {
                                                    // A step that IsNewCellValueValid refuses is
                                                    // replaced by the limit itself. With MaxCellValue
                                                    // 100 and a cell at 99.8 that cannot take a full
                                                    // step, the cell becomes 100. The same pattern
                                                    // recurs in every PageUp, PageDown and locked-arrow
                                                    // branch below, with MinCellValue as the floor for
                                                    // downward steps.
                                                    matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            // PageDown follows PageUp with -CellIncrementValue and
                                            // uses MinCellValue as the pinned floor. Field 0 and a
                                            // missing active cell again change nothing.
                                            if (matrixGrid.ActiveCell != null && matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                {
                                                    matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                }
                                                else
                                                {
                                                    matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                // Raw keys are checked only after the hotkey switch has found
                                // neither a PageUp nor a PageDown code.
                                switch (actualKey)
                                {
                                    // Enter toggles the editor: the first press opens it and the
                                    // next one commits the record. It is handled, so the grid does
                                    // not also move to another record.
                                    case Key.Return:
                                        {
                                            matrixGrid.ActiveCell.IsActive = true;
                                            if (matrixGrid.ActiveCell != null && !matrixGrid.ActiveCell.IsInEditMode)
                                            {
                                                matrixGrid.ExecuteCommand(Infragistics.Windows.DataPresenter.DataPresenterCommands.StartEditMode);
                                            }
                                            else
                                            {
                                                matrixGrid.ExecuteCommand(Infragistics.Windows.DataPresenter.DataPresenterCommands.EndEditModeAndCommitRecord);
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    case Key.Right:
                                        {
                                            // In a locked column in MatrixMode 0, Right steps the
                                            // active cell, because Up and Down already navigate
                                            // along that column.
                                            if (MatrixDataViewModel.MatrixMode == 0 && MatrixDataViewModel.LockIndex > -1)
                                            {
                                                // The lock test comes before the null test, so under
                                                // a lock the key is handled and returns even when
                                                // there is no active cell.
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            else
                                            {
                                                // Without a column lock, Right is swallowed on the
                                                // last data field, index MatrixSize, so the active
                                                // cell cannot move past it. Otherwise it passes to
                                                // the grid unhandled.
                                                if (matrixGrid.ActiveCell.Field.Index == MatrixDataViewModel.MatrixSize)
                                                {
                                                    e.Handled = true;
                                                    return;
                                                }
                                            }
                                            // Any other Right press returns unhandled, so the
                                            // grid's own Right handling runs.
                                            return;
                                        }
                                    case Key.Left:
                                        {
                                            // Left mirrors Right, stepping down and pinning a
                                            // refused step to MinCellValue.
                                            if (MatrixDataViewModel.MatrixMode == 0 && MatrixDataViewModel.LockIndex > -1)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            else
                                            {
                                                // Left is swallowed on field 1, so the active cell
                                                // never moves into field 0.
                                                if (matrixGrid.ActiveCell.Field.Index == 1)
                                                {
                                                    e.Handled = true;
                                                    return;
                                                }
                                            }
                                            return;
                                        }
                                    case Key.Up:
                                        {
                                            // With a row locked in MatrixMode 1, Up steps the
                                            // active cell, because Left and Right navigate along
                                            // that row.
                                            if (MatrixDataViewModel.MatrixMode == 1 && MatrixDataViewModel.LockIndex > -1)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // Up without a row lock, or in MatrixMode 0, breaks to
                                            // the final return and reaches the grid unhandled,
                                            // unless the per-axis switch already set Handled for
                                            // an editor step.
                                            break;
                                        }
                                    case Key.Down:
                                        {
                                            // Down mirrors Up, stepping down and pinning a refused
                                            // step to MinCellValue.
                                            if (MatrixDataViewModel.MatrixMode == 1 && MatrixDataViewModel.LockIndex > -1)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            // Every MatrixValues path that no inner case returned from ends here,
                            // leaving Handled as the earlier stages set it.
                            return;
                        // RpmLabels steps whole lines of the table. PageUp and PageDown walk every
                        // record, and the arrows under a lock step the locked column or the locked
                        // row.
                        case (int)TableValueType.RpmLabels:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            // Every cell of every record is visited, field 0
                                            // included, and the conditions below choose which
                                            // cells change.
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                foreach (var cell in record.Cells)
                                                {
                                                    // Cells already at or above MaxCellValue are skipped
                                                    // entirely. A cell above the limit is left as it is
                                                    // rather than pulled back down.
                                                    if (Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                    {
                                                        // A cell qualifies in one of three ways: no lock is
                                                        // set (every field but 0), it lies in the locked
                                                        // field (MatrixMode 0), or it lies in the locked
                                                        // record (MatrixMode 1). Unlocked, one PageUp
                                                        // therefore raises every value cell of the whole
                                                        // table, not just the active one.
                                                        if ((cell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (MatrixDataViewModel.MatrixMode == 0 && cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && cell.Field.Index == MatrixDataViewModel.LockIndex) || (MatrixDataViewModel.MatrixMode == 1 && cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && record.Index == MatrixDataViewModel.LockIndex))
                                                        {
                                                            // Each cell is tested and written on its own, so one
                                                            // press can give some cells a full step and pin
                                                            // others near the limit. With MaxCellValue 100 and
                                                            // an increment of 1, cells at 50 and 99.5 become 51
                                                            // and 100 when the second step is refused.
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Handled is set even when no cell qualified, for
                                            // example when every cell is already at MaxCellValue.
                                            e.Handled = true;
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                foreach (var cell in record.Cells)
                                                {
                                                    // PageDown mirrors PageUp. Cells already at or below
                                                    // MinCellValue are skipped, and a refused step pins
                                                    // the cell to MinCellValue.
                                                    if (Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                    {
                                                        if ((cell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (MatrixDataViewModel.MatrixMode == 0 && cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && cell.Field.Index == MatrixDataViewModel.LockIndex) || (MatrixDataViewModel.MatrixMode == 1 && cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && record.Index == MatrixDataViewModel.LockIndex))
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                // Here the raw arrows act only under a lock. Without one they
                                // break to the return and reach the grid unhandled.
                                switch (actualKey)
                                {
                                    case Key.Right:
                                        {
                                            // Only the locked column in MatrixMode 0 is stepped
                                            // here. With a lock in MatrixMode 1, Right and Left
                                            // return earlier to navigate along the row, so the
                                            // mode 1 side of this test is not reached.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                // Records are enumerated as the base type and cast
                                                // to DataRecord to reach their Cells.
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        // With LockIndex 3 in MatrixMode 0, field 3 of every
                                                        // record steps by one increment. No value test comes
                                                        // before IsNewCellValueValid here, so a refused step
                                                        // sets the cell to MaxCellValue whatever its current
                                                        // value.
                                                        if (MatrixDataViewModel.MatrixMode == 0 && cell.Field.Index > 0 && cell.Field.Index == MatrixDataViewModel.LockIndex)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Left:
                                        {
                                            // Left mirrors Right on the locked column, using
                                            // -CellIncrementValue and MinCellValue as the pinned
                                            // floor.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        if (MatrixDataViewModel.MatrixMode == 0 && cell.Field.Index > 0 && cell.Field.Index == MatrixDataViewModel.LockIndex)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Up:
                                        {
                                            // Steps every value cell of the locked row in
                                            // MatrixMode 1. With a lock in MatrixMode 0, Up and
                                            // Down returned earlier to navigate, so only the mode
                                            // 1 test matters here.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        // With LockIndex 2 in MatrixMode 1, every field
                                                        // except field 0 in record 2 steps by one increment.
                                                        // As with Right, no value test comes before
                                                        // IsNewCellValueValid.
                                                        if (MatrixDataViewModel.MatrixMode == 1 && cell.Field.Index > 0 && record.Index == MatrixDataViewModel.LockIndex)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Down:
                                        {
                                            // Down mirrors Up on the locked row, using
                                            // -CellIncrementValue and pinning refused steps to
                                            // MinCellValue.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        if (MatrixDataViewModel.MatrixMode == 1 && cell.Field.Index > 0 && record.Index == MatrixDataViewModel.LockIndex)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            // Reached when no RpmLabels case returned, with Handled still as the
                            // per-axis switch left it.
                            return;
                        // YAxisLabels changes only the active cell's record. The record loops
                        // visit all records, but the index test lets just that one through.
                        case (int)TableValueType.YAxisLabels:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                // Only the active cell's record changes, from field
                                                // 1 up to and including the active field. With the
                                                // active cell in field 4, fields 1 to 4 of that row
                                                // step together. On field 0 nothing matches, but the
                                                // key is still handled.
                                                if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        // Besides the record test, a cell must lie in a
                                                        // field from 1 up to the active field and hold a
                                                        // value below MaxCellValue.
                                                        if (Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        // PageDown uses the same range, fields 1 to the
                                                        // active field of the active record, with the floor
                                                        // test and the MinCellValue pin.
                                                        if (Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    case Key.Right:
                                        {
                                            // This branch is reached only in MatrixMode 0, because
                                            // with a lock in MatrixMode 1 Right and Left already
                                            // returned above. The lock only turns the arrows into
                                            // step keys. The cells changed come from the active
                                            // cell, the same as for PageUp and PageDown, not from
                                            // LockIndex.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    // Same cell range as PageUp above, taken from the
                                                    // active cell.
                                                    if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            if (Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MaxCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Left:
                                        {
                                            // Left steps the same active-record range downward.
                                            // The lock only enables the step here.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            if (Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MinCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            return;
                        // ThrottleLabels is the mirror of YAxisLabels. In the active record it
                        // steps from the active field to the last field, on PageUp, PageDown and
                        // the locked Right and Left.
                        case (int)TableValueType.ThrottleLabels:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                // Only the active cell's record changes, from the
                                                // active field to the last field. With the active
                                                // cell in field 4 and MatrixSize 16 in MatrixMode 0,
                                                // fields 4 to 16 step together. Field 0 is always
                                                // left out.
                                                if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        // The >= comparison on field index takes the place
                                                        // of the <= comparison in YAxisLabels, and that
                                                        // comparison is the only difference between the two
                                                        // cases.
                                                        if (Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        if (Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    case Key.Right:
                                        {
                                            // With a lock held, the active cell at field 10 and
                                            // MatrixSize 16, Right steps fields 10 to 16 of the
                                            // active record.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            if (Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MaxCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Left:
                                        // Left steps the same range downward and pins refused
                                        // steps to MinCellValue.
                                        if (MatrixDataViewModel.LockIndex > -1)
                                        {
                                            foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                            {
                                                if (record.Index == ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                {
                                                    foreach (var cell in record.Cells)
                                                    {
                                                        if (Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue && cell.Record.Index == matrixGrid.ActiveCell.Record.Index && cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            return;
                        // IatLabels and CltLabels each step part of the active cell's column and
                        // differ only in which end of the column they take.
                        case (int)TableValueType.IatLabels:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            // On field 0 nothing happens and the key is left
                                            // unhandled, so the grid receives PageUp for its own
                                            // paging.
                                            if (matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.Record record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        // Steps the active cell's column in records 0
                                                        // through the active record. With the active cell in
                                                        // record 5, records 0 to 5 of that column change and
                                                        // the rest stay.
                                                        if (cell.Record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Handled is set only inside the field test, unlike
                                                // the value table, where PageUp is handled even on
                                                // field 0.
                                                e.Handled = true;
                                            }
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            if (matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.Record record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        // The condition needs no field-0 test, because the
                                                        // cell must match the active field, which the guard
                                                        // above already requires to be above 0.
                                                        if (cell.Record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                            }
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    case Key.Right:
                                        {
                                            // With a lock and the active cell at record 4, field
                                            // 2, Right steps field 2 of records 0 to 4.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        if (cell.Record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Left:
                                        // Left steps the same column range downward, with
                                        // MinCellValue as the floor.
                                        if (MatrixDataViewModel.LockIndex > -1)
                                        {
                                            foreach (var record in matrixGrid.Records)
                                            {
                                                foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                {
                                                    if (cell.Record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MinCellValue;
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            return;
                        // Compared with IatLabels, only the record comparison flips from <= to >=,
                        // and the conditions add an explicit field-0 test.
                        case (int)TableValueType.CltLabels:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            // As with the other column tables, field 0 leaves the
                                            // key unhandled for the grid.
                                            if (matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        // Steps the active cell's column from the active
                                                        // record to the last record. With the active cell in
                                                        // record 5, record 5 and every record after it
                                                        // change in that column.
                                                        if (cell.Record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                            }
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            if (matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        if (cell.Record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MinCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                            }
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    case Key.Right:
                                        {
                                            // Under a lock, Right steps the same column range as
                                            // PageUp. With the active cell in record 4 of a grid
                                            // of 10 records, records 4 to 9 of the active field
                                            // change.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (var record in matrixGrid.Records)
                                                {
                                                    foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                    {
                                                        if (cell.Record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                        {
                                                            if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                            {
                                                                cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                            }
                                                            else
                                                            {
                                                                cell.Value = MatrixDataViewModel.MaxCellValue;
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Left:
                                        // Left steps that column range downward and pins refused
                                        // steps to MinCellValue.
                                        if (MatrixDataViewModel.LockIndex > -1)
                                        {
                                            foreach (var record in matrixGrid.Records)
                                            {
                                                foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                {
                                                    if (cell.Record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index && cell.Field.Index == matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MinCellValue;
                                                        }
                                                    }
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            return;
                        // AfrTargetValues works on the selection rather than on a shape around the
                        // active cell. It is the first table type here whose PageUp and PageDown
                        // depend on RealTimeActive.
                        case (int)TableValueType.AfrTargetValues:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            // Outside real-time mode, PageUp steps every selected
                                            // cell except field 0, whatever the lock state. Cells
                                            // already at MaxCellValue are skipped.
                                            if (!MatrixDataViewModel.RealTimeActive)
                                            {
                                                // With an empty selection the loop changes nothing,
                                                // but the key is still handled.
                                                foreach (Infragistics.Windows.DataPresenter.Cell cell in matrixGrid.SelectedItems.Cells)
                                                {
                                                    if (cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MaxCellValue;
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // In real-time mode only the active cell is stepped.
                                            // When unlocked, it must be below MaxCellValue. When
                                            // locked, it must sit in the locked field; this is
                                            // checked by field index in both MatrixModes. The key
                                            // is handled either way.
                                            if ((Convert.ToDouble(matrixGrid.ActiveCell.Value) < MatrixDataViewModel.MaxCellValue && matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && matrixGrid.ActiveCell.Field.Index == MatrixDataViewModel.LockIndex))
                                            {
                                                if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                {
                                                    matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                }
                                                else
                                                {
                                                    matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            // PageDown mirrors PageUp. Outside real-time mode,
                                            // every selected cell outside field 0 that lies above
                                            // MinCellValue steps down; in real-time mode only the
                                            // active cell does, under the same lock rule.
                                            if (!MatrixDataViewModel.RealTimeActive)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.Cell cell in matrixGrid.SelectedItems.Cells)
                                                {
                                                    if (cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MinCellValue;
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            if ((Convert.ToDouble(matrixGrid.ActiveCell.Value) > MatrixDataViewModel.MinCellValue && matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && matrixGrid.ActiveCell.Field.Index == MatrixDataViewModel.LockIndex))
                                            {
                                                if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                {
                                                    matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                }
                                                else
                                                {
                                                    matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    // This lock step is reached only in MatrixMode 0 outside
                                    // real-time mode, because real-time mode returns earlier for
                                    // Left and Right in MatrixMode 0, and a lock in MatrixMode 1
                                    // turns them into navigation.
                                    case Key.Right:
                                        {
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                // With a lock, Right and Left step all selected
                                                // cells, the same set as PageUp and PageDown outside
                                                // real-time mode, not the locked line.
                                                foreach (Infragistics.Windows.DataPresenter.Cell cell in matrixGrid.SelectedItems.Cells)
                                                {
                                                    if (cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MaxCellValue;
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    // Left steps the selected cells down under the same
                                    // conditions, skipping cells at or below MinCellValue.
                                    case Key.Left:
                                        {
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.Cell cell in matrixGrid.SelectedItems.Cells)
                                                {
                                                    if (cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MinCellValue;
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            return;
                        // IgnitionValues combines a selection-based PageUp and PageDown, an Enter
                        // fill and single-cell arrow steps. It is the only table type besides
                        // MatrixValues that acts on Enter.
                        case (int)TableValueType.IgnitionValues:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            if (!MatrixDataViewModel.RealTimeActive)
                                            {
                                                // Outside real-time mode, every selected cell except
                                                // field 0 is stepped when unlocked. When locked,
                                                // only selected cells in the locked field are
                                                // stepped, checked by field index without regard to
                                                // MatrixMode.
                                                foreach (Infragistics.Windows.DataPresenter.Cell cell in matrixGrid.SelectedItems.Cells)
                                                {
                                                    // With LockIndex 5, only selected cells in field 5
                                                    // that lie below MaxCellValue are stepped.
                                                    if ((cell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && cell.Field.Index == MatrixDataViewModel.LockIndex && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue))
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MaxCellValue;
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // In real-time mode only the active cell is
                                            // considered, under the same lock rule as the
                                            // selection loop above.
                                            if ((matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && matrixGrid.ActiveCell.Field.Index == MatrixDataViewModel.LockIndex && Convert.ToDouble(matrixGrid.ActiveCell.Value) < MatrixDataViewModel.MaxCellValue))
                                            {
                                                if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                {
                                                    matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                }
                                                else
                                                {
                                                    matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            // PageDown mirrors PageUp, with MinCellValue as both
                                            // the floor and the pin.
                                            if (!MatrixDataViewModel.RealTimeActive)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.Cell cell in matrixGrid.SelectedItems.Cells)
                                                {
                                                    if ((cell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && cell.Field.Index == MatrixDataViewModel.LockIndex && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue))
                                                    {
                                                        if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                        {
                                                            cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                        }
                                                        else
                                                        {
                                                            cell.Value = MatrixDataViewModel.MinCellValue;
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            if ((matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (matrixGrid.ActiveCell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && matrixGrid.ActiveCell.Field.Index == MatrixDataViewModel.LockIndex && Convert.ToDouble(matrixGrid.ActiveCell.Value) > MatrixDataViewModel.MinCellValue))
                                            {
                                                if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                {
                                                    matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                }
                                                else
                                                {
                                                    matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                }
                                            }
                                            e.Handled = true;
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    case Key.Return:
                                        {
                                            // The active cell's value is read once, before the
                                            // loop, so every written cell receives the same value
                                            // even after the active cell itself has been
                                            // overwritten inside the loop.
                                            double value = Convert.ToDouble(matrixGrid.ActiveCell.Value);
                                            foreach (var record in matrixGrid.Records)
                                            {
                                                foreach (var cell in ((Infragistics.Windows.DataPresenter.DataRecord)record).Cells)
                                                {
                                                    // Without a lock, every cell outside field 0 takes
                                                    // the value. With a lock, only the cells that also
                                                    // pass the value test in each condition take it:
                                                    // those in the locked field in MatrixMode 0, or
                                                    // those in the locked record in MatrixMode 1.
                                                    if (MatrixDataViewModel.MatrixMode == 0)
                                                    {
                                                        if ((cell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && cell.Field.Index == MatrixDataViewModel.LockIndex && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue))
                                                        {
                                                            cell.Value = value;
                                                        }
                                                    }
                                                    else if ((cell.Field.Index > 0 && MatrixDataViewModel.LockIndex == -1) || (cell.Field.Index > 0 && MatrixDataViewModel.LockIndex > -1 && cell.Record.Index == MatrixDataViewModel.LockIndex && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue))
                                                    {
                                                        cell.Value = value;
                                                    }
                                                }
                                            }
                                            // Handled so that the grid's own Enter processing does
                                            // not also run after the fill.
                                            e.Handled = true;
                                            return;
                                        }
                                    case Key.Right:
                                        {
                                            // In a locked column, Right and Left step the active
                                            // cell while Up and Down navigate along the column. Up
                                            // and Down below take the stepping role for a locked
                                            // row in MatrixMode 1.
                                            if (MatrixDataViewModel.MatrixMode == 0 && MatrixDataViewModel.LockIndex > -1 && Convert.ToDouble(matrixGrid.ActiveCell.Value) < MatrixDataViewModel.MaxCellValue)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // A locked-column Right with the active cell at or
                                            // above MaxCellValue breaks here and reaches the grid
                                            // unhandled instead of being swallowed.
                                            break;
                                        }
                                    case Key.Left:
                                        {
                                            if (MatrixDataViewModel.MatrixMode == 0 && MatrixDataViewModel.LockIndex > -1 && Convert.ToDouble(matrixGrid.ActiveCell.Value) > MatrixDataViewModel.MinCellValue)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // Likewise, a locked-column Left with the active cell
                                            // at or below MinCellValue reaches the grid unhandled.
                                            break;
                                        }
                                    case Key.Up:
                                        {
                                            if (MatrixDataViewModel.MatrixMode == 1 && MatrixDataViewModel.LockIndex > -1 && Convert.ToDouble(matrixGrid.ActiveCell.Value) < MatrixDataViewModel.MaxCellValue)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MaxCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // A locked-row Up with the active cell at or above
                                            // MaxCellValue breaks and reaches the grid unhandled.
                                            break;
                                        }
                                    case Key.Down:
                                        {
                                            if (MatrixDataViewModel.MatrixMode == 1 && MatrixDataViewModel.LockIndex > -1 && Convert.ToDouble(matrixGrid.ActiveCell.Value) > MatrixDataViewModel.MinCellValue)
                                            {
                                                if (matrixGrid.ActiveCell != null)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(matrixGrid.ActiveCell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        matrixGrid.ActiveCell.Value = Convert.ToDouble(matrixGrid.ActiveCell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        matrixGrid.ActiveCell.Value = MatrixDataViewModel.MinCellValue;
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            // A locked-row Down with the active cell at or below
                                            // MinCellValue breaks and reaches the grid unhandled.
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            return;
                        // BaroLabels steps a block anchored at the active cell, made of records 0
                        // through the active record and fields from the active field to the last.
                        case (int)TableValueType.BaroLabels:
                            {
                                switch (code)
                                {
                                    case (int)SystemKeys.PageUp:
                                        {
                                            // On field 0 nothing happens and the key is passed to
                                            // the grid unhandled.
                                            if (matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    // Steps a block made of records 0 through the active
                                                    // record and fields from the active field to the
                                                    // last. With the active cell at record 3, field 5,
                                                    // records 0 to 3 change in field 5 and every field
                                                    // after it.
                                                    if (record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MaxCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                            }
                                            return;
                                        }
                                    case (int)SystemKeys.PageDown:
                                        {
                                            if (matrixGrid.ActiveCell.Field.Index > 0)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    if (record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            // PageDown steps the same block downward, skipping
                                                            // cells at or below MinCellValue and pinning refused
                                                            // steps to it.
                                                            if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MinCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                            }
                                            return;
                                        }
                                    default:
                                        break;
                                }
                                switch (actualKey)
                                {
                                    case Key.Right:
                                        {
                                            // Under a lock, Right steps the same block as PageUp,
                                            // taken from the active cell and not from LockIndex.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    if (record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MaxCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    case Key.Left:
                                        {
                                            // Left steps that block downward and pins refused
                                            // steps to MinCellValue.
                                            if (MatrixDataViewModel.LockIndex > -1)
                                            {
                                                foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                                {
                                                    if (record.Index <= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                                    {
                                                        foreach (var cell in record.Cells)
                                                        {
                                                            if (cell.Field.Index >= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                            {
                                                                if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                                {
                                                                    cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                                }
                                                                else
                                                                {
                                                                    cell.Value = MatrixDataViewModel.MinCellValue;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                e.Handled = true;
                                                return;
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            return;
                        // Only this table type leaves the switch with break; every other case
                        // returns, and an unknown TuningMatrixIndex returns at default without
                        // touching the key. So the PageUp, PageDown, Right and Left handling after
                        // the switch applies to ControlVariableLabels alone.
                        case (int)TableValueType.ControlVariableLabels:
                            // Falls through to the shared PageUp, PageDown, Right and Left
                            // handling after this switch.
                            break;
                        default:
                            // Unlisted table types get no key handling at all here.
                            return;
                    }
                    // These hotkey checks run only for ControlVariableLabels. Their block mirrors
                    // BaroLabels on both axes: records from the active record to the last, and
                    // fields 1 through the active field.
                    switch (code)
                    {
                        case (int)SystemKeys.PageUp:
                            {
                                // On field 0 nothing happens and the key is passed to the grid
                                // unhandled.
                                if (matrixGrid.ActiveCell.Field.Index > 0)
                                {
                                    foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                    {
                                        // Steps a block made of records from the active record to
                                        // the last and fields 1 through the active field. With the
                                        // active cell at record 3, field 5, records 3 onward
                                        // change in fields 1 to 5.
                                        if (record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        cell.Value = MatrixDataViewModel.MaxCellValue;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    e.Handled = true;
                                }
                                return;
                            }
                        case (int)SystemKeys.PageDown:
                            {
                                if (matrixGrid.ActiveCell.Field.Index > 0)
                                {
                                    foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                // PageDown steps the same block downward, with the
                                                // floor test and the MinCellValue pin.
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        cell.Value = MatrixDataViewModel.MinCellValue;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    e.Handled = true;
                                }
                                return;
                            }
                        default:
                            break;
                    }
                    // Reached only when the press carried neither a PageUp nor a PageDown code.
                    switch (actualKey)
                    {
                        case Key.Right:
                            {
                                // With a lock, Right and Left step the same block as PageUp and
                                // PageDown. Without a lock they reach the grid unhandled and move
                                // the active cell.
                                if (MatrixDataViewModel.LockIndex > -1)
                                {
                                    foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) < MatrixDataViewModel.MaxCellValue)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(cell.Value), MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        cell.Value = Convert.ToDouble(cell.Value) + MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        cell.Value = MatrixDataViewModel.MaxCellValue;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    e.Handled = true;
                                }
                                // Unlike in the per-table cases, break here leaves the switch and
                                // then the try block, which ends the handler the same way a return
                                // would.
                                break;
                            }
                        case Key.Left:
                            {
                                if (MatrixDataViewModel.LockIndex > -1)
                                {
                                    foreach (Infragistics.Windows.DataPresenter.DataRecord record in matrixGrid.Records)
                                    {
                                        if (record.Index >= ((Infragistics.Windows.DataPresenter.DataRecord)matrixGrid.ActiveCell.Record).Index)
                                        {
                                            foreach (var cell in record.Cells)
                                            {
                                                if (cell.Field.Index <= matrixGrid.ActiveCell.Field.Index && cell.Field.Index > 0 && Convert.ToDouble(cell.Value) > MatrixDataViewModel.MinCellValue)
                                                {
                                                    if (IsNewCellValueValid(Convert.ToDouble(cell.Value), -MatrixDataViewModel.CellIncrementValue))
                                                    {
                                                        cell.Value = Convert.ToDouble(cell.Value) - MatrixDataViewModel.CellIncrementValue;
                                                    }
                                                    else
                                                    {
                                                        cell.Value = MatrixDataViewModel.MinCellValue;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    e.Handled = true;
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // ex.ToString() passes the exception type, message and stack trace to the log.
                TuningFactory.LogError(ex.ToString());
            }
        }

        #endregion
    }
}
