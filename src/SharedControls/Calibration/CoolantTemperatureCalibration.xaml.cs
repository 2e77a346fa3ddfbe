/*
 * Shows a dialog for editing two calibration values: an NTC resistance and a hot calibration
 * temperature. The owner supplies limits, current raw values and three callbacks. The constructor,
 * and Rebind later, convert raw values into display units, pull any out-of-range value to the
 * nearest limit and report that corrected raw value back at once. User edits from keys, mouse
 * capture or the wheel go through the two ValueChanged helpers, which convert back to raw units
 * and invoke the update callbacks, but only while LoadCompleted is true. Closing the window calls
 * the close callback, and updateRealTimeValue lets other code refresh the live temperature label.
 */
namespace TuningLibrary.BL.SharedControls.Calibration
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using TuningLibrary.BL.Factories.Tuning;
    using TuningLibrary.BL.Methods;

    public partial class CoolantTemperatureCalibration : Window
    {
        /// <summary>
        /// Invoked from Window_Closed, so the owner hears of each close of the window, whether it
        /// comes from the OK button or some other way.
        /// </summary>
        private Action CloseCalibrateDialogCallback;
        /// <summary>
        /// Receives the NTC value in raw units, which are ten times the displayed number: a field
        /// showing 235.0 sends 2350.
        /// </summary>
        private Action<int> UpdateNTCResistanceCallback;
        /// <summary>
        /// Receives the hot calibration value in raw units, which are degrees Celsius plus 100: a
        /// field showing 90 °C sends 190.
        /// </summary>
        private Action<int> UpdateHotCalibrationCallback;
        /// <summary>
        /// False while the constructor or Rebind fills the fields, so the ValueChanged helpers
        /// forward nothing then. If an exception is caught before either finishes, it stays false,
        /// and later edits are not forwarded until a Rebind runs to the end.
        /// </summary>
        private bool LoadCompleted;
        /// <summary>
        /// Set only by the constructor. Rebind keeps it, so a rebind shows hot values in the unit
        /// chosen at construction. updateRealTimeValue takes its own unit flag instead.
        /// </summary>
        private bool IsMetric = true;

        /// <summary>
        /// All limits and values are in raw units. The callbacks are stored before any field is
        /// filled because the clamping branches may invoke them during construction. Any exception
        /// is logged rather than thrown, so the window can still open with its fields only partly
        /// set up.
        /// </summary>
        public CoolantTemperatureCalibration(Action closeCalibrateDialogCallback
            , Action<int> updateNTCResistanceCallback
            , Action<int> updateHotCalibrationCallback
            , int minNTCResistance
            , int maxNTCResistance
            , int ntcResistanceValue
            , int minHotCalibrationValue
            , int maxHotCalibrationValue
            , int hotCalibrationValue
            , bool isMetric)
        {
            // Raw NTC values are divided by this for display and multiplied by it when sent back:
            // raw limits 1000 and 5000 give a field range of 100.0 to 500.0.
            int ntcMultiplyer = 10;

            try
            {
                InitializeComponent();
                LoadCompleted = false;
                this.CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                this.UpdateNTCResistanceCallback = updateNTCResistanceCallback;
                this.UpdateHotCalibrationCallback = updateHotCalibrationCallback;
                this.IsMetric = isMetric;

                //NTC
                ntcResistanceNumericUpDown.Minimum = Convert.ToDecimal(minNTCResistance) / ntcMultiplyer;
                ntcResistanceNumericUpDown.Maximum = Convert.ToDecimal(maxNTCResistance) / ntcMultiplyer;

                // An incoming value outside the limits is replaced by the nearest limit. That raw
                // limit is sent through the callback directly, bypassing the LoadCompleted gate,
                // so the owner's value matches what the field shows. Example: min 1000 and value
                // 900 give a field of 100.0, and the callback gets 1000.
                if (ntcResistanceValue < minNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(minNTCResistance) / ntcMultiplyer;
                    this.UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntcMultiplyer));
                }
                else if (ntcResistanceValue > maxNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(maxNTCResistance) / ntcMultiplyer;
                    this.UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntcMultiplyer));
                }
                else
                {
                    // An in-range value is shown as it is and not reported, because the owner
                    // already holds it.
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(ntcResistanceValue) / ntcMultiplyer;
                }

                //Hot Calibration
                if (minHotCalibrationValue == 255 && maxHotCalibrationValue == 255)
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Visible;

                    if (IsMetric)
                    {
                        this.realTimeValueLabel.Content = "Current Temperature 0°C";
                        this.valueTypeNameLabel.Content = "°C";
                        // Raw values carry an offset of 100, so subtracting it gives degrees
                        // Celsius: raw limits 150 and 230 show as 50 to 130 °C.
                        this.hotCalibrationNumericUpDown.Minimum = Convert.ToDecimal(minHotCalibrationValue - 100);
                        this.hotCalibrationNumericUpDown.Maximum = Convert.ToDecimal(maxHotCalibrationValue - 100);

                        // The comparison is done in raw units. The clamped field value gets the
                        // 100 added back before it is reported.
                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(minHotCalibrationValue - 100);
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(this.hotCalibrationNumericUpDown.Value) + 100);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(maxHotCalibrationValue - 100);
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(this.hotCalibrationNumericUpDown.Value) + 100);
                        }
                        else
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(hotCalibrationValue - 100);
                        }
                    }
                    else
                    {
                        this.realTimeValueLabel.Content = "Current Temperature 0°F";
                        this.valueTypeNameLabel.Content = "°F";
                        // Limits and value first lose the offset to become Celsius, then go
                        // through ToDegreesFerenheit, so in this branch the field holds
                        // Fahrenheit.
                        this.hotCalibrationNumericUpDown.Minimum = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - 100));
                        this.hotCalibrationNumericUpDown.Maximum = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - 100));

                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - 100));
                            // The report goes the opposite way. The shown value is converted with
                            // ToDegreesCelcius, rounded to a whole number by Convert.ToInt32
                            // (halves go to the even number), and then the offset of 100 is added.
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(CalculationMethods.ToDegreesCelcius(Convert.ToDouble(this.hotCalibrationNumericUpDown.Value))) + 100);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - 100));
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(CalculationMethods.ToDegreesCelcius(Convert.ToDouble(this.hotCalibrationNumericUpDown.Value))) + 100);
                        }
                        else
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(hotCalibrationValue - 100));
                        }
                    }
                }

                // Gives keyboard focus to the NTC field so key presses reach it without a click.
                ntcResistanceNumericUpDown.Focus();

                // Set last so the gate opens only after every field holds its final value.
                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Applies new limits and values to an open dialog, using the same clamping and reporting
        /// rules as the constructor and reusing the callbacks and IsMetric set there. Unlike the
        /// constructor, it leaves the live temperature label alone, so the last reading stays
        /// shown.
        /// </summary>
        public void Rebind(int minNTCResistance
            , int maxNTCResistance
            , int ntcResistanceValue
            , int minHotCalibrationValue
            , int maxHotCalibrationValue
            , int hotCalibrationValue)
        {
            int ntcMultiplyer = 10;

            try
            {
                // Closes the gate so that refilling the fields forwards nothing through the
                // ValueChanged helpers.
                LoadCompleted = false;

                //NTC
                ntcResistanceNumericUpDown.Minimum = Convert.ToDecimal(minNTCResistance) / ntcMultiplyer;
                ntcResistanceNumericUpDown.Maximum = Convert.ToDecimal(maxNTCResistance) / ntcMultiplyer;

                if (ntcResistanceValue < minNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(minNTCResistance) / ntcMultiplyer;
                    this.UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntcMultiplyer));
                }
                else if (ntcResistanceValue > maxNTCResistance)
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(maxNTCResistance) / ntcMultiplyer;
                    this.UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntcMultiplyer));
                }
                else
                {
                    ntcResistanceNumericUpDown.Value = Convert.ToDecimal(ntcResistanceValue) / ntcMultiplyer;
                }

                // Hot Calibration Value
                if (minHotCalibrationValue == 255 && maxHotCalibrationValue == 255)
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    hotCalibrationNumericUpDown.Visibility = Visibility.Visible;

                    if (IsMetric)
                    {
                        this.valueTypeNameLabel.Content = "°C";
                        this.hotCalibrationNumericUpDown.Minimum = Convert.ToDecimal(minHotCalibrationValue - 100);
                        this.hotCalibrationNumericUpDown.Maximum = Convert.ToDecimal(maxHotCalibrationValue - 100);

                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(minHotCalibrationValue - 100);
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(this.hotCalibrationNumericUpDown.Value) + 100);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(maxHotCalibrationValue - 100);
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(this.hotCalibrationNumericUpDown.Value) + 100);
                        }
                        else
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(hotCalibrationValue - 100);
                        }
                    }
                    else
                    {
                        this.valueTypeNameLabel.Content = "°F";
                        this.hotCalibrationNumericUpDown.Minimum = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - 100));
                        this.hotCalibrationNumericUpDown.Maximum = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - 100));

                        if (hotCalibrationValue < minHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(minHotCalibrationValue - 100));
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(CalculationMethods.ToDegreesCelcius(Convert.ToDouble(this.hotCalibrationNumericUpDown.Value))) + 100);
                        }
                        else if (hotCalibrationValue > maxHotCalibrationValue)
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(maxHotCalibrationValue - 100));
                            this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(CalculationMethods.ToDegreesCelcius(Convert.ToDouble(this.hotCalibrationNumericUpDown.Value))) + 100);
                        }
                        else
                        {
                            this.hotCalibrationNumericUpDown.Value = Convert.ToDecimal(CalculationMethods.ToDegreesFerenheit(hotCalibrationValue - 100));
                        }
                    }
                }

                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the shown NTC value times 10 to the owner, for example 235.0 becomes 2350.
        /// Convert.ToInt32 rounds a decimal to the nearest whole number with halves to even, so
        /// 235.05 gives 2350. Nothing is sent before setup finishes or while the field is empty.
        /// </summary>
        private void ntcResistanceNumericUpDownValueChanged()
        {
            int ntcMultiplyer = 10;

            try
            {
                if (this.LoadCompleted && ntcResistanceNumericUpDown.Value != null)
                {
                    this.UpdateNTCResistanceCallback.Invoke(Convert.ToInt32(ntcResistanceNumericUpDown.Value * ntcMultiplyer));
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the shown hot value back in raw units. In °C it adds 100, so 90 becomes 190. In °F
        /// it first converts to Celsius with ToDegreesCelcius. Nothing is sent before setup
        /// finishes or while the field is empty.
        /// </summary>
        private void hotCalibrationNumericUpDownValueChanged()
        {
            // This is the same offset that the constructor and Rebind remove for display. The
            // Fahrenheit branch below writes it as a literal.
            int hotCalibrationOffset = 100;

            try
            {
                if (this.LoadCompleted && this.hotCalibrationNumericUpDown.Value != null)
                {
                    if (this.IsMetric)
                    {
                        this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(this.hotCalibrationNumericUpDown.Value + hotCalibrationOffset));
                    }
                    else
                    {
                        this.UpdateHotCalibrationCallback.Invoke(Convert.ToInt32(CalculationMethods.ToDegreesCelcius(Convert.ToDouble(this.hotCalibrationNumericUpDown.Value)) + 100));
                    }
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Runs whenever the field loses mouse capture, which follows a mouse press on it. It
        /// forwards the current value even if nothing changed.
        /// </summary>
        private void ntcResistanceNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this.ntcResistanceNumericUpDownValueChanged();
        }

        /// <summary>
        /// Each key release inside the field sends the value again, so the owner may receive the
        /// same number several times.
        /// </summary>
        private void ntcResistanceNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            this.ntcResistanceNumericUpDownValueChanged();
        }

        /// <summary>
        /// The wheel is handled here so that each event moves exactly one Increment and stays
        /// within the limits. If Value is null, the lifted sums are null, the comparisons are
        /// false, and no step is taken.
        /// </summary>
        private void ntcResistanceNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // One wheel notch is a delta of 120. Any positive delta, even a smaller one, counts as
            // a step up and any negative one as a step down.
            if (e.Delta > 0)
            {
                // The step is taken only when the result stays inside the range, so the wheel can
                // reach Minimum and Maximum but not pass them.
                if ((this.ntcResistanceNumericUpDown.Value + this.ntcResistanceNumericUpDown.Increment) <= this.ntcResistanceNumericUpDown.Maximum)
                {
                    this.ntcResistanceNumericUpDown.Value += this.ntcResistanceNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if ((this.ntcResistanceNumericUpDown.Value - this.ntcResistanceNumericUpDown.Increment) >= this.ntcResistanceNumericUpDown.Minimum)
                {
                    this.ntcResistanceNumericUpDown.Value -= this.ntcResistanceNumericUpDown.Increment;
                }
            }

            // Called even when no step was taken, so turning the wheel at a limit sends the
            // unchanged value again.
            this.ntcResistanceNumericUpDownValueChanged();
            // Marking the event handled stops it from being routed on, so the control's own wheel
            // handling does not add a second step.
            e.Handled = true;
        }

        private void hotCalibrationNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this.hotCalibrationNumericUpDownValueChanged();
        }

        private void hotCalibrationNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            this.hotCalibrationNumericUpDownValueChanged();
        }

        /// <summary>
        /// The value reached here is reported through the hot calibration conversion, so in °F each
        /// step is converted to Celsius and rounded before the owner sees it.
        /// </summary>
        private void hotCalibrationNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // This has the same wheel rules as the NTC field: a positive delta steps up, a negative
            // one steps down.
            if (e.Delta > 0)
            {
                // The inclusive comparison lets the wheel reach the limits but not pass them.
                if ((this.hotCalibrationNumericUpDown.Value + this.hotCalibrationNumericUpDown.Increment) <= this.hotCalibrationNumericUpDown.Maximum)
                {
                    this.hotCalibrationNumericUpDown.Value += this.hotCalibrationNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if ((this.hotCalibrationNumericUpDown.Value - this.hotCalibrationNumericUpDown.Increment) >= this.hotCalibrationNumericUpDown.Minimum)
                {
                    this.hotCalibrationNumericUpDown.Value -= this.hotCalibrationNumericUpDown.Increment;
                }
            }

            // As with the NTC field, the value is sent again even when no step happened at a
            // limit.
            this.hotCalibrationNumericUpDownValueChanged();
            e.Handled = true;
        }

        /// <summary>
        /// Close raises Closed, so the OK button reaches the close callback through Window_Closed.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs for any close, including one from the title bar, so the owner is told each time the
        /// dialog goes away.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            this.CloseCalibrateDialogCallback.Invoke();
        }

        /// <summary>
        /// Callable from any thread: Dispatcher.Invoke runs the label update on the label's UI
        /// thread and waits for it to finish. The unit comes from the argument, not from IsMetric,
        /// so the label follows the caller's unit even when the fields use the other one. "N0"
        /// rounds to a whole number and adds the culture's group separators, so 87.6 shows as
        /// "Current Temperature: 88 °C".
        /// </summary>
        public void updateRealTimeValue(double value, bool isMetricUnits)
        {
            try
            {
                if (isMetricUnits)
                {
                    realTimeValueLabel.Dispatcher.Invoke(() => { realTimeValueLabel.Content = $"Current Temperature: {value.ToString("N0")} °C"; });
                }
                else
                {
                    realTimeValueLabel.Dispatcher.Invoke(() => { realTimeValueLabel.Content = $"Current Temperature: {value.ToString("N0")} °F"; });
                }
            }
            catch (Exception ex)
            {
                // Failures, including any raised inside the dispatched update and passed on by
                // Invoke, are logged rather than thrown to the caller.
                TuningFactory.LogError(ex.ToString());
            }
        }
    }
}
