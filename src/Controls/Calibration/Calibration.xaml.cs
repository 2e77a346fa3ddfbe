/*
 * Lets the user edit one calibration offset in a numeric up-down box and sends each change to the
 * caller through an integer callback, while showing a live sensor reading that the caller pushes
 * in through updateRealTimeValue. The calibration type string, compared case-insensitively, picks
 * both the scaling and the labels: water and air temperature offsets are shown as tenths of the
 * stored integer, and every other type is an integer clamped to the caller's range. Rebind resets
 * the range and value later without rebuilding the window. Edits are reported only after the
 * constructor has finished, and closing the window runs the close callback.
 */
using System;
using System.Windows;
using TuningLibrary.BL.Factories.Tuning;
using System.Windows.Controls;
using TuningLibrary.BL.Methods;

namespace TuningLibrary.BL.Controls.Calibration
{
    public partial class Calibration : Window
    {
        /// <summary>
        /// Called from Window_Closed, so it runs whenever the window closes, whether by the OK
        /// button or any other way.
        /// </summary>
        private Action CloseCalibrateDialogCallback;
        /// <summary>
        /// Receives the offset as the stored integer: for the temperature types that is the shown
        /// value times ten, otherwise the shown value itself. The constructor and Rebind also call
        /// it when an incoming value had to be clamped, so the caller's copy matches the box.
        /// </summary>
        private Action<int> UpdateCalibrateCallback;
        private string CalibrationType = "";
        /// <summary>
        /// Stays false until the constructor body has completed, so
        /// offsetValueNumericUpDownValueChanged reports nothing while the box is being set up; if
        /// the constructor throws, it stays false and no edit is reported afterwards.
        /// </summary>
        private bool LoadCompleted = false;

