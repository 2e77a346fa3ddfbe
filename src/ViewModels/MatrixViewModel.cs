/*
 * Holds one MatrixView object with a complete set of starting display and tuning settings and
 * exposes its values as change-notifying properties for data binding. The constructor builds that
 * object with colors, font settings, axis ranges, titles, intervals and index values. Every
 * property apart from MatrixView itself reads straight from that object. On a set, each of those
 * properties writes through only when the new value differs, then raises PropertyChanged with its
 * own name through one private helper. No values are cached here and the setters do no validation,
 * clamping or cross-property updates, so MatrixView is the single store for all state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using TuningLibrary.BL.View;



namespace TuningLibrary.BL.ViewModels
{
    /// <summary>
    /// Implementing INotifyPropertyChanged lets WPF bindings to these properties refresh when a
    /// setter reports a change. Bindings that reach into MatrixView's own members are not covered
    /// by these notifications.
    /// </summary>
    public class MatrixViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for every wrapper property below. If it is ever set to null, each wrapper
        /// getter and setter dereferences it and throws NullReferenceException, because none of
        /// them checks for null.
        /// </summary>
        private MatrixView _MatrixView;

        /// <summary>
        /// Runs no wrapper setters, so constructing the object raises no PropertyChanged events;
        /// this also holds because no handler can be attached yet.
        /// </summary>
        public MatrixViewModel()
        {
            // The object initializer assigns MatrixView's members directly, and these become the
            // starting values callers see before any binding writes back. Some defaults agree
            // arithmetically: YAxisInterval 6.25 equals MaxY 100 divided by MatrixSize 16, and
            // XAxisInterval 100 equals MatrixRPMResolution 100. Nothing in this class recomputes
            // these pairs when one side changes, so they can drift apart. The chart range spans
            // -500 to 500 in steps of 100 on X and -8 to 8 in steps of 2 on Y. RowIndex, ColIndex,
            // LockIndex, TuningMatrixIndex and RPMFull all start at -1. CellFormat is not assigned
            // here, so it starts with whatever MatrixView itself supplies.
            _MatrixView = new MatrixView()
            {
                MatrixGridHeaderBackgroundColor = new SolidColorBrush(Color.FromRgb(0x2b, 0x2b, 0x2b)),
                MatrixGridHeaderForegoundColor = new SolidColorBrush(Color.FromRgb(0xea, 0xea, 0xea)),
                MatrixGridRealtimeIndicatorColor = new SolidColorBrush(Color.FromRgb(0x32, 0xcd, 0x32)),
                MatrixGridFontSize = 7.5,
                MatrixGridFontWeight = FontWeights.Normal,
                MatrixGridLockColor = new SolidColorBrush(Color.FromRgb(0xff, 0xa5, 0x00)),
                MatrixGridRealTimeFocusBlockColor = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00)),
                MatrixGridFocusBlockColor = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0x00)),
                MatrixGraphAxisLabelForeground = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00)),
                MatrixGraphMarkerSize = 5,
                MatrixGraphLineThickness = 2,
                MatrixGraphLineColor = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00)),
                MatrixGraphMarkerColor = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00)),
                MatrixGraphBackgroundTopColor = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff)),
                MatrixGraphBackgroundBottomColor = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff)),
                MatrixGraphLockColor = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0x00)),
                MatrixGraphMajorStrokeColor = new SolidColorBrush(Color.FromRgb(0xaa, 0xaa, 0xaa)),
                MatrixCubeHighColor = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00)),
                MatrixCubeLowColor = new SolidColorBrush(Color.FromRgb(0x00, 0xcc, 0x00)),
                MatrixCubeBackgroundColor = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff)),
                MatrixCubeWireFrameColor = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff)),
                MatrixCubeLabelForeground = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00)),
                MatrixCubeStrokeColor = new SolidColorBrush(Color.FromRgb(0xaa, 0xaa, 0xaa)),
                MatrixCubeStrokeThickness = 2,
                MatrixMode = 0,
                MaxY = 100,
                MaxX = 1500,
                MaxCellValue = 25,
                MinCellValue = 0,
                CellIncrementValue = 1,
                MatrixRPMResolution = 100,
                MultiplyDivide = 0,
                MatrixSize = 16,
                IsTpsMatrix = true,
                XAxisTitle = "RPM",
                YAxisTitle = "TPS",
                ZAxisTitle = "Timing",
                XAxisInterval = 100,
                YAxisInterval = 6.25,
                ZAxisInterval = 55,
                ChartMinXAxis = -500,
                ChartMaxXAxis = 500,
                ChartIntervalXAxis = 100,
                ChartIntervalYAxis = 2,
                ChartMinYAxis = -8,
                ChartMaxYAxis = 8,
                ChartXAxisOverLayValue = 0,
                ChartYAxisOverLayValue = 0,
                ShowIntervals = true,
                IsMetric = true,
                RowIndex = -1,
                ColIndex = -1,
                LockIndex = -1,
                TuningMatrixIndex = -1,
                VisualMode = "Matrix",
                TuneMode = "Grid",
                RealTimeActive = false,
                IsMouseEnabled = false,
                ShowAllLines = false,
                RPMFull = -1,
                RowHeight = 25,
            };


        }

        /// <summary>
        /// Exposes the whole settings object so callers can read or replace it in one step. Every
        /// other property on this class forwards to whatever object this currently holds.
        /// </summary>
        public MatrixView MatrixView
        {
            get { return _MatrixView; }
            // Swapping in a new object raises no PropertyChanged event. Listeners therefore learn
            // of the new values only through later per-property notifications. The setter also
            // accepts null without a check.
            set { _MatrixView = value; }
        }

        /// <summary>
        /// Each wrapper follows the same pattern: the getter forwards to MatrixView, and the setter
        /// compares, assigns, then notifies. The default is 0, and any int passes through
        /// unchecked.
        /// </summary>
        public int MatrixMode
        {
            get { return MatrixView.MatrixMode; }
            set
            {
                // The equality guard stops redundant notifications. For example, setting
                // MatrixMode to 0 while it is already 0 raises nothing. Without the guard, a
                // two-way binding that writes back the value it just received would trigger
                // another round of updates.
                if (MatrixView.MatrixMode != value)
                {
                    MatrixView.MatrixMode = value;
                    // The string passed here must match the property name exactly. If the property
                    // is renamed and this literal is not updated, the compiler reports nothing and
                    // bound controls stop refreshing.
                    RaisePropertyChanged("MatrixMode");
                }
            }
        }

        /// <summary>
        /// Defaults to 100. Changing it does not update XAxisInterval, MaxX or any other value
        /// here.
        /// </summary>
        public int MatrixRPMResolution
        {
            get { return MatrixView.MatrixRPMResolution; }
            set
            {
                if (MatrixView.MatrixRPMResolution != value)
                {
                    MatrixView.MatrixRPMResolution = value;
                    RaisePropertyChanged("MatrixRPMResolution");
                }
            }
        }

        /// <summary>
        /// Plain int pass-through that defaults to 0. The setter accepts any value without checking
        /// a range.
        /// </summary>
        public int MultiplyDivide
        {
            get { return MatrixView.MultiplyDivide; }
            set
            {
                if (MatrixView.MultiplyDivide != value)
                {
                    MatrixView.MultiplyDivide = value;
                    RaisePropertyChanged("MultiplyDivide");
                }
            }
        }

        /// <summary>
        /// String equality here compares contents, so assigning a new string with the same
        /// characters raises nothing. Moving from null to an empty string counts as a change and
        /// does notify.
        /// </summary>
        public string CellFormat
        {
            get { return MatrixView.CellFormat; }
            set
            {
                if (MatrixView.CellFormat != value)
                {
                    MatrixView.CellFormat = value;
                    RaisePropertyChanged("CellFormat");
                }
            }
        }

        /// <summary>
        /// Defaults to 16. Changing it does not resize anything here, does not revalidate RowIndex
        /// or ColIndex against the new size, and does not recompute YAxisInterval.
        /// </summary>
        public int MatrixSize
        {
            get { return MatrixView.MatrixSize; }
            set
            {
                if (MatrixView.MatrixSize != value)
                {
                    MatrixView.MatrixSize = value;
                    RaisePropertyChanged("MatrixSize");
                }
            }
        }

        /// <summary>
        /// Defaults to true. It is a plain flag with no side effects on YAxisTitle or any other
        /// property.
        /// </summary>
        public bool IsTpsMatrix
        {
            get { return MatrixView.IsTpsMatrix; }
            set
            {
                if (MatrixView.IsTpsMatrix != value)
                {
                    MatrixView.IsTpsMatrix = value;
                    RaisePropertyChanged("IsTpsMatrix");
                }
            }
        }

        /// <summary>
        /// Defaults to true. Flipping it converts no stored values; only listeners on "IsMetric"
        /// are told.
        /// </summary>
        public bool IsMetric
        {
            get { return MatrixView.IsMetric; }
            set
            {
                if (MatrixView.IsMetric != value)
                {
                    MatrixView.IsMetric = value;
                    RaisePropertyChanged("IsMetric");
                }
            }
        }

        /// <summary>
        /// Starts at -1. Like the other index properties, it accepts negative values or values past
        /// MatrixSize without complaint, so readers must bounds-check before indexing.
        /// </summary>
        public int TuningMatrixIndex
        {
            get { return MatrixView.TuningMatrixIndex; }
            set
            {
                if (MatrixView.TuningMatrixIndex != value)
                {
                    MatrixView.TuningMatrixIndex = value;
                    RaisePropertyChanged("TuningMatrixIndex");
                }
            }
        }

        /// <summary>
        /// Defaults to "Matrix", and the setter places no restriction on which strings are
        /// accepted. A misspelled mode still compares as different and is stored and announced.
        /// </summary>
        public string VisualMode
        {
            get { return MatrixView.VisualMode; }
            set
            {
                if (MatrixView.VisualMode != value)
                {
                    MatrixView.VisualMode = value;
                    RaisePropertyChanged("VisualMode");
                }
            }
        }

        /// <summary>
        /// Defaults to "Grid". The comparison is ordinal and case-sensitive, so "grid" counts as a
        /// change from "Grid".
        /// </summary>
        public string TuneMode
        {
            get { return MatrixView.TuneMode; }
            set
            {
                if (MatrixView.TuneMode != value)
                {
                    MatrixView.TuneMode = value;
                    RaisePropertyChanged("TuneMode");
                }
            }
        }

        /// <summary>
        /// RowIndex and ColIndex are separate properties, each with its own notification. Moving to
        /// a new cell with two assignments raises two events, and a handler that runs after the
        /// first one sees the new row paired with the old column.
        /// </summary>
        public int RowIndex
        {
            get { return MatrixView.RowIndex; }
            set
            {
                if (MatrixView.RowIndex != value)
                {
                    MatrixView.RowIndex = value;
                    RaisePropertyChanged("RowIndex");
                }
            }
        }

        /// <summary>
        /// Starts at -1, like RowIndex, and is validated neither against MatrixSize nor against
        /// RowIndex.
        /// </summary>
        public int ColIndex
        {
            get { return MatrixView.ColIndex; }
            set
            {
                if (MatrixView.ColIndex != value)
                {
                    MatrixView.ColIndex = value;
                    RaisePropertyChanged("ColIndex");
                }
            }
        }

        /// <summary>
        /// Starts at -1 and has the same unchecked int pass-through as the other indexes.
        /// </summary>
        public int LockIndex
        {
            get { return MatrixView.LockIndex; }
            set
            {
                if (MatrixView.LockIndex != value)
                {
                    MatrixView.LockIndex = value;
                    RaisePropertyChanged("LockIndex");
                }
            }
        }

        /// <summary>
        /// MaxCellValue and MinCellValue are set independently, and neither setter checks the
        /// other. Setting MinCellValue to 30 while MaxCellValue is still 25 leaves min above max
        /// until the second value is set.
        /// </summary>
        public double MaxCellValue
        {
            get { return MatrixView.MaxCellValue; }
            set
            {
                if (MatrixView.MaxCellValue != value)
                {
                    MatrixView.MaxCellValue = value;
                    RaisePropertyChanged("MaxCellValue");
                }
            }
        }

        /// <summary>
        /// Default 0. Double inequality is exact, so a value differing by rounding noise still
        /// counts as a change and raises the event.
        /// </summary>
        public double MinCellValue
        {
            get { return MatrixView.MinCellValue; }
            set
            {
                if (MatrixView.MinCellValue != value)
                {
                    MatrixView.MinCellValue = value;
                    RaisePropertyChanged("MinCellValue");
                }
            }
        }

        /// <summary>
        /// Defaults to 1. A zero or negative step is stored as given.
        /// </summary>
        public double CellIncrementValue
        {
            get { return MatrixView.CellIncrementValue; }
            set
            {
                if (MatrixView.CellIncrementValue != value)
                {
                    MatrixView.CellIncrementValue = value;
                    RaisePropertyChanged("CellIncrementValue");
                }
            }
        }

        /// <summary>
        /// With doubles, NaN is never equal to itself, so assigning NaN when the stored value is
        /// already NaN still passes the guard and notifies every time.
        /// </summary>
        public double MaxY
        {
            get { return MatrixView.MaxY; }
            set
            {
                if (MatrixView.MaxY != value)
                {
                    MatrixView.MaxY = value;
                    RaisePropertyChanged("MaxY");
                }
            }
        }

        /// <summary>
        /// Defaults to 1500. It has no link to MatrixSize or MatrixRPMResolution in this class.
        /// </summary>
        public double MaxX
        {
            get { return MatrixView.MaxX; }
            set
            {
                if (MatrixView.MaxX != value)
                {
                    MatrixView.MaxX = value;
                    RaisePropertyChanged("MaxX");
                }
            }
        }

        /// <summary>
        /// Defaults to "RPM"; YAxisTitle and ZAxisTitle default to "TPS" and "Timing". Each title
        /// notifies on its own.
        /// </summary>
        public string XAxisTitle
        {
            get { return MatrixView.XAxisTitle; }
            set
            {
                if (MatrixView.XAxisTitle != value)
                {
                    MatrixView.XAxisTitle = value;
                    RaisePropertyChanged("XAxisTitle");
                }
            }
        }

        public string YAxisTitle
        {
            get { return MatrixView.YAxisTitle; }
            set
            {
                if (MatrixView.YAxisTitle != value)
                {
                    MatrixView.YAxisTitle = value;
                    RaisePropertyChanged("YAxisTitle");
                }
            }
        }

        public string ZAxisTitle
        {
            get { return MatrixView.ZAxisTitle; }
            set
            {
                if (MatrixView.ZAxisTitle != value)
                {
                    MatrixView.ZAxisTitle = value;
                    RaisePropertyChanged("ZAxisTitle");
                }
            }
        }

        /// <summary>
        /// Defaults to 100. Zero or negative intervals are not rejected here.
        /// </summary>
        public double XAxisInterval
        {
            get { return MatrixView.XAxisInterval; }
            set
            {
                if (MatrixView.XAxisInterval != value)
                {
                    MatrixView.XAxisInterval = value;
                    RaisePropertyChanged("XAxisInterval");
                }
            }
        }

        /// <summary>
        /// Defaults to 6.25, which matches MaxY divided by MatrixSize only until either of those
        /// changes.
        /// </summary>
        public double YAxisInterval
        {
            get { return MatrixView.YAxisInterval; }
            set
            {
                if (MatrixView.YAxisInterval != value)
                {
                    MatrixView.YAxisInterval = value;
                    RaisePropertyChanged("YAxisInterval");
                }
            }
        }

        /// <summary>
        /// Defaults to 55, with the same unchecked pass-through.
        /// </summary>
        public double ZAxisInterval
        {
            get { return MatrixView.ZAxisInterval; }
            set
            {
                if (MatrixView.ZAxisInterval != value)
                {
                    MatrixView.ZAxisInterval = value;
                    RaisePropertyChanged("ZAxisInterval");
                }
            }
        }

        /// <summary>
        /// Defaults to true. It is a plain flag.
        /// </summary>
        public bool ShowIntervals
        {
            get { return MatrixView.ShowIntervals; }
            set
            {
                if (MatrixView.ShowIntervals != value)
                {
                    MatrixView.ShowIntervals = value;
                    RaisePropertyChanged("ShowIntervals");
                }
            }
        }

        /// <summary>
        /// ChartMinXAxis and ChartMaxXAxis default to -500 and 500. No setter keeps min below max,
        /// so order assignments so that the range stays valid for listeners.
        /// </summary>
        public double ChartMinXAxis
        {
            get { return MatrixView.ChartMinXAxis; }
            set
            {
                if (MatrixView.ChartMinXAxis != value)
                {
                    MatrixView.ChartMinXAxis = value;
                    RaisePropertyChanged("ChartMinXAxis");
                }
            }
        }

        public double ChartMaxXAxis
        {
            get { return MatrixView.ChartMaxXAxis; }
            set
            {
                if (MatrixView.ChartMaxXAxis != value)
                {
                    MatrixView.ChartMaxXAxis = value;
                    RaisePropertyChanged("ChartMaxXAxis");
                }
            }
        }

        /// <summary>
        /// Defaults to 100. With the default range this splits 1000 units into 10 steps: (500 -
        /// -500) / 100.
        /// </summary>
        public double ChartIntervalXAxis
        {
            get { return MatrixView.ChartIntervalXAxis; }
            set
            {
                if (MatrixView.ChartIntervalXAxis != value)
                {
                    MatrixView.ChartIntervalXAxis = value;
                    RaisePropertyChanged("ChartIntervalXAxis");
                }
            }
        }

        /// <summary>
        /// Defaults to 2. With the default Y range this gives (8 - -8) / 2 = 8 steps.
        /// </summary>
        public double ChartIntervalYAxis
        {
            get { return MatrixView.ChartIntervalYAxis; }
            set
            {
                if (MatrixView.ChartIntervalYAxis != value)
                {
                    MatrixView.ChartIntervalYAxis = value;
                    RaisePropertyChanged("ChartIntervalYAxis");
                }
            }
        }

        /// <summary>
        /// Defaults to -8 and is paired with ChartMaxYAxis at 8. Neither setter checks the other.
        /// </summary>
        public double ChartMinYAxis
        {
            get { return MatrixView.ChartMinYAxis; }
            set
            {
                if (MatrixView.ChartMinYAxis != value)
                {
                    MatrixView.ChartMinYAxis = value;
                    RaisePropertyChanged("ChartMinYAxis");
                }
            }
        }

        public double ChartMaxYAxis
        {
            get { return MatrixView.ChartMaxYAxis; }
            set
            {
                if (MatrixView.ChartMaxYAxis != value)
                {
                    MatrixView.ChartMaxYAxis = value;
                    RaisePropertyChanged("ChartMaxYAxis");
                }
            }
        }

        /// <summary>
        /// Unlike the double chart axes, the overlay values are ints. A fractional position
        /// therefore cannot be stored through these properties. Both default to 0.
        /// </summary>
        public int ChartYAxisOverLayValue
        {
            get { return MatrixView.ChartYAxisOverLayValue; }
            set
            {
                if (MatrixView.ChartYAxisOverLayValue != value)
                {
                    MatrixView.ChartYAxisOverLayValue = value;
                    RaisePropertyChanged("ChartYAxisOverLayValue");
                }
            }
        }

        /// <summary>
        /// Default 0, with the same int pass-through as the Y overlay.
        /// </summary>
        public int ChartXAxisOverLayValue
        {
            get { return MatrixView.ChartXAxisOverLayValue; }
            set
            {
                if (MatrixView.ChartXAxisOverLayValue != value)
                {
                    MatrixView.ChartXAxisOverLayValue = value;
                    RaisePropertyChanged("ChartXAxisOverLayValue");
                }
            }
        }

        /// <summary>
        /// Every SolidColorBrush wrapper compares by reference, because the class does not override
        /// equality. Assigning a new brush with the same color still counts as a change and
        /// notifies, while changing the Color of the stored brush in place raises nothing here.
        /// </summary>
        public SolidColorBrush MatrixGridHeaderBackgroundColor
        {
            get { return MatrixView.MatrixGridHeaderBackgroundColor; }
            set
            {
                if (MatrixView.MatrixGridHeaderBackgroundColor != value)
                {
                    MatrixView.MatrixGridHeaderBackgroundColor = value;
                    RaisePropertyChanged("MatrixGridHeaderBackgroundColor");
                }
            }
        }

        /// <summary>
        /// Brush reference pass-through. Null is accepted and stored.
        /// </summary>
        public SolidColorBrush MatrixGridRealTimeFocusBlockColor
        {
            get { return MatrixView.MatrixGridRealTimeFocusBlockColor; }
            set
            {
                if (MatrixView.MatrixGridRealTimeFocusBlockColor != value)
                {
                    MatrixView.MatrixGridRealTimeFocusBlockColor = value;
                    RaisePropertyChanged("MatrixGridRealTimeFocusBlockColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through with the reference-comparison rule described above.
        /// </summary>
        public SolidColorBrush MatrixGridFocusBlockColor
        {
            get { return MatrixView.MatrixGridFocusBlockColor; }
            set
            {
                if (MatrixView.MatrixGridFocusBlockColor != value)
                {
                    MatrixView.MatrixGridFocusBlockColor = value;
                    RaisePropertyChanged("MatrixGridFocusBlockColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through, notified under "MatrixGridRealtimeIndicatorColor" with that exact
        /// casing.
        /// </summary>
        public SolidColorBrush MatrixGridRealtimeIndicatorColor
        {
            get { return MatrixView.MatrixGridRealtimeIndicatorColor; }
            set
            {
                if (MatrixView.MatrixGridRealtimeIndicatorColor != value)
                {
                    MatrixView.MatrixGridRealtimeIndicatorColor = value;
                    RaisePropertyChanged("MatrixGridRealtimeIndicatorColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the grid lock color. It is independent of MatrixGraphLockColor.
        /// </summary>
        public SolidColorBrush MatrixGridLockColor
        {
            get { return MatrixView.MatrixGridLockColor; }
            set
            {
                if (MatrixView.MatrixGridLockColor != value)
                {
                    MatrixView.MatrixGridLockColor = value;
                    RaisePropertyChanged("MatrixGridLockColor");
                }
            }
        }

        /// <summary>
        /// The property name and its notification string share the same spelling, which matches
        /// MatrixView's member. Renaming one requires renaming all three.
        /// </summary>
        public SolidColorBrush MatrixGridHeaderForegoundColor
        {
            get { return MatrixView.MatrixGridHeaderForegoundColor; }
            set
            {
                if (MatrixView.MatrixGridHeaderForegoundColor != value)
                {
                    MatrixView.MatrixGridHeaderForegoundColor = value;
                    RaisePropertyChanged("MatrixGridHeaderForegoundColor");
                }
            }
        }

        /// <summary>
        /// FontWeight is a struct with value equality, so unlike the brushes, assigning an equal
        /// weight raises nothing.
        /// </summary>
        public FontWeight MatrixGridFontWeight
        {
            get { return MatrixView.MatrixGridFontWeight; }
            set
            {
                if (MatrixView.MatrixGridFontWeight != value)
                {
                    MatrixView.MatrixGridFontWeight = value;
                    RaisePropertyChanged("MatrixGridFontWeight");
                }
            }
        }

        /// <summary>
        /// Defaults to 7.5. Exact double comparison applies, and sizes of zero or below are not
        /// rejected here.
        /// </summary>
        public double MatrixGridFontSize
        {
            get { return MatrixView.MatrixGridFontSize; }
            set
            {
                if (MatrixView.MatrixGridFontSize != value)
                {
                    MatrixView.MatrixGridFontSize = value;
                    RaisePropertyChanged("MatrixGridFontSize");
                }
            }
        }

        /// <summary>
        /// Brush pass-through with reference comparison.
        /// </summary>
        public SolidColorBrush MatrixCubeBackgroundColor
        {
            get { return MatrixView.MatrixCubeBackgroundColor; }
            set
            {
                if (MatrixView.MatrixCubeBackgroundColor != value)
                {
                    MatrixView.MatrixCubeBackgroundColor = value;
                    RaisePropertyChanged("MatrixCubeBackgroundColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the wireframe color.
        /// </summary>
        public SolidColorBrush MatrixCubeWireFrameColor
        {
            get { return MatrixView.MatrixCubeWireFrameColor; }
            set
            {
                if (MatrixView.MatrixCubeWireFrameColor != value)
                {
                    MatrixView.MatrixCubeWireFrameColor = value;
                    RaisePropertyChanged("MatrixCubeWireFrameColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for cube label text.
        /// </summary>
        public SolidColorBrush MatrixCubeLabelForeground
        {
            get { return MatrixView.MatrixCubeLabelForeground; }
            set
            {
                if (MatrixView.MatrixCubeLabelForeground != value)
                {
                    MatrixView.MatrixCubeLabelForeground = value;
                    RaisePropertyChanged("MatrixCubeLabelForeground");
                }
            }
        }

        /// <summary>
        /// Brush pass-through, paired with MatrixCubeStrokeThickness below but notified separately.
        /// </summary>
        public SolidColorBrush MatrixCubeStrokeColor
        {
            get { return MatrixView.MatrixCubeStrokeColor; }
            set
            {
                if (MatrixView.MatrixCubeStrokeColor != value)
                {
                    MatrixView.MatrixCubeStrokeColor = value;
                    RaisePropertyChanged("MatrixCubeStrokeColor");
                }
            }
        }

        /// <summary>
        /// Defaults to 2. Negative thickness is not checked here.
        /// </summary>
        public double MatrixCubeStrokeThickness
        {
            get { return MatrixView.MatrixCubeStrokeThickness; }
            set
            {
                if (MatrixView.MatrixCubeStrokeThickness != value)
                {
                    MatrixView.MatrixCubeStrokeThickness = value;
                    RaisePropertyChanged("MatrixCubeStrokeThickness");
                }
            }
        }

        /// <summary>
        /// MatrixCubeHighColor and MatrixCubeLowColor are separate brushes, and neither setter
        /// refers to the other.
        /// </summary>
        public SolidColorBrush MatrixCubeHighColor
        {
            get { return MatrixView.MatrixCubeHighColor; }
            set
            {
                if (MatrixView.MatrixCubeHighColor != value)
                {
                    MatrixView.MatrixCubeHighColor = value;
                    RaisePropertyChanged("MatrixCubeHighColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through with reference comparison.
        /// </summary>
        public SolidColorBrush MatrixCubeLowColor
        {
            get { return MatrixView.MatrixCubeLowColor; }
            set
            {
                if (MatrixView.MatrixCubeLowColor != value)
                {
                    MatrixView.MatrixCubeLowColor = value;
                    RaisePropertyChanged("MatrixCubeLowColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the graph's major stroke.
        /// </summary>
        public SolidColorBrush MatrixGraphMajorStrokeColor
        {
            get { return MatrixView.MatrixGraphMajorStrokeColor; }
            set
            {
                if (MatrixView.MatrixGraphMajorStrokeColor != value)
                {
                    MatrixView.MatrixGraphMajorStrokeColor = value;
                    RaisePropertyChanged("MatrixGraphMajorStrokeColor");
                }
            }
        }

        /// <summary>
        /// Top and bottom background brushes are independent. Changing one notifies only its own
        /// name.
        /// </summary>
        public SolidColorBrush MatrixGraphBackgroundTopColor
        {
            get { return MatrixView.MatrixGraphBackgroundTopColor; }
            set
            {
                if (MatrixView.MatrixGraphBackgroundTopColor != value)
                {
                    MatrixView.MatrixGraphBackgroundTopColor = value;
                    RaisePropertyChanged("MatrixGraphBackgroundTopColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through with reference comparison.
        /// </summary>
        public SolidColorBrush MatrixGraphBackgroundBottomColor
        {
            get { return MatrixView.MatrixGraphBackgroundBottomColor; }
            set
            {
                if (MatrixView.MatrixGraphBackgroundBottomColor != value)
                {
                    MatrixView.MatrixGraphBackgroundBottomColor = value;
                    RaisePropertyChanged("MatrixGraphBackgroundBottomColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the graph lock color.
        /// </summary>
        public SolidColorBrush MatrixGraphLockColor
        {
            get { return MatrixView.MatrixGraphLockColor; }
            set
            {
                if (MatrixView.MatrixGraphLockColor != value)
                {
                    MatrixView.MatrixGraphLockColor = value;
                    RaisePropertyChanged("MatrixGraphLockColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the graph line color.
        /// </summary>
        public SolidColorBrush MatrixGraphLineColor
        {
            get { return MatrixView.MatrixGraphLineColor; }
            set
            {
                if (MatrixView.MatrixGraphLineColor != value)
                {
                    MatrixView.MatrixGraphLineColor = value;
                    RaisePropertyChanged("MatrixGraphLineColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the graph marker color.
        /// </summary>
        public SolidColorBrush MatrixGraphMarkerColor
        {
            get { return MatrixView.MatrixGraphMarkerColor; }
            set
            {
                if (MatrixView.MatrixGraphMarkerColor != value)
                {
                    MatrixView.MatrixGraphMarkerColor = value;
                    RaisePropertyChanged("MatrixGraphMarkerColor");
                }
            }
        }

        /// <summary>
        /// Brush pass-through for the graph axis labels.
        /// </summary>
        public SolidColorBrush MatrixGraphAxisLabelForeground
        {
            get { return MatrixView.MatrixGraphAxisLabelForeground; }
            set
            {
                if (MatrixView.MatrixGraphAxisLabelForeground != value)
                {
                    MatrixView.MatrixGraphAxisLabelForeground = value;
                    RaisePropertyChanged("MatrixGraphAxisLabelForeground");
                }
            }
        }

        /// <summary>
        /// Defaults to 5, with an unchecked double pass-through.
        /// </summary>
        public double MatrixGraphMarkerSize
        {
            get { return MatrixView.MatrixGraphMarkerSize; }
            set
            {
                if (MatrixView.MatrixGraphMarkerSize != value)
                {
                    MatrixView.MatrixGraphMarkerSize = value;
                    RaisePropertyChanged("MatrixGraphMarkerSize");
                }
            }
        }

        /// <summary>
        /// Defaults to 2, with an unchecked double pass-through.
        /// </summary>
        public double MatrixGraphLineThickness
        {
            get { return MatrixView.MatrixGraphLineThickness; }
            set
            {
                if (MatrixView.MatrixGraphLineThickness != value)
                {
                    MatrixView.MatrixGraphLineThickness = value;
                    RaisePropertyChanged("MatrixGraphLineThickness");
                }
            }
        }

        /// <summary>
        /// Starts at -1, like the index properties. It is an int with no range check.
        /// </summary>
        public int RPMFull
        {
            get { return MatrixView.RPMFull; }
            set
            {
                if (MatrixView.RPMFull != value)
                {
                    MatrixView.RPMFull = value;
                    RaisePropertyChanged("RPMFull");
                }
            }
        }

        /// <summary>
        /// Defaults to 25. Changing it notifies "RowHeight" and nothing else.
        /// </summary>
        public double RowHeight
        {
            get { return MatrixView.RowHeight; }
            set
            {
                if (MatrixView.RowHeight != value)
                {
                    MatrixView.RowHeight = value;
                    RaisePropertyChanged("RowHeight");
                }
            }
        }

        /// <summary>
        /// Defaults to false. Handlers for "RealTimeActive" run synchronously inside this setter,
        /// before it returns to the caller.
        /// </summary>
        public bool RealTimeActive
        {
            get { return MatrixView.RealTimeActive; }
            set
            {
                if (MatrixView.RealTimeActive != value)
                {
                    MatrixView.RealTimeActive = value;
                    RaisePropertyChanged("RealTimeActive");
                }
            }
        }

        /// <summary>
        /// Defaults to false. It is a plain flag with no side effects here.
        /// </summary>
        public bool IsMouseEnabled
        {
            get { return MatrixView.IsMouseEnabled; }
            set
            {
                if (MatrixView.IsMouseEnabled != value)
                {
                    MatrixView.IsMouseEnabled = value;
                    RaisePropertyChanged("IsMouseEnabled");
                }
            }
        }

        /// <summary>
        /// Defaults to false. It is the last of the plain flag wrappers.
        /// </summary>
        public bool ShowAllLines
        {
            get { return MatrixView.ShowAllLines; }
            set
            {
                if (MatrixView.ShowAllLines != value)
                {
                    MatrixView.ShowAllLines = value;
                    RaisePropertyChanged("ShowAllLines");
                }
            }
        }

        /// <summary>
        /// Subscribers are held by this event until they detach. Every wrapper setter raises it on
        /// the thread that performed the set.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared by every wrapper setter. It is called only after the new value is stored, so
        /// handlers that read the property see the updated value.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means the null check and the invocation use
            // the same snapshot. A subscriber removed on another thread in between therefore
            // cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                // Handlers run in subscription order on the caller's thread. An exception from a
                // handler propagates out of the property setter that triggered it, even though the
                // new value is already stored.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
