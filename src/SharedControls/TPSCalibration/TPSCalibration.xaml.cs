/*
 * Runs a throttle position calibration dialog that records the lowest and highest readings pushed
 * in while calibration runs. Start, save, close and polarity changes go back to the caller through
 * the actions given to the constructor. The first click on the calibrate button starts calibration
 * and relabels it Save, and the second click saves and closes. updateRealTimeValue can be called
 * from any thread and marshals onto the UI thread. There it updates the progress bar and the
 * real-time text and, once calibration has started, the min/max labels. Closing the window by any
 * route calls the close callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TuningLibrary.BL.SharedControls.TPSCalibration
{
    /// <summary>
    /// Interaction logic for TPSCalibration.xaml
    /// </summary>
    public partial class TPSCalibration : Window
    {
        /// <summary>
        /// calibrationStarted and updateMinValue form three states: both false before the first
        /// click; both true until the half-second delay passes and the labels are seeded; then only
        /// calibrationStarted true while readings are tracked.
        /// </summary>
        private bool calibrationStarted = false;
        private bool updateMinValue = false;
        string CalibrationType = "";

        Action SetCalibrationOnCallback;
        Action SaveCalibrationCallback;
        Action CloseCalibrateDialogCallback;
        Action<int> UpdatePolarityCallback;

        public SolidColorBrush ProgressBarColor;
        public SolidColorBrush Color
        {
            get
            {
                return ProgressBarColor;
            }
        }
        /// <summary>
        /// Moved half a second ahead when calibration starts, so readings that arrive during that
        /// delay update only the bar and the text, not the min/max labels.
        /// </summary>
        DateTime calibrationStartTime = DateTime.Now;//Declare at global level


        /// <summary>
        /// Calibrate TPS
        /// </summary>
        public TPSCalibration(int tpsPolarity, Action setCalibrationOnCallback, Action saveCalibrationCallback, Action closeCalibrateDialogCallback,
                              Action<int> updatePolarityCallback, SolidColorBrush progressbarColor, string calibrationType, string language)
        {
            try
            {
                // The named elements used below are assigned by InitializeComponent, so touching
                // them before it would hit null.
                InitializeComponent();//This must be first!
                minLabel.Visibility = Visibility.Collapsed;
                maxLabel.Visibility = Visibility.Collapsed;
                this.Resources.MergedDictionaries.Add(TuningLibrary.BL.Methods.ConfigurationMethods.GetLanguageDictionary(language));
                CalibrationType = calibrationType;
                SetCalibrationOnCallback = setCalibrationOnCallback;
                SaveCalibrationCallback = saveCalibrationCallback;
                CloseCalibrateDialogCallback = closeCalibrateDialogCallback;
                UpdatePolarityCallback = updatePolarityCallback;
                ProgressBarColor = progressbarColor;
                calibrateUltraProgressBar.Foreground = ProgressBarColor;

                // Polarity 1 means falling and 0 means rising, matching the values
                // polarityButton_Click sends. Any other value runs neither branch, so the label
                // and image keep their initial content. The polarity button then changes nothing,
                // because it only recognises these two label texts.
                if (tpsPolarity == 1)
                {
                    tpsPolarityLabel.Content = "[Falling]";
                    tpsPolarityImageButton.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/PolarityDown32x32.png", UriKind.Relative));
                }
                else if (tpsPolarity == 0)
                {
                    tpsPolarityLabel.Content = "[Rising]";
                    tpsPolarityImageButton.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/PolarityUp32x32.png", UriKind.Relative));
                }

                // The comparison ignores case. Any other type keeps the window's existing title,
                // and in updateRealTimeValue it leaves the real-time text unchanged.
                switch (CalibrationType.ToLower())
                {
                    case "pedaltps":
                        this.Title = "Pedal Calibration";
                        break;
                    case "tpssensor":
                        this.Title = "TPS Calibration";
                        break;
                }

            }
            catch (Exception ex)
            {
                // Construction errors are only logged, so the window can still be shown with some
                // callbacks or fields not yet set.
                TuningLibrary.BL.Factories.Tuning.TuningFactory.LogError(ex.ToString());
            }
        }

        private void calibrateButton_Click(object sender, RoutedEventArgs e)
        {
            if (calibrationStarted == false)
            {
                // The labels show 0.0% until the first reading after the delay replaces them with
                // the seeds.
                updateMinValue = true;

                minLabel.Content = "0.0%";
                maxLabel.Content = "0.0%";

                SetCalibrationOnCallback();

                calibrationStartTime = DateTime.Now.AddSeconds(0.5);
                calibrateButtonLabel.Content = "Save";
                calibrationStarted = true;
            }
            else
            {
                minLabel.Visibility = Visibility.Collapsed;
                maxLabel.Visibility = Visibility.Collapsed;
                // The labels are hidden before saving. Close then raises Window_Closed, so the
                // close callback also runs after the save callback.
                SaveCalibrationCallback();
                calibrateButtonLabel.Content = "Calibrate";

                this.Close();
            }


        }

        public void updateRealTimeValue(double value)
        {
            // Invoke runs synchronously on the UI thread, so the calling thread waits until the
            // bar and labels are updated.
            this.Dispatcher.Invoke(() =>
            {
                // Any exception, such as label text that fails to parse, is swallowed, and the
                // rest of that reading's update is skipped.
                try
                {
                    if (updateMinValue)
                    {
                        if (DateTime.Now > calibrationStartTime)
                        {
                            // Seeding min at 100 and max at 0 makes the first tracked reading
                            // replace both, e.g. 37.2 gives min 37.2% and max 37.2%. The seeds are
                            // written in the same number format as the readings they are parsed with.
                            minLabel.Content = (100.0).ToString("N1") + "%";
                            maxLabel.Content = (0.0).ToString("N1") + "%";
                            updateMinValue = false;

                        }

                    }
                    else if (!updateMinValue && calibrationStarted == true)
                    {
                        if (DateTime.Now > calibrationStartTime)
                        {
                            // The running minimum and maximum exist only as label text and are
                            // parsed back on each reading. For example, with min 12.4% and max
                            // 80.0%, a reading of 85.26 leaves the min and sets the max to 85.3%.
                            double minimum = Convert.ToDouble(minLabel.Content.ToString().Replace('%', ' ').Trim());

                            if (value < minimum)
                            {
                                minLabel.Content = value.ToString("N1") + "%";

                            }

                            double maximum = Convert.ToDouble(maxLabel.Content.ToString().Replace('%', ' ').Trim());

                            if (value > maximum)
                            {
                                maxLabel.Content = value.ToString("N1") + "%";
                            }
                            // The labels first become visible with the first tracked reading,
                            // after the seeds have been written.
                            if (minLabel.Visibility != Visibility.Visible)
                            {
                                minLabel.Visibility = Visibility.Visible;
                                maxLabel.Visibility = Visibility.Visible;
                            }
                        }

                    }


                    // Convert.ToInt32 rounds to the nearest integer with halves going to even, so
                    // 36.5 shows as 36 and 37.5 as 38.
                    calibrateUltraProgressBar.Value = Convert.ToInt32(value);
                    switch (CalibrationType.ToLower())
                    {
                        case "pedaltps":
                            tpsRealTimeValue.Content = "Pedal TPS " + value.ToString("N1") + " %";
                            break;
                        case "tpssensor":

                            tpsRealTimeValue.Content = "TPS " + value.ToString("N1") + " %";
                            break;
                    }
                }
                catch
                {

                }
            });
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Called on every close, including the one that follows Save.
            CloseCalibrateDialogCallback();
        }

        private void polarityButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The label text itself holds the current polarity, and each click flips it and
                // reports 0 for rising or 1 for falling.
                if (tpsPolarityLabel.Content.ToString() == "[Falling]")
                {
                    tpsPolarityLabel.Content = "[Rising]";
                    tpsPolarityImageButton.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/PolarityUp32x32.png", UriKind.Relative));
                    UpdatePolarityCallback(0);
                }
                else if (tpsPolarityLabel.Content.ToString() == "[Rising]")
                {
                    tpsPolarityLabel.Content = "[Falling]";
                    tpsPolarityImageButton.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/PolarityDown32x32.png", UriKind.Relative));
                    UpdatePolarityCallback(1);
                }
            }
            catch
            {
            }
        }
    }
}