        public Calibration(decimal calibrateValue, Action closeCalibrateDialogCallback, Action<int> updateCalibrateCallback, string calibrationType, decimal minValue, decimal maxValue, string language, bool isMetric)
        {
            try
            {
                InitializeComponent();
                this.Resources.MergedDictionaries.Add(ConfigurationMethods.GetLanguageDictionary(language));
                CalibrationType = calibrationType;
                this.CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                // Both callbacks are stored before the switch because the clamping branch below
                // may call UpdateCalibrateCallback right away.
                this.UpdateCalibrateCallback = updateCalibrateCallback;

                switch (CalibrationType.ToLower())
                {
                    case "watertemperature":
                    case "airtemperature":
                        offsetValueNumericUpDown.FormatString = "N1";
                        offsetValueNumericUpDown.Increment = Convert.ToDecimal(0.1);
                        // Temperature offsets arrive in tenths, so a stored 25 is shown as 2.5
                        // with one decimal and 0.1 steps. Minimum and Maximum are not set in this
                        // branch, so minValue and maxValue have no effect for these types.
                        offsetValueNumericUpDown.Value = calibrateValue / 10;
                        break;
                    default:
                        offsetValueNumericUpDown.Minimum = minValue;
                        offsetValueNumericUpDown.Maximum = maxValue;
                        offsetValueNumericUpDown.FormatString = "N0";
                        offsetValueNumericUpDown.Increment = Convert.ToDecimal(1);
                        // An out-of-range value is clamped to the nearest bound and the clamped
                        // value is reported at once: with a range of -50 to 50, an incoming 80
                        // shows 50 and the callback receives 50. An in-range value is shown as it
                        // is and nothing is reported.
                        if (calibrateValue < offsetValueNumericUpDown.Minimum)
                        {
                            offsetValueNumericUpDown.Value = offsetValueNumericUpDown.Minimum;
                            UpdateCalibrateCallback.Invoke(Convert.ToInt32(offsetValueNumericUpDown.Value));
                        }
                        else if (calibrateValue > offsetValueNumericUpDown.Maximum)
                        {
                            offsetValueNumericUpDown.Value = offsetValueNumericUpDown.Maximum;
                            UpdateCalibrateCallback.Invoke(Convert.ToInt32(offsetValueNumericUpDown.Value));
                        }
                        else
                        {
                            offsetValueNumericUpDown.Value = calibrateValue;
                        }
                        break;
                }
                extraInfoLabel.Visibility = Visibility.Collapsed;
                titleNameLabel.Content = "Offset Value";
                valueTypeNameLabel.Content = "";
                // Only the speed and oil temperature types get a specific title here; the other
                // types keep whatever title the window already had.
                switch (CalibrationType.ToLower())
                {
                    case "speedinput":
                        Title = "Speed Input Shaft Calibration";
                        break;
                    case "speedoutput":
                        Title = "Speed Output Shaft Calibration";
                        break;
                    case "oiltemperature1":
                        Title = "Oil Temperature 1 Calibration";
                        break;
                    case "oiltemperature2":
                        Title = "Oil Temperature 2 Calibration";
                        break;
                }
                // Primes the live-reading label with 0 in the chosen units; for types that
                // updateRealTimeValue does not handle, the label is left untouched.
                updateRealTimeValue(0, isMetric);

                offsetValueNumericUpDown.Focus();
                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                // A failure during setup is only logged and the constructor returns normally,
                // possibly with some controls only partly set and LoadCompleted still false.
                TuningFactory.LogError(ex.ToString());
            }
        }
        /// <summary>
        /// Applies a new range and value to an open window using the same integer format, step and
        /// clamping as the constructor's default branch, with no tenths scaling. A clamped value is
        /// reported through the update callback, as in the constructor.
        /// </summary>
        public void Rebind(decimal calibrateValue, decimal minValue, decimal maxValue)
        {
            try
            {
                offsetValueNumericUpDown.Minimum = minValue;
                offsetValueNumericUpDown.Maximum = maxValue;
                offsetValueNumericUpDown.FormatString = "N0";
                offsetValueNumericUpDown.Increment = Convert.ToDecimal(1);
                if (calibrateValue < offsetValueNumericUpDown.Minimum)
                {
                    offsetValueNumericUpDown.Value = offsetValueNumericUpDown.Minimum;
                    UpdateCalibrateCallback.Invoke(Convert.ToInt32(offsetValueNumericUpDown.Value));
                }
                else if (calibrateValue > offsetValueNumericUpDown.Maximum)
                {
                    offsetValueNumericUpDown.Value = offsetValueNumericUpDown.Maximum;
                    UpdateCalibrateCallback.Invoke(Convert.ToInt32(offsetValueNumericUpDown.Value));
                }
                else
                {
                    offsetValueNumericUpDown.Value = calibrateValue;
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sets the live-reading label for the oil temperature and speed types, rounding to a whole
        /// number (87.6 shows as 88) and choosing the unit from isMetricUnits; any other type
        /// leaves the label alone. The update goes through the label's Dispatcher.Invoke, so a
        /// caller on a background thread blocks until the UI thread has applied it.
        /// </summary>
        public void updateRealTimeValue(double value, bool isMetricUnits)
        {
            try
            {
                switch (CalibrationType.ToLower())
                {
                    case "oiltemperature1":
                    case "oiltemperature2":
                        if (isMetricUnits)
                        {
                            realTimeValueLabel.Dispatcher.Invoke(() =>
                            {
                                realTimeValueLabel.Content = "Oil Temperature: " + value.ToString("N0") + " °C";
                            });
                        }
                        else
                        {
                            realTimeValueLabel.Dispatcher.Invoke(() =>
                            {
                                realTimeValueLabel.Content = "Oil Temperature: " + value.ToString("N0") + " °F";
                            });
                        }
                        break;
                    case "speedinput":
                    case "speedoutput":
                        if (isMetricUnits)
                        {
                            realTimeValueLabel.Dispatcher.Invoke(() =>
                            {
                                realTimeValueLabel.Content = "Speed: " + value.ToString("N0") + " kph";
                            });
                        }
                        else
                        {
                            realTimeValueLabel.Dispatcher.Invoke(() =>
                            {
                                realTimeValueLabel.Content = "speed: " + value.ToString("N0") + " mph";
                            });
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Converts the box value back to the stored integer and sends it to the update callback.
        /// For the temperature types the shown value is multiplied by ten, so 2.7 is sent as 27,
        /// and Convert.ToInt32 rounds any leftover fraction to the nearest integer. Other types
        /// send the value as is.
        /// </summary>
        private void offsetValueNumericUpDownValueChanged()
        {
            int multiplyby = 10;
            try
            {
                if (LoadCompleted && offsetValueNumericUpDown.Value != null)
                {
                    int value = 0;
                    switch (CalibrationType.ToLower())
                    {
                        case "watertemperature":
                        case "airtemperature":
                            value = Convert.ToInt32(offsetValueNumericUpDown.Value * multiplyby);
                            break;
                        default:
                            // An empty box has a null Value and is not reported at all.
                            value = Convert.ToInt32(offsetValueNumericUpDown.Value);
                            break;

                    }
                    UpdateCalibrateCallback.Invoke(value);
                }

            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            CloseCalibrateDialogCallback.Invoke();
        }

        /// <summary>
        /// Reports the value once a mouse interaction with the box releases capture, such as after
        /// pressing and releasing a spinner button.
        /// </summary>
        private void offsetValueNumericUpDown_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            offsetValueNumericUpDownValueChanged();
        }

        /// <summary>
        /// Fires on every key release in the box, including keys that do not change the value, so
        /// the callback can receive the same value several times in a row.
        /// </summary>
        private void offsetValueNumericUpDown_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {            
            offsetValueNumericUpDownValueChanged();
        }

        /// <summary>
        /// Steps the value by one Increment per wheel event and never crosses Minimum or Maximum:
        /// with Maximum 10, Increment 1 and Value 9.5, scrolling up leaves 9.5 rather than moving
        /// to 10. A null Value makes the sums null and the comparisons false, so nothing changes.
        /// </summary>
        private void offsetValueNumericUpDown_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A positive Delta, a whole or partial notch away from the user, steps up; a negative
            // one steps down.
            if (e.Delta > 0)
            {
                // Going UP
                if (offsetValueNumericUpDown.Value + offsetValueNumericUpDown.Increment <= offsetValueNumericUpDown.Maximum)
                {
                    offsetValueNumericUpDown.Value = offsetValueNumericUpDown.Value + offsetValueNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                // Going DOWN
                if (offsetValueNumericUpDown.Value - offsetValueNumericUpDown.Increment >= offsetValueNumericUpDown.Minimum)
                {
                    offsetValueNumericUpDown.Value = offsetValueNumericUpDown.Value - offsetValueNumericUpDown.Increment;
                }
            }
            // The value is reported even when no step was taken, for example at a bound or when
            // Delta is zero.
            offsetValueNumericUpDownValueChanged();
            // Marking the preview event handled stops the MouseWheel event from being raised for
            // this input, so only the step above applies.
            e.Handled = true;
        }
    }
}
