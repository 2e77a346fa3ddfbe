/*
 * A WPF calibration window lets the user set a range gain and a zero offset in two numeric boxes
 * and shows a live pressure reading. The caller supplies bounds, starting values and three
 * callbacks. The constructor clamps each starting value into its bounds and reports any clamped
 * value back. Once setup ends, edits made by key release, mouse capture loss or wheel are pushed
 * out through the matching callback. Live readings arrive through updateRealTimeValue, and closing
 * the window by any route fires the close callback.
 */
using System;
using System.Windows;
using TuningLibrary.BL.Factories.Tuning;
using TuningLibrary.BL.Methods;

namespace TuningLibrary.BL.SharedControls.Calibration
{
    /// <summary>
    /// Lógica de interacción para MapCalibration.xaml
    /// </summary>
    public partial class MapCalibration : Window
    {
        Action CloseCalibrateDialogCallback = null;
        Action<int> UpdateRangeGainCallback = null;
        Action<int> UpdateZeroOffsetCallback = null;
        /// <summary>
        /// Set only as the constructor's last step, so setting Value during setup does not go
        /// through the report methods. If setup throws, it stays false and later edits are never
        /// reported.
        /// </summary>
        bool LoadCompleted = false;        

        public MapCalibration(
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

                this.CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                this.UpdateZeroOffsetCallback = updateZeroOffsetCallback;
                this.UpdateRangeGainCallback = updateRangeGainCallback;

                rangeGainNumericUpDown.Minimum = minRangeGain;
                rangeGainNumericUpDown.Maximum = maxRangeGain;

                // Out-of-range starting values are clamped and sent back so the caller's copy
                // matches the box. With bounds 0..100 and a value of 130, the box shows 100 and
                // the callback receives 100. An in-range value is shown without a callback.
                if (rangeGainValue < rangeGainNumericUpDown.Minimum) {                    
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Minimum;
                    this.UpdateRangeGainCallback.Invoke(Convert.ToInt32(rangeGainNumericUpDown.Value));
                } else if (rangeGainValue > rangeGainNumericUpDown.Maximum) {                    
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Maximum;
                    this.UpdateRangeGainCallback.Invoke(Convert.ToInt32(rangeGainNumericUpDown.Value));
                } else {                    
                    rangeGainNumericUpDown.Value = rangeGainValue;
                }

                // When both zero-offset bounds are 255, the offset box is collapsed and its
                // bounds, value and callback are left untouched.
                if (minZeroOffsetValue == 255 && maxZeroOffsetValue == 255)                
                {
                    zeroOffsetNumericUpDown.Visibility = Visibility.Collapsed;
                } else
                {
                    zeroOffsetNumericUpDown.Visibility = Visibility.Visible;

                    zeroOffsetNumericUpDown.Minimum = minZeroOffsetValue;
                    zeroOffsetNumericUpDown.Maximum = maxZeroOffsetValue;


                    if (zeroOffsetValue < zeroOffsetNumericUpDown.Minimum)
                    {                        
                        zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Minimum;
                        // Called directly because LoadCompleted is still false, so
                        // zeroOffsetNumericUpDownValueChanged would skip the report.
                        this.UpdateZeroOffsetCallback.Invoke(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                    }
                    else if (zeroOffsetValue > zeroOffsetNumericUpDown.Maximum)
                    {                        
                        zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Maximum;
                        this.UpdateZeroOffsetCallback.Invoke(Convert.ToInt32(zeroOffsetNumericUpDown.Value));
                    }
                    else
                    {                        
                        zeroOffsetNumericUpDown.Value = zeroOffsetValue;
                    }
                }

                rangeGainNumericUpDown.Focus();
                // Reports are enabled only after both boxes are set up and focus is placed, so
                // setup itself triggers no report.
                LoadCompleted = true;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the window still opens; any steps after
                // the failure are skipped.
                TuningFactory.LogError(ex.ToString());
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The OK button and every other way of closing end here, so the caller hears about every
        /// close through this one callback.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            CloseCalibrateDialogCallback();
        }

        /// <summary>
        /// May be called from any thread. Dispatcher.Invoke runs the update on the window's UI
        /// thread and waits for it. No unit conversion happens here: the value must already be in
        /// bar or psi, and the flag only picks the suffix. For example, 1.234 with metric units
        /// shows "Map / Vacuum: 1.23 BAR", using the current culture's number format.
        /// </summary>
        public void updateRealTimeValue(double value, bool isMetricUnits)
        {
            try
            {
                if (isMetricUnits)
                {
                    realTimeValueLabel.Dispatcher.Invoke(() =>
                    {
                        realTimeValueLabel.Content = "Map / Vacuum: " + value.ToString("N2") + " BAR";
                    });
                } else
                {
                    realTimeValueLabel.Dispatcher.Invoke(() =>
                    {
                        realTimeValueLabel.Content = "Map / Vacuum: " + value.ToString("N2") + " PSI";
                    });
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Changes are sent from key-up, mouse capture loss and wheel handlers rather than a
        /// value-changed event. Any key release therefore reports the value, even when it has not
        /// changed. An empty box (null Value) is not reported.
        /// </summary>
        private void rangeGainNumericUpDownValueChanged()
        {
            try
            {
                // Edits are not reported before setup finishes. An empty box is never reported.
                if (LoadCompleted && rangeGainNumericUpDown.Value != null)
                {
                    UpdateRangeGainCallback(Convert.ToInt32(rangeGainNumericUpDown.Value));
                }
            }
            catch (Exception ex)
            {
                TuningFactory.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors rangeGainNumericUpDownValueChanged for the zero-offset box, with the same setup
        /// gate and null check.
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

        private void rangeGainNumericUpDown_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            rangeGainNumericUpDownValueChanged();
        }

        private void rangeGainNumericUpDown_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            rangeGainNumericUpDownValueChanged();
        }

        private void rangeGainNumericUpDown_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Any positive delta, including one smaller than a notch, counts as up; a negative
            // one steps down.
            if (e.Delta > 0)
            {
                // A step is taken only if it stays within bounds, and the value is not snapped to
                // the limit. With Value 98, Increment 5 and Maximum 100, 103 exceeds the limit, so
                // the value stays 98. If Value is null, the sum is null, the comparison is false
                // and nothing changes.
                if (((rangeGainNumericUpDown.Value + rangeGainNumericUpDown.Increment) <= rangeGainNumericUpDown.Maximum))
                {
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Value + rangeGainNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if (((rangeGainNumericUpDown.Value - rangeGainNumericUpDown.Increment) >= rangeGainNumericUpDown.Minimum))
                {
                    rangeGainNumericUpDown.Value = rangeGainNumericUpDown.Value - rangeGainNumericUpDown.Increment;
                }
            }

            // Reports even when no step was taken, such as at a bound.
            rangeGainNumericUpDownValueChanged();
            // Marks the preview event handled so the bubbling wheel event is suppressed and one
            // notch moves the value only once.
            e.Handled = true;
        }
        
        private void zeroOffsetNumericUpDown_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            zeroOffsetNumericUpDownValueChanged();
        }

        private void zeroOffsetNumericUpDown_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            zeroOffsetNumericUpDownValueChanged();
        }

        /// <summary>
        /// Same wheel stepping, bound checks, report and suppression as the range-gain handler,
        /// applied to the zero-offset box.
        /// </summary>
        private void zeroOffsetNumericUpDown_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (((zeroOffsetNumericUpDown.Value + zeroOffsetNumericUpDown.Increment) <= zeroOffsetNumericUpDown.Maximum))
                {
                    zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Value + zeroOffsetNumericUpDown.Increment;
                }
            }
            else if (e.Delta < 0)
            {
                if (((zeroOffsetNumericUpDown.Value - zeroOffsetNumericUpDown.Increment) >= zeroOffsetNumericUpDown.Minimum))
                {
                    zeroOffsetNumericUpDown.Value = zeroOffsetNumericUpDown.Value - zeroOffsetNumericUpDown.Increment;
                }
            }

            zeroOffsetNumericUpDownValueChanged();
            e.Handled = true;
        }
    }
}
