/*
 * Shows a dialog for editing two integer calibration settings, a range gain and an optional zero
 * offset, next to a live fuel-pressure readout. The constructor gets the callbacks, bounds and
 * current values, clamps each value into its bounds and passes any clamped value straight back
 * through its update callback. After construction, mouse-capture loss, key release and wheel input
 * on each spinner send its value out through the matching callback. Closing the window runs the
 * close callback. Other code feeds the readout through updateRealTimeValue.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.Methods;

namespace TuningLibrary.BL.SharedControls.Calibration
{
    /// <summary>
    /// Interaction logic for FuelCalibration.xaml
    /// </summary>
    public partial class FuelCalibration : Window
    {
        /// <summary>
        /// Runs from Window_Closed, so it fires however the window is closed, not only from the OK
        /// button.
        /// </summary>
        private System.Action CloseCalibrateDialogCallback;
        private System.Action<int> UpdateRangeGainCallback;
        private System.Action<int> UpdateZeroOffsetCallback;
        /// <summary>
        /// Set only as the last step of a constructor that does not throw. Until then the change
        /// handlers report nothing, so a failed setup never sends values out.
        /// </summary>
        private bool LoadCompleted;

        public FuelCalibration(System.Action closeCalibrateDialogCallback, System.Action<int> updateRangeGainCallback, System.Action<int> updateZeroOffsetCallback, int minRangeGain, int maxRangeGain, int rangeGainValue, int minZeroOffsetValue, int maxZeroOffsetValue, int zeroOffsetValue, string language)
        {
            try
            {
                InitializeComponent();
                Resources.MergedDictionaries.Add(ConfigurationMethods.GetLanguageDictionary(language));
                CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                UpdateZeroOffsetCallback = updateZeroOffsetCallback;
                UpdateRangeGainCallback = updateRangeGainCallback;
                rangeGainNumericUpDown.Minimum = minRangeGain;
                rangeGainNumericUpDown.Maximum = maxRangeGain;
                // A value outside the bounds is clamped and reported at once. For example, with
                // bounds 0 to 100 and an incoming 120, the box shows 100 and the callback receives
                // 100. An in-range value is shown without calling back.
                if (rangeGainValue < rangeGainNumericUpDown.Minimum)
                {
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Minimum;
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
                else
                if (rangeGainValue > rangeGainNumericUpDown.Maximum)
                {
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Maximum;
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
                else
                {
                    rangeGainNumericUpDown.Value = rangeGainValue;
                }
                // When both zero-offset bounds are 0xFF the spinner is collapsed, and its range
                // and value are left as they are.
                if(minZeroOffsetValue == 0xFF && maxZeroOffsetValue == 0xFF) 
                {
                    zeroOffsetNumericUpDown.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    zeroOffsetNumericUpDown.Visibility = System.Windows.Visibility.Visible;
                    zeroOffsetNumericUpDown.Minimum = minZeroOffsetValue;
                    zeroOffsetNumericUpDown.Maximum = maxZeroOffsetValue;
                    if (zeroOffsetValue < zeroOffsetNumericUpDown.Minimum)
                    {
                        zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Minimum;
                        UpdateZeroOffsetCallback(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                    }
                    else
                    if (zeroOffsetValue > zeroOffsetNumericUpDown.Maximum)
                    {
                        zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Maximum;
                        UpdateZeroOffsetCallback(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                    }
                    else
                    {
                        zeroOffsetNumericUpDown.Value = zeroOffsetValue;
                    }
                }
                // Focus goes to the range-gain box even when the zero-offset box is visible.
                rangeGainNumericUpDown.Focus();
                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the window can still open with LoadCompleted false
                // and edits will not be reported.
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            CloseCalibrateDialogCallback();
        }

        /// <summary>
        /// Dispatcher.Invoke lets a non-UI thread call this. The call waits until the UI thread has
        /// set the label. N2 gives two decimals in the current culture, so 3.456 shows as "3.46".
        /// The unit is chosen by the flag, and this text does not come from the language
        /// dictionary.
        /// </summary>
        public void updateRealTimeValue(double value, bool isMetricUnits)
        {
            try
            {
                if (isMetricUnits)
                {
                    realTimeValueLabel.Dispatcher.Invoke(() =>
                    {
                        realTimeValueLabel.Content = "Fuel Pressure: " + value.ToString("N2") + " BAR";
                    });
                }
                else
                {
                    realTimeValueLabel.Dispatcher.Invoke(() =>
                    {
                        realTimeValueLabel.Content = "Fuel Pressure: " + value.ToString("N2") + " PSI";
                    });
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void rangeGainNumericUpDownValueChanged()
        {
            try
            {
                if (LoadCompleted && rangeGainNumericUpDown.Value != null)
                {
                    // Convert.ToInt32 rounds a typed fraction to even at .5, so 2.5 gives 2 and
                    // 3.5 gives 4. An empty box (null Value) is not reported.
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same rounding and null rule as the range-gain handler.
        /// </summary>
        private void zeroOffsetNumericUpDownValueChanged()
        {
            try
            {
                if (LoadCompleted && zeroOffsetNumericUpDown.Value != null)
                {
                    UpdateZeroOffsetCallback(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// These input handlers report whatever Value holds when the mouse capture ends, a key is
        /// released or the wheel turns. Every key release triggers a report.
        /// </summary>
        private void rangeGainNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            rangeGainNumericUpDownValueChanged();
        }

        private void rangeGainNumericUpDown_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            rangeGainNumericUpDownValueChanged();
        }

        /// <summary>
        /// The step happens only if it stays inside the bounds and is not clamped. With Value 9,
        /// Increment 2 and Maximum 10, 11 exceeds 10 and Value stays at 9. A null Value makes both
        /// comparisons false, so nothing changes.
        /// </summary>
        private void rangeGainNumericUpDown_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Any positive delta, even one smaller than a notch, steps up; a negative one steps
            // down.
            if (e.Delta > 0)
            {
                if (rangeGainNumericUpDown.Value + rangeGainNumericUpDown.Increment <= rangeGainNumericUpDown.Maximum)
                {
                    rangeGainNumericUpDown.Value += rangeGainNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if (rangeGainNumericUpDown.Value - rangeGainNumericUpDown.Increment >= rangeGainNumericUpDown.Minimum)
                {
                    rangeGainNumericUpDown.Value -= rangeGainNumericUpDown.Increment;
                }
            }
            // The callback runs even when no step was taken, so an unchanged value can be reported
            // again.
            rangeGainNumericUpDownValueChanged();
            // Marking the event handled keeps the control's own wheel handling from adding a
            // second step.
            e.Handled = true;
        }

        private void zeroOffsetNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            zeroOffsetNumericUpDownValueChanged();
        }

        private void zeroOffsetNumericUpDown_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            zeroOffsetNumericUpDownValueChanged();
        }

        /// <summary>
        /// Mirrors the range-gain wheel handler with the zero-offset bounds and increment.
        /// </summary>
        private void zeroOffsetNumericUpDown_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (zeroOffsetNumericUpDown.Value + zeroOffsetNumericUpDown.Increment <= zeroOffsetNumericUpDown.Maximum)
                {
                    zeroOffsetNumericUpDown.Value += zeroOffsetNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if (zeroOffsetNumericUpDown.Value - zeroOffsetNumericUpDown.Increment >= zeroOffsetNumericUpDown.Minimum)
                {
                    zeroOffsetNumericUpDown.Value -= zeroOffsetNumericUpDown.Increment;
                }
            }
            zeroOffsetNumericUpDownValueChanged();
            e.Handled = true;
        }
    }
}
