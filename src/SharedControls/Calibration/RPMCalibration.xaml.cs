/*
 * A WPF dialog for editing a pulses-per-revolution calibration value in a numeric up-down while a
 * label shows a live RPM reading. The constructor and Rebind set the control's range and value
 * from caller-supplied limits. They hide the control when both limits are 255, and they clamp an
 * out-of-range current value and report the clamped value through the update callback. After
 * setup, key-up, lost mouse capture and wheel events report the control's value through the same
 * callback. Closing the window by any means runs the close callback.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using TuningLibrary.BL.Factories.Tuning;

namespace TuningLibrary.BL.SharedControls.Calibration
{
    /// <summary>
    /// Interaction logic for RPMCalibration.xaml
    /// </summary>
    public partial class RPMCalibration : Window
    {
        #region Members

        /// <summary>
        /// Runs from Window_Closed, so it fires whether the window closes through the OK button or
        /// any other way.
        /// </summary>
        Action CloseCalibrateDialogCallback;
        /// <summary>
        /// Receives the value as an int; called both for user edits and when a supplied value had
        /// to be clamped.
        /// </summary>
        Action<int> UpdatePulsesPerRevolutionCalibrationCallback;
        /// <summary>
        /// The shared helper reports only while this is true. If setup throws, it stays false and
        /// user edits are never reported.
        /// </summary>
        bool LoadCompleted;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// The callbacks are stored before clamping because the clamp branches call the update
        /// callback. Example: min 1, max 8, current 12 gives Value 8 and a report of 8; current 5
        /// sets 5 with no report.
        /// </summary>
        public RPMCalibration(Action closeCalibrateDialogCallback, Action<int> updateRPMCalibrationCallback, int minPulsesPerRevolutionCalibrationValue, int maxPulsesPerRevolutionCalibrationValue, int pulsesPerRevolutionCalibrationValue)
        {
            try
            {
                InitializeComponent();

                LoadCompleted = false;

                CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                UpdatePulsesPerRevolutionCalibrationCallback = updateRPMCalibrationCallback;

                // Only the exact pair 255/255 hides the control; in that case the label keeps its
                // markup content and no value is set.
                if (minPulsesPerRevolutionCalibrationValue == 255 && maxPulsesPerRevolutionCalibrationValue == 255) // Calibration disable flag
                {
                    pulsesPerRevolutionNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    pulsesPerRevolutionNumericUpDown.Visibility = Visibility.Visible;
                    // Placeholder text until the first updateRealTimeValue call replaces it.
                    realTimeValueLabel.Content = "Current RPM Input 0";
                    // Minimum and Maximum are set before Value, so the clamped value always lies
                    // inside the new range.
                    pulsesPerRevolutionNumericUpDown.Minimum = minPulsesPerRevolutionCalibrationValue;
                    pulsesPerRevolutionNumericUpDown.Maximum = maxPulsesPerRevolutionCalibrationValue;

                    if (pulsesPerRevolutionCalibrationValue < minPulsesPerRevolutionCalibrationValue)
                    {
                        pulsesPerRevolutionNumericUpDown.Value = minPulsesPerRevolutionCalibrationValue;
                        UpdatePulsesPerRevolutionCalibrationCallback(Convert.ToInt32(pulsesPerRevolutionNumericUpDown.Value));
                    }
                    else if (pulsesPerRevolutionCalibrationValue > maxPulsesPerRevolutionCalibrationValue)
                    {
                        pulsesPerRevolutionNumericUpDown.Value = maxPulsesPerRevolutionCalibrationValue;
                        UpdatePulsesPerRevolutionCalibrationCallback(Convert.ToInt32(pulsesPerRevolutionNumericUpDown.Value));
                    }
                    else
                    {
                        pulsesPerRevolutionNumericUpDown.Value = pulsesPerRevolutionCalibrationValue;
                    }
                }

                pulsesPerRevolutionNumericUpDown.Focus();

                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the window still exists, possibly
                // only partly configured.
                TuningFactory.LogError(ex.ToString());
            }
        }

        #endregion // Constructor

        #region Public Methods

        /// <summary>
        /// Repeats the constructor's range, clamp and report logic on an existing dialog, but keeps
        /// the callbacks, label text and focus unchanged.
        /// </summary>
        public void Rebind(int minPulsesPerRevolutionCalibrationValue, int maxPulsesPerRevolutionCalibrationValue, int pulsesPerRevolutionCalibrationValue)
        {
            try
            {
                LoadCompleted = false;

                if (minPulsesPerRevolutionCalibrationValue == 255 && maxPulsesPerRevolutionCalibrationValue == 255) // Calibration disable flag
                {
                    pulsesPerRevolutionNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    pulsesPerRevolutionNumericUpDown.Visibility = Visibility.Visible;
                    pulsesPerRevolutionNumericUpDown.Minimum = minPulsesPerRevolutionCalibrationValue;
                    pulsesPerRevolutionNumericUpDown.Maximum = maxPulsesPerRevolutionCalibrationValue;

                    if (pulsesPerRevolutionCalibrationValue < minPulsesPerRevolutionCalibrationValue)
                    {
                        pulsesPerRevolutionNumericUpDown.Value = minPulsesPerRevolutionCalibrationValue;
                        UpdatePulsesPerRevolutionCalibrationCallback(Convert.ToInt32(pulsesPerRevolutionNumericUpDown.Value));
                    }
                    else if (pulsesPerRevolutionCalibrationValue > maxPulsesPerRevolutionCalibrationValue)
                    {
                        pulsesPerRevolutionNumericUpDown.Value = maxPulsesPerRevolutionCalibrationValue;
                        UpdatePulsesPerRevolutionCalibrationCallback(Convert.ToInt32(pulsesPerRevolutionNumericUpDown.Value));
                    }
                    else
                    {
                        pulsesPerRevolutionNumericUpDown.Value = pulsesPerRevolutionCalibrationValue;
                    }
                }

                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Shared by all three input handlers. It does not compare with a previous value, so the
        /// same value may be reported many times.
        /// </summary>
        private void pulsesPerRevolutionNumericUpDownValueChanged()
        {
            try
            {
                if (LoadCompleted && pulsesPerRevolutionNumericUpDown.Value != null)
                {
                    // Convert.ToInt32 rounds the decimal to the nearest even integer, so 2.5 is
                    // reported as 2. An empty box (null Value) is not reported.
                    UpdatePulsesPerRevolutionCalibrationCallback(Convert.ToInt32(pulsesPerRevolutionNumericUpDown.Value));
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        #endregion // Private Methods

        #region Event Handlers

        /// <summary>
        /// Ending a mouse interaction with the control, such as a spin-button click, reports the
        /// current value.
        /// </summary>
        private void pulsesPerRevolutionNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e)
        {
            pulsesPerRevolutionNumericUpDownValueChanged();
        }

        /// <summary>
        /// Any key release reports, including navigation keys that do not change the value.
        /// </summary>
        private void pulsesPerRevolutionNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            pulsesPerRevolutionNumericUpDownValueChanged();
        }

        /// <summary>
        /// The wheel is stepped here by hand, and marking the event handled stops the control from
        /// also spinning. A positive delta steps up and a negative one steps down. The value is
        /// reported even if it did not change.
        /// </summary>
        private void pulsesPerRevolutionNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                // A step that would overshoot is skipped, not clamped. With Value 7.5, Increment 1
                // and Maximum 8, the value stays 7.5. With a null Value, the lifted sum is null
                // and the comparison is false, so nothing changes.
                if ((pulsesPerRevolutionNumericUpDown.Value + pulsesPerRevolutionNumericUpDown.Increment) <= pulsesPerRevolutionNumericUpDown.Maximum)
                {
                    pulsesPerRevolutionNumericUpDown.Value += pulsesPerRevolutionNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                // Mirrors the upward case against Minimum. With Value 2, Increment 1 and Minimum
                // 1, the result is 1; a further scroll down leaves it at 1.
                if ((pulsesPerRevolutionNumericUpDown.Value - pulsesPerRevolutionNumericUpDown.Increment) >= pulsesPerRevolutionNumericUpDown.Minimum)
                {
                    pulsesPerRevolutionNumericUpDown.Value -= pulsesPerRevolutionNumericUpDown.Increment;
                }
            }

            pulsesPerRevolutionNumericUpDownValueChanged();
            // Marking the event handled keeps the wheel from also scrolling any parent container.
            e.Handled = true;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closed, which in turn runs the close callback.
            Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            CloseCalibrateDialogCallback();
        }

        /// <summary>
        /// Shows the current RPM input reading in the real-time value label
        /// </summary>
        public void updateRealTimeValue(int value)
        {
            try
            {
                // Invoke blocks the calling thread until the label has been updated on the UI
                // thread, so callers on a background thread wait for it.
                realTimeValueLabel.Dispatcher.Invoke(() =>
                {
                    // "N0" rounds to a whole number with group separators in the current culture,
                    // so 12345 shows as "12,345" under en-US.
                    realTimeValueLabel.Content = "Current RPM Input: " + value.ToString("N0");
                });
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        #endregion // Event Handlers
    }
}
