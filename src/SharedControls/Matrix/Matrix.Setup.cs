/*
 * Configures a matrix control: it reads its colours, sizes and font weight from configuration into
 * the view model, binds a square byte table to 3D data points, derives the axis ranges, and finds
 * points by coordinate or by index. BindMatrixControl is the entry point. It stores the host's
 * callbacks and configuration property names, takes the view model from DataContext, and computes
 * the axis values from the matrix size and mode. Only after that does it call CreateDataPoints and
 * the mode setters, which rely on those values. MatrixMode picks between column-major and
 * row-major byte layouts, and CreateDataPoints and GetMatrixPoint must agree on that choice.
 * Almost every public method catches its exceptions and logs them through TuningFactory.LogError
 * instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Infragistics.Controls.Charts;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using TuningLibrary.BL.Entities.Hotkey;
using TuningLibrary.BL.Entities.MatrixData;
using TuningLibrary.BL.Methods;
using TuningLibrary.BL.ViewModels;
using Infragistics.Documents.Excel;
using Microsoft.Win32;
using TuningLibrary.BL.Factories.Tuning;
using Newtonsoft.Json;

namespace TuningLibrary.BL.SharedControls.Matrix
{
    /// <summary>
    /// Interaction logic for Matrix.xaml
    /// </summary>
    public partial class Matrix : IComponentConnector
    {
        /// <summary>
        /// When bindAll is true, every style setting is reloaded in a fixed order. Otherwise only
        /// the setting named by propertyName is reloaded, and a name with no matching case changes
        /// nothing. MatrixDataViewModel must already be set, which BindMatrixControl does. Any
        /// failing read, such as a malformed colour string, throws into the catch below. In the
        /// bindAll path that stops the remaining assignments, including the gradient rebuild.
        /// </summary>
        public void SetuptMatrixStyles(bool bindAll, string propertyName)
        {
            try
            {
                if (bindAll)
                {
                    MatrixDataViewModel.MatrixGridHeaderBackgroundColor = ReadColorSetting("MatrixGridHeaderBackgroundColor");
                    MatrixDataViewModel.MatrixGridHeaderForegoundColor = ReadColorSetting("MatrixGridHeaderForegoundColor");
                    MatrixDataViewModel.MatrixGridRealtimeIndicatorColor = ReadColorSetting("MatrixGridRealtimeIndicatorColor");
                    MatrixDataViewModel.MatrixGridLockColor = ReadColorSetting("MatrixGridLockColor");
                    MatrixDataViewModel.MatrixGridRealTimeFocusBlockColor = ReadColorSetting("MatrixGridRealTimeFocusBlockColor");
                    MatrixDataViewModel.MatrixGridFocusBlockColor = ReadColorSetting("MatrixGridFocusBlockColor");

                    MatrixDataViewModel.MatrixGraphAxisLabelForeground = ReadColorSetting("MatrixGraphAxisLabelForeground");
                    MatrixDataViewModel.MatrixGridFontSize = ReadDoubleSetting("MatrixGridFontSize");
                    MatrixDataViewModel.MatrixGridFontWeight = ReadFontWeightSetting();
                    MatrixDataViewModel.MatrixGraphMarkerSize = ReadDoubleSetting("MatrixGraphMarkerSize");
                    MatrixDataViewModel.MatrixGraphLineThickness = ReadDoubleSetting("MatrixGraphLineThickness");

                    MatrixDataViewModel.MatrixGraphMarkerColor = ReadColorSetting("MatrixGraphMarkerColor");
                    MatrixDataViewModel.MatrixGraphLineColor = ReadColorSetting("MatrixGraphLineColor");
                    MatrixDataViewModel.MatrixGraphBackgroundTopColor = ReadColorSetting("MatrixGraphBackgroundTopColor");
                    MatrixDataViewModel.MatrixGraphBackgroundBottomColor = ReadColorSetting("MatrixGraphBackgroundBottomColor");
                    MatrixDataViewModel.MatrixGraphLockColor = ReadColorSetting("MatrixGraphLockColor");
                    MatrixDataViewModel.MatrixGraphMajorStrokeColor = ReadColorSetting("MatrixGraphMajorStrokeColor");


                    MatrixDataViewModel.MatrixCubeHighColor = ReadColorSetting("MatrixCubeHighColor");
                    MatrixDataViewModel.MatrixCubeLowColor = ReadColorSetting("MatrixCubeLowColor");
                    MatrixDataViewModel.MatrixCubeStrokeThickness = ReadDoubleSetting("MatrixCubeStrokeThickness");
                    MatrixDataViewModel.MatrixCubeBackgroundColor = ReadColorSetting("MatrixCubeBackgroundColor");
                    MatrixDataViewModel.MatrixCubeWireFrameColor = ReadColorSetting("MatrixCubeWireFrameColor");
                    MatrixDataViewModel.MatrixCubeLabelForeground = ReadColorSetting("MatrixCubeLabelForeground");
                    MatrixDataViewModel.MatrixCubeStrokeColor = ReadColorSetting("MatrixCubeStrokeColor");

                    // The graph background gradient runs from the top colour at relative point
                    // (0,0) to the bottom colour at (0,1), so it is vertical. In the bindAll path
                    // it is only stored in gradientBrush and is not assigned to matrixPointerChart
                    // here.
                    gradientBrush = new LinearGradientBrush(
                                 MatrixDataViewModel.MatrixGraphBackgroundTopColor.Color,
                                  MatrixDataViewModel.MatrixGraphBackgroundBottomColor.Color,
                                   new global::System.Windows.Point(0, 0),
                                    new global::System.Windows.Point(0, 1));
                }
                else
                {
                    switch (propertyName)
                    {
                        case "MatrixGridHeaderBackgroundColor":
                            MatrixDataViewModel.MatrixGridHeaderBackgroundColor = ReadColorSetting("MatrixGridHeaderBackgroundColor");
                            break;
                        case "MatrixGridHeaderForegoundColor":
                            MatrixDataViewModel.MatrixGridHeaderForegoundColor = ReadColorSetting("MatrixGridHeaderForegoundColor");
                            break;
                        case "MatrixGridRealtimeIndicatorColor":
                            MatrixDataViewModel.MatrixGridRealtimeIndicatorColor = ReadColorSetting("MatrixGridRealtimeIndicatorColor");
                            break;
                        case "MatrixGridLockColor":
                            MatrixDataViewModel.MatrixGridLockColor = ReadColorSetting("MatrixGridLockColor");
                            break;
                        case "MatrixGridRealTimeFocusBlockColor":
                            MatrixDataViewModel.MatrixGridRealTimeFocusBlockColor = ReadColorSetting("MatrixGridRealTimeFocusBlockColor");
                            break;
                        case "MatrixGridFocusBlockColor":
                            MatrixDataViewModel.MatrixGridFocusBlockColor = ReadColorSetting("MatrixGridFocusBlockColor");
                            break;
                        case "MatrixGraphAxisLabelForeground":
                            MatrixDataViewModel.MatrixGraphAxisLabelForeground = ReadColorSetting("MatrixGraphAxisLabelForeground");
                            break;
                        case "MatrixGridFontSize":
                            MatrixDataViewModel.MatrixGridFontSize = ReadDoubleSetting("MatrixGridFontSize");
                            break;
                        case "MatrixGridFontWeight":
                            MatrixDataViewModel.MatrixGridFontWeight = ReadFontWeightSetting();
                            break;
                        case "MatrixGraphMarkerSize":
                            MatrixDataViewModel.MatrixGraphMarkerSize = ReadDoubleSetting("MatrixGraphMarkerSize");
                            break;
                        case "MatrixGraphLineThickness":
                            MatrixDataViewModel.MatrixGraphLineThickness = ReadDoubleSetting("MatrixGraphLineThickness");
                            break;
                        case "MatrixGraphMarkerColor":
                            MatrixDataViewModel.MatrixGraphMarkerColor = ReadColorSetting("MatrixGraphMarkerColor");
                            break;
                        case "MatrixGraphLineColor":
                            MatrixDataViewModel.MatrixGraphLineColor = ReadColorSetting("MatrixGraphLineColor");
                            break;
                        case "MatrixGraphBackgroundTopColor":
                            MatrixDataViewModel.MatrixGraphBackgroundTopColor = ReadColorSetting("MatrixGraphBackgroundTopColor");
                            // A change to either end colour rebuilds the whole gradient, because a
                            // LinearGradientBrush takes both colours at construction. The other
                            // end's colour is read from its current view model value.
                            gradientBrush = new LinearGradientBrush(
                                  MatrixDataViewModel.MatrixGraphBackgroundTopColor.Color,
                                   MatrixDataViewModel.MatrixGraphBackgroundBottomColor.Color,
                                    new global::System.Windows.Point(0, 0),
                                     new global::System.Windows.Point(0, 1));

                            // The new gradient is applied to the chart unless the chart's
                            // background is currently the lock-colour brush, so a locked chart
                            // keeps its lock colour. The comparison is by brush reference.
                            if (matrixPointerChart.Background != gradientBrush &&
                                matrixPointerChart.Background != MatrixDataViewModel.MatrixGraphLockColor)
                            {
                                matrixPointerChart.Background = gradientBrush;
                            }
                            break;
                        // Mirrors the top-colour case, with the bottom colour re-read instead.
                        case "MatrixGraphBackgroundBottomColor":
                            MatrixDataViewModel.MatrixGraphBackgroundBottomColor = ReadColorSetting("MatrixGraphBackgroundBottomColor");
                            gradientBrush = new LinearGradientBrush(
                                  MatrixDataViewModel.MatrixGraphBackgroundTopColor.Color,
                                   MatrixDataViewModel.MatrixGraphBackgroundBottomColor.Color,
                                    new global::System.Windows.Point(0, 0),
                                     new global::System.Windows.Point(0, 1));

                            if (matrixPointerChart.Background != gradientBrush &&
                                matrixPointerChart.Background != MatrixDataViewModel.MatrixGraphLockColor)
                            {
                                matrixPointerChart.Background = gradientBrush;
                            }

                            break;
                        case "MatrixGraphLockColor":
                            MatrixDataViewModel.MatrixGraphLockColor = ReadColorSetting("MatrixGraphLockColor");
                            break;
                        case "MatrixGraphMajorStrokeColor":
                            MatrixDataViewModel.MatrixGraphMajorStrokeColor = ReadColorSetting("MatrixGraphMajorStrokeColor");
                            break;
                        case "MatrixCubeHighColor":
                            MatrixDataViewModel.MatrixCubeHighColor = ReadColorSetting("MatrixCubeHighColor");
                            break;
                        case "MatrixCubeLowColor":
                            MatrixDataViewModel.MatrixCubeLowColor = ReadColorSetting("MatrixCubeLowColor");
                            break;
                        case "MatrixCubeStrokeThickness":
                            MatrixDataViewModel.MatrixCubeStrokeThickness = ReadDoubleSetting("MatrixCubeStrokeThickness");
                            break;
                        case "MatrixCubeBackgroundColor":
                            MatrixDataViewModel.MatrixCubeBackgroundColor = ReadColorSetting("MatrixCubeBackgroundColor");
                            break;
                        case "MatrixCubeWireFrameColor":
                            MatrixDataViewModel.MatrixCubeWireFrameColor = ReadColorSetting("MatrixCubeWireFrameColor");
                            break;
                        case "MatrixCubeLabelForeground":
                            MatrixDataViewModel.MatrixCubeLabelForeground = ReadColorSetting("MatrixCubeLabelForeground");
                            break;
                        case "MatrixCubeStrokeColor":
                            MatrixDataViewModel.MatrixCubeStrokeColor = ReadColorSetting("MatrixCubeStrokeColor");
                            break;
                    }
                }



            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }


        /// <summary>
        /// The setting is expected as comma-separated decimal red, green and blue values, for
        /// example "255,128,0", which gives R=255, G=128, B=0. Each part goes through
        /// Convert.ToByte, so a value outside 0 to 255 throws OverflowException. Fewer than three
        /// parts throws IndexOutOfRangeException. Parts after the third are ignored.
        /// </summary>
        private SolidColorBrush ReadColorSetting(string settingName)
        {
            string[] hslBrush = ConfigurationMethods.RetrieveSettings(settingName, TypeCode.String).ToString().Split(',');

            return new SolidColorBrush(Color.FromRgb(Convert.ToByte(hslBrush[0]), Convert.ToByte(hslBrush[1]), Convert.ToByte(hslBrush[2])));
        }

        /// <summary>
        /// Parsed with the invariant culture, so the stored value must use a dot as its decimal
        /// separator (for example "1.5") whatever the machine's locale.
        /// </summary>
        private double ReadDoubleSetting(string settingName)
        {
            return Convert.ToDouble(ConfigurationMethods.RetrieveSettings(settingName, TypeCode.String).ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The setting is read as an integer code from 0 to 15, and each code maps to one
        /// FontWeights member. Any other integer falls back to Normal. A non-numeric value throws
        /// FormatException to the caller.
        /// </summary>
        private FontWeight ReadFontWeightSetting()
        {
            switch (Convert.ToInt32(ConfigurationMethods.RetrieveSettings("MatrixGridFontWeight", TypeCode.String).ToString()))
            {
                case 0:
                    return FontWeights.Black;
                case 1:
                    return FontWeights.Bold;
                case 2:
                    return FontWeights.DemiBold;
                case 3:
                    return FontWeights.ExtraBlack;
                case 4:
                    return FontWeights.ExtraBold;
                case 5:
                    return FontWeights.ExtraLight;
                case 6:
                    return FontWeights.Heavy;
                case 7:
                    return FontWeights.Light;
                case 8:
                    return FontWeights.Medium;
                case 9:
                    return FontWeights.Normal;
                case 10:
                    return FontWeights.Regular;
                case 11:
                    return FontWeights.SemiBold;
                case 12:
                    return FontWeights.Thin;
                case 13:
                    return FontWeights.UltraBlack;
                case 14:
                    return FontWeights.UltraBold;
                case 15:
                    return FontWeights.UltraLight;
                default:
                    return FontWeights.Normal;
            }
        }

        /// <summary>
        /// The parameters are stored first, then the view model is filled, then the axis values are
        /// derived from the matrix size, the mode and maxY. CreateDataPoints and the mode setters
        /// run last, because they read MatrixSize, MatrixMode, MultiplyDivide and TuneMode.
        /// </summary>
        public void BindMatrixControl(byte[] matrixBytes, double maxY, double maxZ, double minZ, double intervalZ, string xTitle,
             string yTitle, string zTitle, int matrixTuningModeIndex, bool isRealTimeEnabled, bool isMouseEnabled, bool showAllLines,
              int matrixRPMResolution, bool isMetric, double cellIncrementValue, Action<byte[]> writeMatrixCallback, Action forceEasyTuneModeMatrixCallback,
               string cellFormat, ApplicationHotKeys applicationSystemKeys, Action<ContextMenu> setButtonContextMenu, int multiplyDivide, int matrixMode,
                string gridWidthConfigurationPropertyName, string visualWidthConfigurationPropertyName, string cubeHeightConfigurationPropertyName,
               string graphHeightConfigurationPropertyName, string showTimingIntervalsConfigurationPropertyName, string visualModeConfigurationPropertyName,
              string tuneModeConfigurationPropertyName, string matrixScalePropertyName, Action updateTuningEnableMouseCallback, Action exportToExcelMatrixCallback, 
              Action importExcelMatrixCallback)
        {
            try
            {
                // BindingMatrix and pauseRealTime stay true while binding runs. They are cleared
                // after the try/catch, so they are reset even when binding fails partway.
                this.MatrixBytes = matrixBytes;
                BindingMatrix = true;
                pauseRealTime = true;
                // The matrix is treated as square, so its side is the rounded square root of the
                // byte count. For example, 64 bytes gives 8 and 256 bytes gives 16.
                MatrixDataViewModel.MatrixSize = Convert.ToInt32(Math.Sqrt(matrixBytes.Length));
                GridWidthConfigurationPropertyName = gridWidthConfigurationPropertyName;
                VisualWidthConfigurationPropertyName = visualWidthConfigurationPropertyName;
                CubeHeightConfigurationPropertyName = cubeHeightConfigurationPropertyName;
                GraphHeightConfigurationPropertyName = graphHeightConfigurationPropertyName;
                ShowTimingIntervalsConfigurationPropertyName = showTimingIntervalsConfigurationPropertyName;
                VisualModeConfigurationPropertyName = visualModeConfigurationPropertyName;
                TuneModeConfigurationPropertyName = tuneModeConfigurationPropertyName;
                MatrixScalePropertyName= matrixScalePropertyName;
                UpdateTuningEnableMouseCallback = updateTuningEnableMouseCallback;
                ExportToExcelMatrixCallback = exportToExcelMatrixCallback;
                ImportExcelMatrixCallback = importExcelMatrixCallback;

                // The four surface charts are detached from their old sources before the data
                // points are rebuilt below.
                matrixDataSurfaceChart.ItemsSource = null;
                matrixIndicatorXSurfaceChart.ItemsSource = null;
                matrixIndicatorYSurfaceChart.ItemsSource = null;
                matrixSelectedSurfaceChart.ItemsSource = null;

                // DataContext must be a MatrixViewModel. Any other type throws
                // InvalidCastException, which the catch logs, and the rest of the binding is
                // skipped.
                MatrixDataViewModel = (MatrixViewModel)DataContext;
                WriteMatrixCallback = writeMatrixCallback;
                ForceEasyTuneModeMatrixCallback = forceEasyTuneModeMatrixCallback;
                // The host's callback receives this control's context menu so it can attach it to
                // its own button.
                setButtonContextMenu(matrixContextMenu);
                ApplicationSystemKeys = applicationSystemKeys;
                MatrixDataViewModel.MatrixRPMResolution = matrixRPMResolution;
                MatrixDataViewModel.MatrixMode = matrixMode;

                MatrixDataViewModel.MultiplyDivide = multiplyDivide;
                MatrixDataViewModel.CellFormat = cellFormat;
                MatrixDataViewModel.MaxCellValue = maxZ;
                MatrixDataViewModel.ZAxisTitle = zTitle;
                MatrixDataViewModel.ZAxisInterval = intervalZ;
                // Display and tuning preferences come from configuration under the property names
                // the caller passed in, not from the method's own parameters.
                MatrixDataViewModel.ShowIntervals = Convert.ToBoolean(ConfigurationMethods.RetrieveSettings(showTimingIntervalsConfigurationPropertyName, TypeCode.Boolean));

                MatrixDataViewModel.VisualMode = ConfigurationMethods.RetrieveSettings(VisualModeConfigurationPropertyName, TypeCode.String);

                MatrixDataViewModel.TuneMode = ConfigurationMethods.RetrieveSettings(TuneModeConfigurationPropertyName, TypeCode.String);
                MatrixDataViewModel.RealTimeActive = isRealTimeEnabled;
                MatrixDataViewModel.IsMouseEnabled = isMouseEnabled;
                MatrixDataViewModel.ShowAllLines = showAllLines;
                MatrixDataViewModel.IsMetric = isMetric;
                MatrixDataViewModel.MaxCellValue = maxZ;
                MatrixDataViewModel.MinCellValue = 0;
                MatrixDataViewModel.CellIncrementValue = cellIncrementValue;
                MatrixDataViewModel.ColIndex = 0;
                MatrixDataViewModel.RowIndex = 0;

                // The y-axis title is compared case-insensitively after trimming, so "TPS" or "
                // tps " also marks the matrix as a TPS matrix. A null title would throw.
                if (yTitle.ToLower().Trim() != "tps")
                {
                    MatrixDataViewModel.IsTpsMatrix = false;
                }
                else
                {
                    MatrixDataViewModel.IsTpsMatrix = true;
                }

                // In mode 0, X is the RPM axis and Y the load axis. Any other mode swaps them, and
                // the swap appears again in the titles and the chart ranges below.
                if (MatrixDataViewModel.MatrixMode == 0)
                {
                    // An eight-by-eight matrix spaces its RPM columns twice as far apart. For a
                    // matrix of any other size, for example resolution 250 and size 16, the
                    // interval is 250 and MaxX is 250 × 15 = 3750. The last column sits at (size −
                    // 1) intervals because the first is at zero.
                    if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                    {
                        MatrixDataViewModel.XAxisInterval = MatrixDataViewModel.MatrixRPMResolution * 2;
                        MatrixDataViewModel.MaxX = MatrixDataViewModel.MatrixRPMResolution * 2 * (MatrixDataViewModel.MatrixSize - 1);
                    }
                    else
                    {
                        MatrixDataViewModel.XAxisInterval = MatrixDataViewModel.MatrixRPMResolution;
                        MatrixDataViewModel.MaxX = MatrixDataViewModel.MatrixRPMResolution * (MatrixDataViewModel.MatrixSize - 1);
                    }

                    // For a TPS matrix maxY is used as given. Otherwise it is divided by 10, and
                    // when the display is not metric it is then converted with
                    // CalculationMethods.ToPSI.
                    if (MatrixDataViewModel.IsTpsMatrix)
                    {
                        MatrixDataViewModel.MaxY = maxY;
                    }
                    else
                    {
                        if (MatrixDataViewModel.IsMetric)
                        {
                            MatrixDataViewModel.MaxY = maxY / 10;
                        }
                        else
                        {
                            MatrixDataViewModel.MaxY = CalculationMethods.ToPSI(maxY / 10);
                        }
                    }

                    // The interval divides MaxY by the full matrix size, not by size − 1. For
                    // example, MaxY 200 on a 16-wide matrix gives 12.5.
                    MatrixDataViewModel.YAxisInterval = MatrixDataViewModel.MaxY / MatrixDataViewModel.MatrixSize;

                    MatrixDataViewModel.XAxisTitle = xTitle;
                    MatrixDataViewModel.YAxisTitle = yTitle;

                    // The chart ranges here are fixed values, independent of the matrix: X from
                    // −500 to 500 in steps of 100, and Y from −8 to 8 in steps of 2.
                    MatrixDataViewModel.ChartMaxXAxis = 500;
                    MatrixDataViewModel.ChartMinXAxis = -500;
                    MatrixDataViewModel.ChartIntervalXAxis = 100;
                    MatrixDataViewModel.ChartMaxYAxis = 8;
                    MatrixDataViewModel.ChartMinYAxis = -8;
                    MatrixDataViewModel.ChartIntervalYAxis = 2;
                    MatrixDataViewModel.ChartXAxisOverLayValue = 0;
                    MatrixDataViewModel.ChartYAxisOverLayValue = 0;
                }
                else
                {
                    // Non-zero mode: the RPM spacing goes to the Y axis, using the same
                    // eight-by-eight doubling as mode 0.
                    if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                    {
                        MatrixDataViewModel.YAxisInterval = MatrixDataViewModel.MatrixRPMResolution * 2;
                    }
                    else
                    {
                        MatrixDataViewModel.YAxisInterval = MatrixDataViewModel.MatrixRPMResolution;
                    }

                    // The load maximum goes to X here, with the same TPS, metric and PSI rules as
                    // mode 0.
                    if (MatrixDataViewModel.IsTpsMatrix)
                    {
                        MatrixDataViewModel.MaxX = maxY;
                    }
                    else
                    {
                        if (MatrixDataViewModel.IsMetric)
                        {
                            MatrixDataViewModel.MaxX = maxY / 10;
                        }
                        else
                        {
                            MatrixDataViewModel.MaxX = CalculationMethods.ToPSI(maxY / 10);
                        }
                    }

                    MatrixDataViewModel.XAxisInterval = MatrixDataViewModel.MaxX / MatrixDataViewModel.MatrixSize;

                    // MaxY takes the RPM maximum that mode 0 gives to MaxX, with the same formula.
                    if (MatrixDataViewModel.MatrixSize == (int)MatrixSizeTypeEnum.EightByEight)
                    {
                        MatrixDataViewModel.MaxY = MatrixDataViewModel.MatrixRPMResolution * 2 * (MatrixDataViewModel.MatrixSize - 1);
                    }
                    else
                    {
                        MatrixDataViewModel.MaxY = MatrixDataViewModel.MatrixRPMResolution * (MatrixDataViewModel.MatrixSize - 1);
                    }

                    // The titles are swapped to match the swapped axes.
                    MatrixDataViewModel.XAxisTitle = yTitle;
                    MatrixDataViewModel.YAxisTitle = xTitle;

                    // The fixed chart ranges are swapped from mode 0: X from −8 to 8 and Y from
                    // −500 to 500.
                    MatrixDataViewModel.ChartMaxXAxis = 8;
                    MatrixDataViewModel.ChartMinXAxis = -8;
                    MatrixDataViewModel.ChartIntervalXAxis = 2;
                    MatrixDataViewModel.ChartMaxYAxis = 500;
                    MatrixDataViewModel.ChartMinYAxis = -500;
                    MatrixDataViewModel.ChartIntervalYAxis = 100;
                    MatrixDataViewModel.ChartXAxisOverLayValue = 0;
                    MatrixDataViewModel.ChartYAxisOverLayValue = 0;

                }

                // These calls must come after the axis and mode values above. CreateDataPoints
                // lays out bytes by MatrixMode and MatrixSize. SetMatrixTuningMode reads TuneMode,
                // which was set earlier in this method.
                CreateDataPoints(matrixBytes);
                SetMatrixTuningMode(matrixTuningModeIndex);
                SetMatrixVisualMode();
                SetMatrixTuneMode();

                // The starting cell is column 1, row size − 1. That is where CreateDataPoints
                // places byte 0 in either mode.
                MatrixDataViewModel.ColIndex = 1;
                MatrixDataViewModel.RowIndex = MatrixDataViewModel.MatrixSize - 1;

                matrixVerticalSplitterGrid.ColumnDefinitions[0].Width =
                    new GridLength(Convert.ToDouble(ConfigurationMethods.RetrieveSettings(GridWidthConfigurationPropertyName, TypeCode.Double).ToString().Replace("*", "")), GridUnitType.Star);
                matrixVerticalSplitterGrid.ColumnDefinitions[1].Width =
                    new GridLength(Convert.ToDouble(ConfigurationMethods.RetrieveSettings(VisualWidthConfigurationPropertyName, TypeCode.Double).ToString().Replace("*", "")), GridUnitType.Star);
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }

            pauseRealTime = false;
            BindingMatrix = false;
        }

        /// <summary>
        /// Each byte becomes one DataPoint3D with column, row, the byte divided by MultiplyDivide,
        /// and its position in the byte array. Columns run from 1 to size and rows from size − 1
        /// down to 0. With MultiplyDivide 10, a byte of 200 gives 20.0. A MultiplyDivide of zero
        /// gives infinity, or NaN for a zero byte, rather than an exception.
        /// </summary>
        public void CreateDataPoints(byte[] matrixBytes)
        {
            try
            {
                MatrixData = new List<DataPoint3D>();
                int row = MatrixDataViewModel.MatrixSize - 1;
                int column = 1;
                int index = 0;

                // Mode 0 is column-major: each column is filled from the top row downward. For
                // size 8, index 0 is (1,7), index 7 is (1,0) and index 8 is (2,7).
                if (MatrixDataViewModel.MatrixMode == 0)
                {
                    foreach (byte p in matrixBytes)
                    {
                        MatrixData.Add(new DataPoint3D(
                            column, 
                            row,
                            p / Convert.ToDouble(MatrixDataViewModel.MultiplyDivide),index));
                        row--;
                        // Once row 0 has been filled, the row wraps back to the top and the column
                        // advances.
                        if (row < 0)
                        {
                            row = MatrixDataViewModel.MatrixSize - 1;
                            column++;
                        }
                        index++;
                    }
                }
                else
                {
                    // Any other mode is row-major: each row is filled left to right, starting from
                    // the top row. For size 8, index 0 is (1,7), index 7 is (8,7) and index 8 is
                    // (1,6).
                    foreach (byte p in matrixBytes)
                    {
                        MatrixData.Add(new DataPoint3D(
                            column,
                            row,
                            p / Convert.ToDouble(MatrixDataViewModel.MultiplyDivide),index));
                        column++;
                        if (column > MatrixDataViewModel.MatrixSize)
                        {
                            column = 1;
                            row--;
                        }
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns null when no data has been created, when either coordinate is not a whole
        /// number, or when it lies outside columns 1 to size and rows 0 to size − 1.
        /// </summary>
        private DataPoint3D GetMatrixPoint(double x, double y)
        {
            if (MatrixData == null) return null;

            int matrixSize = MatrixDataViewModel.MatrixSize;

            // X and Y are valid only if they are whole numbers and are within matrix bounds.
            if (x != Math.Floor(x) || y != Math.Floor(y) || x < 1 || x > matrixSize || y < 0 || y > matrixSize - 1)
            {
                return null;
            }

            int xi = (int)x;
            int yi = (int)y;
            int pointIndex;

            // These formulas invert the layouts in CreateDataPoints. For size 8 in mode 0, (2,7)
            // gives (2 − 1) × 8 + (7 − 7) = 8. In the row-major mode, (1,6) gives (7 − 6) × 8 + 0
            // = 8.
            if (MatrixDataViewModel.MatrixMode == 0)
            {
                pointIndex = ((xi - 1) * matrixSize) + ((matrixSize - 1) - yi);
            }
            else
            {
                pointIndex = ((matrixSize - 1) - yi) * matrixSize + (xi - 1);
            }

            // The computed slot is used only if it exists and holds the requested coordinates.
            // That check guards against a list whose layout does not match the current mode.
            if ((pointIndex < MatrixData.Count) && (MatrixData[pointIndex].X == x) && (MatrixData[pointIndex].Y == y)) {
                return MatrixData[pointIndex];
            }
            
            // The indexing fast-path failed, so fall back to searching.
            return MatrixData.Find(p => (p.X == x && p.Y == y));
        }

        /// <summary>
        /// Returns the point whose stored Index matches. It first tries the same list position,
        /// then falls back to a linear search, and returns null if nothing matches or no data
        /// exists.
        /// </summary>
        private DataPoint3D GetMatrixPointByIndex(int index)
        {
            if (MatrixData == null) return null;

            if ((index >= 0) && (index < MatrixData.Count) && (MatrixData[index].Index == index)) {
                return MatrixData[index];
            }

            return MatrixData.Find(p => p.Index == index);
        }

        /// <summary>
        /// The value is written to both the view model and the z axis of the 3D surface, so the
        /// stored maximum and the surface axis stay in step.
        /// </summary>
        public void SetMatrixMaxZValue(double value)
        {
            try
            {
                MatrixDataViewModel.MaxCellValue = value;
                zAxisScatterSurface3D.MaximumValue = value;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        public void UpdateKeys(ApplicationHotKeys applicationSystemKeys)
        {
            try
            {
                ApplicationSystemKeys = applicationSystemKeys;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Only the view model property is set here. The axis interval and maximum that
        /// BindMatrixControl derived from the resolution are not recalculated by this method.
        /// </summary>
        public void SetMatrixRPMResolution(int rpmResolution)
        {
            try
            {
                MatrixDataViewModel.MatrixRPMResolution = rpmResolution;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        public void SetCellIncrementValue(double value)
        {
            try
            {
                MatrixDataViewModel.CellIncrementValue = value;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

    /// <summary>
    /// The grid's selection is cleared before the new mode is applied. Then keyboard focus goes to
    /// the chart when TuneMode is "graph", in any letter case, and to the grid otherwise.
    /// </summary>
    public void SetMatrixTuningMode(int index)
    {
      try
      {
        MatrixDataViewModel.TuningMatrixIndex = index;
        matrixGrid.ExecuteCommand(DataPresenterCommands.ClearAllSelected);

        if (MatrixDataViewModel.TuneMode.ToLower() == "graph")
        {
          matrixChart.Focus();
        }
        else
        {
          // For indexes 6 and 7, the active grid cell, if one exists, is put back into the
          // selection that was just cleared.
          if (index == 7 || index == 6)
          {
            if (matrixGrid.ActiveCell != null)
            {
              matrixGrid.SelectedItems.Cells.Add(matrixGrid.ActiveCell);
            }
          }

          SetSelectedCubeItems(0, 0);
          matrixGrid.Focus();
        }
      }
      catch (Exception ex)
      {
        TuningFactory.LogError(ex.ToString());
      }
    }
  }
}
