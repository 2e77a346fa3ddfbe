/*
 * Offers download, upload, clone and saving device-only graph data, each carried out by a
 * caller-supplied callback, with buttons hidden according to the allow flags. The OptionSelected
 * flag ties the handlers together: each action sets it before closing, so Window_Closing skips its
 * auto-save prompt and Window_Closed skips the reconnect and close-connection callbacks. If the
 * window closes with no action chosen and an AutoSave callback exists, the user must confirm: Yes
 * auto-saves and runs the close-connection callback, and No cancels the close. With no AutoSave
 * callback, Window_Closed instead reconnects the device and runs the close-connection callback.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TuningLibrary.BL.Methods;

namespace TuningLibrary.BL.SharedControls.UploadDownload
{
    public partial class UploadDownload : Window
    {
        private Action<bool, bool> UploadCallback;
        private Action DownloadCallback;
        private Action AutoSave;
        private Action CloseApplicationConnectionDialogCallback;
        private Action CloneCallback;
        private Action DeviceOnlyGraphsSaveCallback;
        private Action ReconnectDeviceAfterMapLoad;
        /// <summary>
        /// Set by every path that has already dealt with the outcome; Window_Closing and
        /// Window_Closed read it to skip their own prompt and callbacks.
        /// </summary>
        private bool OptionSelected = false;
        private bool Read250 = true;
        private bool MapChanged = false;
        private string Lang;

        public UploadDownload(Action<bool, bool> uploadCallback, Action downloadCallback, Action closeApplicationConnectionDialogCallback, Action cloneCallback, Action deviceOnlyGraphsSaveCallback, Action autoSave, Action reconnectDeviceAfterMapLoad, bool read250, string language, bool mapChanged, 
            bool allowClone, bool allowSaveDeviceOnly, bool allowUpload, bool allowDownload, bool allowGraphSave)
        {
            InitializeComponent();
            Lang = language;
            this.Resources.MergedDictionaries.Add(ConfigurationMethods.GetLanguageDictionary(language));            
            UploadCallback = uploadCallback;
            DownloadCallback = downloadCallback;
            CloneCallback = cloneCallback;
            CloseApplicationConnectionDialogCallback = closeApplicationConnectionDialogCallback;
            AutoSave = autoSave;
            ReconnectDeviceAfterMapLoad = reconnectDeviceAfterMapLoad;
            Read250 = read250;
            MapChanged = mapChanged;
            DeviceOnlyGraphsSaveCallback = deviceOnlyGraphsSaveCallback;

            if (!allowClone) cloneButton.Visibility = Visibility.Collapsed;
            if (!allowSaveDeviceOnly) saveDeviceDataButton.Visibility = Visibility.Collapsed;
            if (!allowDownload) downloadButton.Visibility = Visibility.Collapsed;
            if (!allowUpload) uploadButton.Visibility = Visibility.Collapsed;
            // saveDeviceDataButton is hidden when either allowSaveDeviceOnly or allowGraphSave is
            // false, so it shows only when both are true.
            if (!allowGraphSave) saveDeviceDataButton.Visibility = Visibility.Collapsed;
        }
        private void downloadButton_Click(object sender, RoutedEventArgs e)
        {
            OptionSelected = true;
            // The window is hidden before the callback and closed after it, so it stays out of
            // sight while the download runs; OptionSelected is set first so the close runs no
            // prompt and no reconnect.
            this.Hide();
            DownloadCallback.Invoke();
            this.Close();
        }

        private void uploadButton_Click(object sender, RoutedEventArgs e)
        {
            OptionSelected = true;
            this.Hide();
            // Read250 and MapChanged are passed through exactly as the constructor received them.
            UploadCallback.Invoke(Read250, MapChanged);
            this.Close();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With an AutoSave callback the close must be confirmed, and answering No leaves
                // the window open with nothing done. OptionSelected is set before Close so that
                // Window_Closing does not ask a second time.
                if (AutoSave != null)
                {
                    if (MessageBox.Show("Your are about to close the application. Please note that the map will be auto saved. Are you sure you want to continue?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        OptionSelected = true;
                        AutoSave.Invoke();
                        CloseApplicationConnectionDialogCallback.Invoke();
                        Close();
                    }
                }
                else
                {
                    // With no AutoSave callback, OptionSelected is still false here, so Close
                    // leads Window_Closed to run the reconnect and close-connection callbacks.
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occured during the closing procedure. Error: " + ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            if (!OptionSelected)
            {
                // Reached when the window closed without an action or a confirmed auto-save, for
                // example when AutoSave is null.
                ReconnectDeviceAfterMapLoad.Invoke();
                CloseApplicationConnectionDialogCallback.Invoke();
            }
        }

        private void CloneButton_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation dialog gets a fresh lookup of the same language dictionary and is
            // owned by this window. ShowDialog returns false or null unless OK was pressed, and
            // only true starts the clone.
            ResourceDictionary rd = ConfigurationMethods.GetLanguageDictionary(Lang);
            CloneConfirmation cloneConfirmation = new CloneConfirmation(rd);
            cloneConfirmation.Owner = this;
            if (cloneConfirmation.ShowDialog() == true)
            {
                OptionSelected = true;
                this.Hide();
                CloneCallback.Invoke();
                this.Close();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (!OptionSelected)
                {
                    if (AutoSave != null)
                    {
                        if (MessageBox.Show("Your are about to close the application. Please note that the map will be auto saved. Are you sure you want to continue?", "Close", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            OptionSelected = true;
                            AutoSave.Invoke();
                            CloseApplicationConnectionDialogCallback.Invoke();
                        }
                        else
                        {
                            // Answering No keeps the window open with OptionSelected still false,
                            // so a later attempt to close asks again.
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occured during the closing procedure. Error: " + ex.ToString(), "Error"
                    , MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SaveDeviceDataButton_Click(object sender, RoutedEventArgs e)
        {
            OptionSelected = true;
            this.Hide();
            DeviceOnlyGraphsSaveCallback.Invoke();
            this.Close();
        }
    }
}
