/*
 * Shows a dialog for adjusting two integer calibration values, range gain and zero offset, and
 * reports each change straight back through caller-supplied callbacks instead of returning a
 * result. The constructor sets limits and starting values on two numeric up-down controls. It
 * clamps out-of-range starting values and reports the clamped value at once. Key release, lost
 * mouse capture and mouse wheel events all pass through the two ValueChanged helpers, which report
 * only once construction has finished. updateRealTimeValue shows a live reading, and Window_Closed
 * hands control back through the close callback.
 */
using System;
using System.Windows;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.Methods;
using System.Windows.Input;
using System.Windows.Controls;

namespace TuningLibrary.BL.SharedControls.Calibration
{
    public partial class AltitudeCalibration : Window
    {
        private Action CloseCalibrateDialogCallback;
        private Action<int> UpdateRangeGainCallback;
        private Action<int> UpdateZeroOffsetCallback;
        /// <summary>
        /// Stays false until the constructor's last step, so the value-change helpers ignore events
        /// raised while limits and values are being set. If the constructor catches an exception,
        /// it stays false and no later edit is ever reported.
        /// </summary>
        private bool LoadCompleted = false;

        public AltitudeCalibration(
            Action closeCalibrateDialogCallback,
            Action<int> updateRangeGainCallback,
            Action<int> updateZeroOffsetCallback,
            int minRangeGain,
            int maxRangeGain,
            int rangeGainValue,
            int minZeroOffsetValue,
            int maxZeroOffsetValue,
            int zeroOffsetValue,
            string language
            )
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

                // Example: with limits 0 to 100 and a starting value of 120, the control shows 100
                // and 100 is reported, so the caller's stored value matches what is shown.
                // In-range values are not reported, since the caller already holds them.
                if (rangeGainValue < rangeGainNumericUpDown.Minimum)
                {
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Minimum;
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
                else if (rangeGainValue > rangeGainNumericUpDown.Maximum)
                {
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Maximum;
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
                else
                {
                    rangeGainNumericUpDown.Value = rangeGainValue;
                }

                // Limits of exactly 255 and 255 hide the zero offset control. Its limits and value
                // are then left as they were, and the constructor never calls its callback.
                if (minZeroOffsetValue.Equals(255) && maxZeroOffsetValue.Equals(255))
                {
                    zeroOffsetNumericUpDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    zeroOffsetNumericUpDown.Visibility = Visibility.Visible;
                    zeroOffsetNumericUpDown.Minimum = minZeroOffsetValue;
                    zeroOffsetNumericUpDown.Maximum = maxZeroOffsetValue;

                    if (zeroOffsetValue < zeroOffsetNumericUpDown.Minimum)
                    {
                        zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Minimum;
                        UpdateZeroOffsetCallback(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                    }
                    else if (zeroOffsetValue > zeroOffsetNumericUpDown.Maximum)
                    {
                        zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Maximum;
                        UpdateZeroOffsetCallback(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                    }
                    else
                    {
                        zeroOffsetNumericUpDown.Value = zeroOffsetValue;
                    }
                }

                rangeGainNumericUpDown.Focus();

                LoadCompleted = true;
            }
            catch (Exception err)
            {
                // Any failure, including a throwing callback, is logged. The window is still
                // created, possibly only partly set up.
                TuningFactory.LogError(err.ToString());
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The close callback is not called here; it runs from Window_Closed once the window
            // has closed.
            Close();
        }

        private void Window_Closed(object sender, EventArgs e) => CloseCalibrateDialogCallback();

        /// <summary>
        /// Dispatcher.Invoke lets this be called from a non-UI thread, and it blocks that caller
        /// until the label is updated. The value is not converted, only labelled BAR or PSI, so it
        /// must already be in the chosen unit. N2 gives two decimals with culture group separators,
        /// for example 1013.256 becomes 1,013.26 under an English culture.
        /// </summary>
        public void updateRealTimeValue(double value, bool isMetricUnits)
        {
            try
            {
                if (isMetricUnits)
                {
                    realTimeValueLabel.Dispatcher.Invoke(new Action(() => realTimeValueLabel.Content = ("Altitude: " + value.ToString("N2") + " BAR")));
                }
                else
                {
                    realTimeValueLabel.Dispatcher.Invoke(new Action(() => realTimeValueLabel.Content = ("Altitude: " + value.ToString("N2") + " PSI")));
                }
            }
            catch (Exception err)
            {
                TuningFactory.LogError(err.ToString());
            }
        }

        /// <summary>
        /// This runs on every key release, so typing "25" reports 2 and then 25. Convert.ToInt32
        /// rounds to even, so 2.5 gives 2. An empty box gives a null value, which is not reported.
        /// </summary>
        private void rangeGainNumericUpDownValueChanged()
        {
            try
            {
                if (LoadCompleted && rangeGainNumericUpDown.Value != null)
                {
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
            }
            catch (Exception err)
            {
                TuningFactory.LogError(err.ToString());
            }
        }

        /// <summary>
        /// Works like the range gain helper: it reports on every key release, but not during
        /// construction or while the box is empty.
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
            catch (Exception err)
            {
                TuningFactory.LogError(err.ToString());
            }
        }

        /// <summary>
        /// Reports the value once a mouse interaction with the control ends.
        /// </summary>
        private void rangeGainNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e) => rangeGainNumericUpDownValueChanged();

        private void rangeGainNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e) => rangeGainNumericUpDownValueChanged();

        /// <summary>
        /// Each wheel event moves by one Increment, whatever the size of Delta, and only if the
        /// result stays within the limits. For example, with a maximum of 100, a value of 98 and an
        /// increment of 5, nothing changes. With an empty value the lifted comparison is false, so
        /// nothing changes either.
        /// </summary>
        private void rangeGainNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if ((rangeGainNumericUpDown.Value + rangeGainNumericUpDown.Increment) <= rangeGainNumericUpDown.Maximum)
                {
                    rangeGainNumericUpDown.Value += rangeGainNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if ((rangeGainNumericUpDown.Value - rangeGainNumericUpDown.Increment) >= rangeGainNumericUpDown.Minimum)
                {
                    rangeGainNumericUpDown.Value -= rangeGainNumericUpDown.Increment;
                }
            }

            // Runs even when the value did not change, so the callback can receive the same value
            // repeatedly.
            rangeGainNumericUpDownValueChanged();

            // Marking the preview event handled keeps the wheel from also being applied by the
            // control's own or a parent's wheel handling.
            e.Handled = true;
        }

        private void zeroOffsetNumericUpDown_LostMouseCapture(object sender, MouseEventArgs e) => zeroOffsetNumericUpDownValueChanged();

        private void zeroOffsetNumericUpDown_PreviewKeyUp(object sender, KeyEventArgs e) => zeroOffsetNumericUpDownValueChanged();

        /// <summary>
        /// Same stepping rules as the range gain wheel handler, checked against the zero offset
        /// limits.
        /// </summary>
        private void zeroOffsetNumericUpDown_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if ((zeroOffsetNumericUpDown.Value + zeroOffsetNumericUpDown.Increment) <= zeroOffsetNumericUpDown.Maximum)
                {
                    zeroOffsetNumericUpDown.Value += zeroOffsetNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if ((zeroOffsetNumericUpDown.Value - zeroOffsetNumericUpDown.Increment) >= zeroOffsetNumericUpDown.Minimum)
                {
                    zeroOffsetNumericUpDown.Value -= zeroOffsetNumericUpDown.Increment;
                }
            }

            zeroOffsetNumericUpDownValueChanged();

            e.Handled = true;
        }
    }
}
