/*
 * A WPF dialog for editing two stored integer calibration values: an NTC resistance and an
 * optional hot calibration temperature. Each sits in a numeric up-down in display units. NTC is
 * shown as the stored value divided by ten. Hot calibration is shown as the stored value minus 100
 * in °C, or that Celsius value converted to °F. The constructor and Rebind clamp incoming values
 * into their limits and push any clamped value back through its callback. Key, mouse-capture and
 * wheel handlers turn later edits back into stored units and report them through the same
 * callbacks.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace TuningLibrary.BL.SharedControls.Calibration
{
    public partial class AirTemperatureCalibration : Window
    {
        /// <summary>
        /// Supplied by the caller; the two Action&lt;int&gt; callbacks always receive stored units,
        /// never the numbers shown in the boxes.
        /// </summary>
        private Action CloseCalibrateDialogCallback;
        private Action<int> UpdateNTCResistanceCallback;
        private Action<int> UpdateHotCalibrationCallback;
        /// <summary>
        /// Set only in the constructor, since Rebind takes no unit argument; a Rebind keeps the
        /// unit chosen when the dialog was created.
        /// </summary>
        private bool IsMetric = true;

        /// <summary>
        /// Stored NTC integers are divided by this for display and multiplied back for reports, so
        /// a stored 235 appears as 23.5.
        /// </summary>
        private const int ntc_resistance_multiplier = 10;
        /// <summary>
        /// Stored hot calibration is the Celsius value plus this offset, so a stored 180 shows as
        /// 80 °C and a shown 80 °C reports 180.
        /// </summary>
        private const int hot_calibration_offset = 100;

        /// <summary>
        /// Gates the two ValueChanged methods so nothing is reported before setup finishes. If the
        /// constructor throws before the end, it stays false and user edits are never reported.
        /// </summary>
        private bool LoadCompleted = false;

        /// <summary>
        /// All limits and values arrive in stored units. Only an out-of-range value triggers a
        /// callback here, carrying the clamped result. An in-range value is displayed without being
        /// reported. Exceptions are logged and swallowed, which can leave the dialog partly set up.
        /// </summary>
        public AirTemperatureCalibration(Action closeCalibrateDialogCallback, Action<int> updateNTCResistanceCallback, Action<int> updateHotCalibrationCallback, int minNTCResistance, int maxNTCResistance, int ntcResistanceValue, int minHotCalibrationValue, int maxHotCalibrationValue, int hotCalibrationValue, bool isMetric)
        {
            try
            {
                InitializeComponent();

                CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                UpdateNTCResistanceCallback = updateNTCResistanceCallback;
                UpdateHotCalibrationCallback = updateHotCalibrationCallback;
                IsMetric = isMetric;

                // Bounds are converted to display units the same way as the value, so stored
                // limits 100 and 500 become 10 and 50.
                ntcResistanceNumericUpDown.Minimum = Convert.ToDecimal(minNTCResistance) / ntc_resistance_multiplier;
                ntcResistanceNumericUpDown.Maximum = Convert.ToDecimal(maxNTCResistance) / ntc_resistance_multiplier;

                // Example: with limits 100..500, an incoming 80 shows 10 and reports 100, and an
                // incoming 600 shows 50 and reports 500. The caller's stored value then matches
                // what is displayed.
                if (ntcResistanceValue < minNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(minNTCResistance) / ntc_resistance_multiplier;
                    UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntc_resistance_multiplier));
                }
                else if (ntcResistanceValue > maxNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(maxNTCResistance) / ntc_resistance_multiplier;
                    UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntc_resistance_multiplier));
                }
                else
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(ntcResistanceValue) / ntc_resistance_multiplier;
                }

                // Both limits being 255 collapses only the hot calibration box. No hot value is
                // set or reported, and the later handlers still see whatever Value the box already
                // holds.
                if (minHotCalibrationValue == 255 && maxHotCalibrationValue == 255)
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Visible;

                    if (IsMetric == true)
                    {
                        valueTypeNameLabel.Content = "°C";

                        // Celsius bounds are the stored limits minus the offset, so limits 150 and
                        // 250 give a range of 50 to 150.
                        hotCalibrationNumericUpDown.Minimum = minHotCalibrationValue - hot_calibration_offset;
                        hotCalibrationNumericUpDown.Maximum = maxHotCalibrationValue - hot_calibration_offset;

                        // The comparison uses stored units, before the offset is removed, so it
                        // matches the limits the caller passed in.
                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = minHotCalibrationValue - hot_calibration_offset;
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(hotCalibrationNumericUpDown.Value) + hot_calibration_offset);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = maxHotCalibrationValue - hot_calibration_offset;
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(hotCalibrationNumericUpDown.Value) + hot_calibration_offset);
                        }
                        else
                        {
                            hotCalibrationNumericUpDown.Value = hotCalibrationValue - hot_calibration_offset;
                        }
                    }
                    else
                    {
                        valueTypeNameLabel.Content = "°F";

                        // Fahrenheit bounds come from first removing the offset and then
                        // converting the Celsius result with ToDegreesFerenheit.
                        hotCalibrationNumericUpDown.Minimum = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - hot_calibration_offset));
                        hotCalibrationNumericUpDown.Maximum = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - hot_calibration_offset));

                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - hot_calibration_offset));
                            // The clamped value is reported by converting the shown Fahrenheit
                            // number back with ToDegreesCelcius, rounding it through
                            // Convert.ToInt32 and then adding the offset. The report therefore
                            // comes from the displayed number, not straight from the stored limit.
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesCelcius(Convert.ToDouble(hotCalibrationNumericUpDown.Value))) + hot_calibration_offset);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - hot_calibration_offset));
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesCelcius(Convert.ToDouble(hotCalibrationNumericUpDown.Value))) + hot_calibration_offset);
                        }
                        else
                        {
                            // An in-range value is displayed in Fahrenheit and not reported.
                            hotCalibrationNumericUpDown.Value = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(hotCalibrationValue - hot_calibration_offset));
                        }
                    }
                }

                // LoadCompleted is set last, so only edits made after every box holds its value
                // reach the callbacks.
                ntcResistanceNumericUpDown.Focus();
                LoadCompleted = true;
            }
            catch (Exception exc)
            {
                TuningLibrary.BL.Factories.Tuning.TuningFactory.LogError(exc.ToString());
            }
        }

        /// <summary>
        /// Repeats the constructor's clamping and display logic with new limits and values, using
        /// the unit fixed at construction. It leaves LoadCompleted unchanged and, like the
        /// constructor, reports only values it had to clamp.
        /// </summary>
        public void Rebind(int minNTCResistance, int maxNTCResistance, int ntcResistanceValue, int minHotCalibrationValue, int maxHotCalibrationValue, int hotCalibrationValue)
        {
            try
            {
                ntcResistanceNumericUpDown.Minimum = Convert.ToDecimal(minNTCResistance) / ntc_resistance_multiplier;
                ntcResistanceNumericUpDown.Maximum = Convert.ToDecimal(maxNTCResistance) / ntc_resistance_multiplier;

                if (ntcResistanceValue < minNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(minNTCResistance) / ntc_resistance_multiplier;
                    UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntc_resistance_multiplier));
                }
                else if (ntcResistanceValue > maxNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(maxNTCResistance) / ntc_resistance_multiplier;
                    UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntc_resistance_multiplier));
                }
                else
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(ntcResistanceValue) / ntc_resistance_multiplier;
                }

                // A later Rebind with limits other than 255 makes the collapsed box visible again.
                if (minHotCalibrationValue == 255 && maxHotCalibrationValue == 255)
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Visible;

                    if (IsMetric == true)
                    {
                        valueTypeNameLabel.Content = "°C";

                        hotCalibrationNumericUpDown.Minimum = minHotCalibrationValue - hot_calibration_offset;
                        hotCalibrationNumericUpDown.Maximum = maxHotCalibrationValue - hot_calibration_offset;

                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = minHotCalibrationValue - hot_calibration_offset;
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(hotCalibrationNumericUpDown.Value) + hot_calibration_offset);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = maxHotCalibrationValue - hot_calibration_offset;
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(hotCalibrationNumericUpDown.Value) + hot_calibration_offset);
                        }
                        else
                        {
                            hotCalibrationNumericUpDown.Value = hotCalibrationValue - hot_calibration_offset;
                        }
                    }
                    else
                    {
                        valueTypeNameLabel.Content = "°F";

                        hotCalibrationNumericUpDown.Minimum = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - hot_calibration_offset));
                        hotCalibrationNumericUpDown.Maximum = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - hot_calibration_offset));

                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - hot_calibration_offset));
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesCelcius(Convert.ToDouble(hotCalibrationNumericUpDown.Value))) + hot_calibration_offset);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            hotCalibrationNumericUpDown.Value = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - hot_calibration_offset));
                            UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesCelcius(Convert.ToDouble(hotCalibrationNumericUpDown.Value))) + hot_calibration_offset);
                        }
                        else
                        {
                            hotCalibrationNumericUpDown.Value = Convert.ToDecimal(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesFerenheit(hotCalibrationValue - hot_calibration_offset));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                TuningLibrary.BL.Factories.Tuning.TuningFactory.LogError(exc.ToString());
            }
        }

        /// <summary>
        /// Shared reporting path for every NTC edit route: key release, loss of mouse capture and
        /// the wheel. None of these check whether the value actually changed, so the same value can
        /// be reported more than once.
        /// </summary>
        private void ntcResistanceNumericUpDownValueChanged()
        {
            try
            {
                if (LoadCompleted == true && ntcResistanceNumericUpDown.Value != null)
                {
                    // Convert.ToInt32 rounds halves to even, so a typed 23.55 reports 236 and
                    // 23.45 reports 234. An empty box gives a null Value and is not reported.
                    UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntc_resistance_multiplier));
                }

            }
            catch (Exception exc)
            {
                TuningLibrary.BL.Factories.Tuning.TuningFactory.LogError(exc.ToString());
            }
        }

        /// <summary>
        /// Turns the shown hot calibration value back into stored units, in the unit chosen at
        /// construction.
        /// </summary>
        private void hotCalibrationNumericUpDownValueChanged()
        {
            try
            {
                if (LoadCompleted == true && hotCalibrationNumericUpDown.Value != null)
                {
                    if (IsMetric == true)
                    {
                        // The offset is added before conversion. An empty box gives a null Value
                        // and is not reported in either unit.
                        UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(hotCalibrationNumericUpDown.Value + hot_calibration_offset));
                    }
                    else
                    {
                        // In Fahrenheit the shown value is converted to Celsius and rounded to an
                        // integer before the offset is added. Only the rounded Celsius part
                        // reaches the callback, so a shown 176 °F reports 80 plus 100, that is
                        // 180.
                        UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(TuningLibrary.BL.Methods.CalculationMethods.ToDegreesCelcius(Convert.ToDouble(hotCalibrationNumericUpDown.Value))) + hot_calibration_offset);
                    }
                }
            }
            catch (Exception exc)
            {
                TuningLibrary.BL.Factories.Tuning.TuningFactory.LogError(exc.ToString());
            }
        }

        /// <summary>
        /// Loss of mouse capture and key release both call the same reporting method, so mouse and
        /// keyboard edits take one path.
        /// </summary>
        private void ntcResistanceNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            ntcResistanceNumericUpDownValueChanged();
        }

        private void ntcResistanceNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            ntcResistanceNumericUpDownValueChanged();
        }

        private void ntcResistanceNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            // A positive delta, whole notch or less, counts as a notch up. A negative delta counts
            // as a notch down.
            if (e.Delta > 0)
            {
                // A step is taken only when the result stays at or below Maximum. Otherwise the
                // value is left as it is.
                if (ntcResistanceNumericUpDown.Value + ntcResistanceNumericUpDown.Increment <= ntcResistanceNumericUpDown.Maximum)
                {
                    // Value changes here only on screen. The report follows after the if/else,
                    // once per wheel event.
                    ntcResistanceNumericUpDown.Value = ntcResistanceNumericUpDown.Value + ntcResistanceNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                // A step that would pass Minimum is skipped, not clamped. The value can therefore
                // stop short of Minimum by less than one Increment.
                if (ntcResistanceNumericUpDown.Value - ntcResistanceNumericUpDown.Increment >= ntcResistanceNumericUpDown.Minimum)
                {
                    ntcResistanceNumericUpDown.Value = ntcResistanceNumericUpDown.Value - ntcResistanceNumericUpDown.Increment;
                }
            }

            // Reports even when no step was taken or Delta was zero, so a blocked step still sends
            // the current value.
            ntcResistanceNumericUpDownValueChanged();

            // Marking the preview event handled stops the bubbling MouseWheel from reaching the
            // control. As a result one wheel event moves the value at most once.
            e.Handled = true;
        }

        private void hotCalibrationNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Same routing as the NTC box: mouse-capture loss and key release both feed the hot
            // calibration reporting method.
            hotCalibrationNumericUpDownValueChanged();
        }

        private void hotCalibrationNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            hotCalibrationNumericUpDownValueChanged();
        }

        /// <summary>
        /// Mirrors the NTC wheel handler: a step of one Increment within bounds, then a report in
        /// stored units, then the event marked handled.
        /// </summary>
        private void hotCalibrationNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            if (e.Delta > 0)
            {
                // A step is taken only when the result stays at or below Maximum.
                if (hotCalibrationNumericUpDown.Value + hotCalibrationNumericUpDown.Increment <= hotCalibrationNumericUpDown.Maximum)
                {
                    hotCalibrationNumericUpDown.Value = hotCalibrationNumericUpDown.Value + hotCalibrationNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                // As in the NTC handler, a step that would pass Minimum is skipped, leaving the
                // value where it was.
                if (hotCalibrationNumericUpDown.Value - hotCalibrationNumericUpDown.Increment >= hotCalibrationNumericUpDown.Minimum)
                {
                    hotCalibrationNumericUpDown.Value = hotCalibrationNumericUpDown.Value - hotCalibrationNumericUpDown.Increment;
                }
            }

            // The report goes through hotCalibrationNumericUpDownValueChanged, so in Fahrenheit
            // mode the stepped value is converted back to stored Celsius units there.
            hotCalibrationNumericUpDownValueChanged();

            e.Handled = true;
        }

        /// <summary>
        /// The OK button only closes the window. Values were already sent through the callbacks as
        /// they were edited, so nothing is committed here.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs after the window has closed, so the caller is told whether the window was
            // closed by the OK button or in any other way.
            CloseCalibrateDialogCallback.Invoke();
        }

        /// <summary>
        /// Shows a live reading in a label and can be called from any thread. The unit comes from
        /// the argument, not IsMetric, so the label's unit follows the caller even if it differs
        /// from the boxes.
        /// </summary>
        public void updateRealTimeValue(double value, bool isMetricUnits)
        {
            try
            {
                if (isMetricUnits == true)
                {
                    // Dispatcher.Invoke runs the update synchronously on the label's own thread.
                    // The calling thread waits until the content is set.
                    realTimeValueLabel.Dispatcher.Invoke(() =>
                    {
                        // The N0 format rounds to a whole number with the current culture's group
                        // separators, so 21.6 shows as 22.
                        realTimeValueLabel.Content = "Air Temperature: " + value.ToString("N0") + " °C";
                    });
                }
                else
                {
                    realTimeValueLabel.Dispatcher.Invoke(() =>
                    {
                        realTimeValueLabel.Content = "Air Temperature: " + value.ToString("N0") + " °F";
                    });
                }
            }
            catch (Exception exc)
            {
                // Errors from a live update are logged and swallowed, so a failed update leaves
                // the previous reading on screen.
                TuningLibrary.BL.Factories.Tuning.TuningFactory.LogError(exc.ToString());
            }
        }
    }
}
