/*
 * Code-behind for a WPF user control that shows a matrix two ways: as an editable data grid and as
 * a 3D surface chart, both driven by a view model. The constructor creates the view model and data
 * container, loads cell styles from the control's resources and subscribes to the view model's
 * PropertyChanged event. After that, one handler reacts to each named property change. It restyles
 * grid columns for the current and locked column, relabels axes when the RPM resolution changes,
 * limits cell selection per tuning matrix index, and queues cube indicator moves at idle priority.
 * The public BindingMatrix flag suppresses most of these reactions while set, and pauseRealTime is
 * raised while a resolution or matrix-index change is being applied.
 */
using Infragistics.Controls.Charts;
using Infragistics.Windows.DataPresenter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using TuningLibrary.BL.Entities.Hotkey;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.ViewModels;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix : UserControl
    {
        #region Variables and Global Includes

        /// <summary>
        /// Builds a new two-colour collection on every read from the view model's cube colours, low
        /// colour first and high colour second. The surface chart receives it in the constructor
        /// and again whenever either colour property changes.
        /// </summary>
        public ColorCollection ColorsCollection
        {
            get
            {
                ColorCollection tmpCollection = new ColorCollection();
                tmpCollection.Add(MatrixDataViewModel.MatrixCubeLowColor.Color);
                tmpCollection.Add(MatrixDataViewModel.MatrixCubeHighColor.Color);

                return tmpCollection;
            }

            // Assigned values are discarded; every read rebuilds the collection from the view
            // model.
            set { }
        }
        /// <summary>
        /// Raises the PropertyChangedEvent
        /// </summary>
        /// <param name="ea"></param>
        private void OnPropertyChanged(PropertyChangedEventArgs ea)
        {
            // The event is raised only when at least one handler is attached; the DataCollection
            // setter calls this with its own property name.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, ea);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing field for DataCollection, assigned once in the constructor.
        /// </summary>
        private MatrixDataContainer _dataCollection;

        /// <summary>
        /// Gets DataCollection
        /// contains all the dataPoints.
        /// </summary>
        public MatrixDataContainer DataCollection
        {
            get
            {
                return _dataCollection;
            }

            private set
            {
                _dataCollection = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DataCollection"));
            }
        }

        List<DataPoint3D> updatePoints = new List<DataPoint3D>();


        /// <summary>
        /// For 3D View
        /// </summary>
        Vector3D AspectSettings;

        Action<byte[]> WriteMatrixCallback;
        Action ForceEasyTuneModeMatrixCallback;
        Action UpdateTuningEnableMouseCallback;
        Action ExportToExcelMatrixCallback;
        Action ImportExcelMatrixCallback;

        /// <summary>
        /// Raised at the start of the MatrixRPMResolution and TuningMatrixIndex cases and lowered
        /// at their end, or by the handler's catch if a step throws.
        /// </summary>
        bool pauseRealTime;

        ApplicationHotKeys ApplicationSystemKeys;

        /// <summary>
        /// Filled from the control's resources in the constructor; the "as" casts leave a field
        /// null if its key is missing or holds something other than a Style.
        /// </summary>
        Style lockStyle;
        Style disabledStyle;
        Style disabledGreenStyle;
        Style greenStyle;
        Style rowHeaderStyle;
        Style numberEditorStyleDecimal;
        Style numberEditorStyleWhole;
        LinearGradientBrush gradientBrush;

        string GridWidthConfigurationPropertyName = "";
        string VisualWidthConfigurationPropertyName = "";
        string CubeHeightConfigurationPropertyName = "";
        string GraphHeightConfigurationPropertyName = "";
        string ShowTimingIntervalsConfigurationPropertyName = "";

        string VisualModeConfigurationPropertyName = "";
        string TuneModeConfigurationPropertyName = "";
        string MatrixScalePropertyName = "";

        #endregion
        public Matrix()
        {
            try
            {
                MatrixDataViewModel = new MatrixViewModel();
                DataCollection = new MatrixDataContainer();

                InitializeComponent();

                MatrixDataViewModel = (MatrixViewModel)this.DataContext;

                lockStyle = this.Resources["CellLockedStyle"] as Style;
                disabledStyle = this.Resources["CellDisabledStyle"] as Style;
                disabledGreenStyle = this.Resources["DisabledCellGreenStyle"] as Style;
                greenStyle = this.Resources["CellGreenStyle"] as Style;
                rowHeaderStyle = this.Resources["rowHeaderStyle"] as Style;

                // Subscribing after the DataContext assignment means the handler watches the same
                // instance the XAML bindings use.
                MatrixDataViewModel.PropertyChanged += MatrixDataViewModel_PropertyChanged;

                SetuptMatrixStyles(true, "");
                // The same 0.8 scale on all three axes is given to the surface chart as its
                // aspect.
                AspectSettings = new Vector3D(.8, .8, .8);

                matrixDataSurfaceChart.Aspect = AspectSettings;

                matrixDataSurfaceChart.SeriesColors = ColorsCollection;
            }
            catch (Exception e)
            {
                // A failure here is only logged, so the control can be left partly initialised,
                // for example without styles or without the property-changed subscription.
                TuningFactory.LogError(e.ToString());
            }
        }


        /// <summary>
        /// This property changed testing if the index value changes.
        /// </summary>
        private void MatrixDataViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any exception thrown inside a case ends the handler, is logged and lets real-time
            // updates run again. The row-header step at the end is then skipped as well.
            try
            {
                // Dispatches on the changed property's name. Names not listed fall through to
                // default and only reach the row-header step after the switch.
                switch (e.PropertyName)
                {
                    case "ColIndex":
                        // Column restyling runs only in grid tune mode and not while BindingMatrix
                        // is set. The tune mode comparison is case-insensitive because of ToLower.
                        if (!BindingMatrix && MatrixDataViewModel.TuneMode.ToLower() == "grid")
                        {
                            // A LockIndex of -1 means no column is locked.
                            if (MatrixDataViewModel.LockIndex != -1)
                            {
                                // In matrix mode 0, every column except column 0 and the locked
                                // one is disabled. The current column then turns disabled-green,
                                // and the locked column gets lockStyle last. Example: LockIndex 3
                                // and ColIndex 5 give disabled columns 1, 2, 4 and onward, column
                                // 5 disabled-green, column 3 locked, and column 0 untouched.
                                if (MatrixDataViewModel.MatrixMode == 0)
                                {

                                    foreach (Field tmpField in matrixGrid.DefaultFieldLayout.Fields)
                                    {

                                        if (tmpField.Index != MatrixDataViewModel.LockIndex && tmpField.Index > 0)
                                        {
                                            tmpField.CellValuePresenterStyle = disabledStyle;
                                        }

                                    }
                                    if (MatrixDataViewModel.ColIndex != MatrixDataViewModel.LockIndex)
                                    {
                                        matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.ColIndex].CellValuePresenterStyle = disabledGreenStyle;
                                    }

                                    matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.LockIndex].CellValuePresenterStyle = lockStyle;
                                }
                                else
                                {
                                    // In other matrix modes no lock style is shown: every column
                                    // but 0 is disabled and only the current column is marked
                                    // disabled-green.
                                    foreach (Field tmpField in matrixGrid.DefaultFieldLayout.Fields)
                                    {

                                        if (tmpField.Index > 0)
                                        {
                                            tmpField.CellValuePresenterStyle = disabledStyle;
                                        }

                                    }
                                    matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.ColIndex].CellValuePresenterStyle = disabledGreenStyle;
                                }
                            }
                            else
                            {
                                // With no lock, every column style is cleared and only the current
                                // column is shown green.
                                foreach (Field tmpField in matrixGrid.DefaultFieldLayout.Fields)
                                {
                                    if (tmpField.CellValuePresenterStyle != null)
                                    {
                                        tmpField.CellValuePresenterStyle = null;
                                    }
                                }

                                matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.ColIndex].CellValuePresenterStyle = greenStyle;

                                if (MatrixDataViewModel.RealTimeActive)
                                {
                                    // After the styles are reset, the real-time cell is activated
                                    // again so it stays in step with the new column.
                                    ActivateRealTimeCell();
                                }
                            }
                        }



                        if (!BindingMatrix && DataCollection != null && MatrixDataViewModel.VisualMode.ToLower() == "cube")
                        {
                            // Queued at ApplicationIdle so it runs after pending input and layout
                            // work. ColIndex is read when the queued action runs, not when it is
                            // queued.
                            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                            {
                                DataCollection.SetXIndicator(MatrixDataViewModel.ColIndex);

                            }));
                        }
                        // Graph line visibility is updated only when the visual is a graph, the
                        // tune mode is grid and the matrix mode is 0.
                        if (!BindingMatrix && MatrixDataViewModel.VisualMode.ToLower() == "graph" && MatrixDataViewModel.TuneMode.ToLower() == "grid" && MatrixDataViewModel.MatrixMode == 0)
                        {
                            SetVisualGraphLineVisibility();
                        }
                        break;
                    case "LockIndex":
                        // Unlike ColIndex, this case runs whatever the tune mode and even while
                        // BindingMatrix is set. Every field except column 0 is disabled first,
                        // skipping fields that already have that style.
                        if (MatrixDataViewModel.LockIndex > -1)
                        {
                            foreach (Field tmpField in matrixGrid.DefaultFieldLayout.Fields)
                            {
                                if (tmpField.CellValuePresenterStyle != disabledStyle && tmpField.Index > 0)
                                {
                                    tmpField.CellValuePresenterStyle = disabledStyle;
                                }
                            }

                            if (MatrixDataViewModel.MatrixMode == 0)
                            {
                                matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.LockIndex].CellValuePresenterStyle = lockStyle;

                                if (MatrixDataViewModel.ColIndex != MatrixDataViewModel.LockIndex)
                                {
                                    matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.ColIndex].CellValuePresenterStyle = disabledGreenStyle;
                                }

                                // The selection moves into the locked column, row by row. Example:
                                // with cells selected in rows 2 and 4 of column 5 and LockIndex 3,
                                // cells (2,3) and (4,3) become selected.
                                if (matrixGrid.ActiveCell != null)
                                {
                                    List<int> selectedRowIndexes = new List<int>();
                                    foreach (Cell selectedCell in matrixGrid.SelectedItems.Cells)
                                    {
                                        selectedRowIndexes.Add(selectedCell.Record.Index);
                                    }

                                    matrixGrid.SelectedItems.Cells.Clear();

                                    foreach (DataRecord lockRecord in matrixGrid.Records)
                                    {
                                        foreach (Cell lockCell in lockRecord.Cells)
                                        {
                                            if (lockCell.Field.Index == MatrixDataViewModel.LockIndex)
                                            {
                                                foreach (int selectedRowIndex in selectedRowIndexes)
                                                {
                                                    if (lockRecord.Index == selectedRowIndex)
                                                    {
                                                        lockCell.IsSelected = true;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The active cell moves to the locked column of the same
                                    // record, so editing carries on there.
                                    matrixGrid.ActiveCell = (matrixGrid.Records[matrixGrid.ActiveCell.Record.Index] as DataRecord).Cells[MatrixDataViewModel.LockIndex];
                                }
                            }
                            else
                            {
                                // In other matrix modes no lock style is applied; only the current
                                // column is marked disabled-green.
                                matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.ColIndex].CellValuePresenterStyle = disabledGreenStyle;
                            }
                        }
                        else
                        {
                            // Unlocking clears every column style, then re-marks the current
                            // column green if ColIndex is not -1. The style is read again from the
                            // same resource key as greenStyle.
                            foreach (Field tmpField in matrixGrid.DefaultFieldLayout.Fields)
                            {
                                if (tmpField.CellValuePresenterStyle != null)
                                {
                                    tmpField.CellValuePresenterStyle = null;
                                }
                            }

                            Style tmpColGreenStyle = this.Resources["CellGreenStyle"] as Style;
                            if (MatrixDataViewModel.ColIndex > -1)
                            {
                                matrixGrid.DefaultFieldLayout.Fields[MatrixDataViewModel.ColIndex].CellValuePresenterStyle = tmpColGreenStyle;
                            }
                        }
                        break;
                    case "MatrixRPMResolution":
                        // Set for as long as the new resolution is being applied. It is cleared
                        // at the end of this case, or by the catch below when a step throws.
                        pauseRealTime = true;
                        // Mode 0 puts RPM on the X axis, and other modes put it on Y. Example:
                        // resolution 500 and size 16 give a maximum of 500 × 15 = 7500 with steps
                        // of 500.
                        if (MatrixDataViewModel.MatrixMode == 0)
                        {
                            MatrixDataViewModel.MaxX = MatrixDataViewModel.MatrixRPMResolution * (MatrixDataViewModel.MatrixSize - 1);
                            MatrixDataViewModel.XAxisInterval = MatrixDataViewModel.MatrixRPMResolution;

                            if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                            {
                                // Changed for Dynamic Matrix Sizing
                                int index = 1;
                                // One field label is rewritten per record, starting at field 1, so
                                // column 0 keeps its label. Example: with resolution 500, fields
                                // 1, 2, 3 are labelled 0, 500, 1000.
                                foreach (DataRecord record in matrixGrid.Records)
                                {
                                    Field field = record.FieldLayout.Fields[index];
                                    field.Label = (Convert.ToInt32((index - 1) * MatrixDataViewModel.MatrixRPMResolution)).ToString();
                                    index++;
                                }
                            }

                            // The visual is rebuilt only when no binding is in progress.
                            if (!BindingMatrix)
                            {
                                SetMatrixVisualMode();
                            }
                        }
                        else
                        {
                            MatrixDataViewModel.MaxY = MatrixDataViewModel.MatrixRPMResolution * (MatrixDataViewModel.MatrixSize - 1);
                            MatrixDataViewModel.YAxisInterval = MatrixDataViewModel.MatrixRPMResolution;

                            // Row headers count down from the top. Example: resolution 500 and
                            // size 16 give a top of 8000, so row 1 gets 7500 and row 16 gets 0.
                            int topRPMValue = MatrixDataViewModel.MatrixRPMResolution * (MatrixDataViewModel.MatrixSize);
                            int counter = 0;
                            foreach (DataRecord record in matrixGrid.Records)
                            {
                                counter++;
                                Cell cell = record.Cells[0];

                                cell.Value = (topRPMValue - (counter * MatrixDataViewModel.MatrixRPMResolution)).ToString();
                            }

                            // The visual matching the current mode is rebuilt; any other visual
                            // mode is left as it is.
                            switch (MatrixDataViewModel.VisualMode.ToLower())
                            {
                                case "graph":
                                    BindVisualGraph();
                                    break;
                                case "cube":
                                    Bind3DCube();
                                    break;
                            }
                        }
                        SetRealTimeValues(0, (MatrixDataViewModel.MatrixSize - 1), 0, 0, true);

                        this.matrixGrid.Focus();
                        pauseRealTime = false;
                        break;
                    case "TuningMatrixIndex":
                        pauseRealTime = true;
                        // The selection is cleared before the limit changes, so no earlier
                        // multi-cell selection is carried over.
                        matrixGrid.ExecuteCommand(DataPresenterCommands.ClearAllSelected);
                        // Indexes 6 and 7 allow up to 16 × 16 = 256 selected cells, and the other
                        // listed indexes allow one. Any unlisted index leaves the previous limit
                        // in place.
                        switch (MatrixDataViewModel.TuningMatrixIndex)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 8:
                            case 9:
                                matrixFieldLayoutSettings.MaxSelectedCells = 1;
                                break;
                            case 6:
                            case 7:
                                matrixFieldLayoutSettings.MaxSelectedCells = 16 * 16;
                                break;
                        }


                        SetSelectedCubeItems(0, 0);

                        if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                        {
                            this.matrixGrid.Focus();
                        }
                        pauseRealTime = false;
                        break;
                    case "RealTimeActive":
                        // Only switching real time on does anything here; switching it off is
                        // ignored.
                        if (MatrixDataViewModel.RealTimeActive)
                        {
                            if (MatrixDataViewModel.LockIndex > -1)
                            {
                                MatrixDataViewModel.LockIndex = -1;
                            }
                            if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                            {
                                matrixGrid.ActiveCell = null;
                                matrixGrid.ExecuteCommand(DataPresenterCommands.ClearAllSelected);
                                this.matrixGrid.Focus();
                            }

                            // RowIndex is always changed to a different value: 0, or 1 when it is
                            // already 0.
                            if (MatrixDataViewModel.RowIndex != 0)
                            {
                                MatrixDataViewModel.RowIndex = 0;
                            }
                            else
                            {
                                MatrixDataViewModel.RowIndex = 1;
                            }
                        }
                        break;
                    case "MatrixCubeLowColor":
                    case "MatrixCubeHighColor":
                        // A freshly built collection is assigned, so the chart picks up the new
                        // low or high colour.
                        matrixDataSurfaceChart.SeriesColors = ColorsCollection;
                        break;
                    case "RowIndex":
                        // The real-time cell follows the row only in grid mode, with no locked
                        // column, while real time is active and no binding is running.
                        if (!BindingMatrix && MatrixDataViewModel.TuneMode.ToLower() == "grid" && MatrixDataViewModel.LockIndex == -1 && MatrixDataViewModel.RealTimeActive)
                        {
                            ActivateRealTimeCell();
                        }
                        if (!BindingMatrix && DataCollection != null && MatrixDataViewModel.VisualMode.ToLower() == "cube")
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                            {
                                // The Y indicator receives both the row and the matrix size, and
                                // both are read when the idle action runs.
                                DataCollection.SetYIndicator(MatrixDataViewModel.RowIndex, (MatrixDataViewModel.MatrixSize));

                            }));
                        }

                        if (!BindingMatrix && MatrixDataViewModel.VisualMode.ToLower() == "graph" && MatrixDataViewModel.TuneMode.ToLower() == "grid" && MatrixDataViewModel.MatrixMode == 0)
                        {
                            SetVisualGraphLineVisibility();
                        }
                        break;
                    case "RowHeight":
                        if (MatrixDataViewModel.TuneMode.ToLower() == "grid")
                        {

                            // The row height is applied to the grid's fields only in grid tune
                            // mode.
                            matrixGrid.DefaultFieldLayout.FieldSettings.Height = new FieldLength(MatrixDataViewModel.RowHeight);
                        }
                        break;
                    default:
                        break;

                }

                // Runs after every property change, including unlisted ones. It keeps the
                // row-header style on column 0, and the reference comparison means the style is
                // only reassigned when it differs.
                if (MatrixDataViewModel.TuneMode.ToLower() == "grid" && (matrixGrid.FieldLayouts[0].Fields[0].Settings.CellValuePresenterStyle != rowHeaderStyle))
                {
                    matrixGrid.FieldLayouts[0].Fields[0].Settings.CellValuePresenterStyle = rowHeaderStyle;
                }
            }
            catch (Exception ex)
            {
                // Lowering the flag here keeps real-time updates from staying paused after a
                // failed resolution or matrix-index change.
                pauseRealTime = false;
                TuningFactory.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// While true, the ColIndex and RowIndex visual updates and the mode-0 visual rebuild in
        /// the resolution case are skipped.
        /// </summary>
        public bool BindingMatrix;

        byte[] MatrixBytes;

        int xValue;
        int yValue;

        bool GraphChanged;
        bool MoveTriggered;

    }
}
