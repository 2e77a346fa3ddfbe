/*
 * Shows a list of real-time alerts in a grid window, tags each alert with an icon chosen by its
 * type, and runs a callback supplied by the caller once the window has closed. The constructor
 * stores that callback, builds the XAML, merges the dictionary for the chosen language and then
 * fills the grid through AddRealTimeAlertToGrid. AddRealTimeAlertToGrid can be called again later
 * to replace the list shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TuningLibrary.BL.Entities.RealTimeError;
using TuningLibrary.BL.Enum.Shared;
using TuningLibrary.BL.Methods;

namespace TuningLibrary.BL.SharedControls.RealTimeErrors
{
    /// <summary>
    /// Interaction logic for RealTimeErrors.xaml
    /// </summary>
    public partial class RealTimeErrors : Window
    {
        /// <summary>
        /// Invoked from Window_Closed so the owner learns the dialog is gone; it is stored before
        /// InitializeComponent, so it is already set if a later constructor step throws.
        /// </summary>
        private Action RealTimeDialogClosingCallback;
        public RealTimeErrors(List<RealTimeError> errorsList, Action realTimeDialogClosingCallback, string language)
        {
            try
            {
                RealTimeDialogClosingCallback = realTimeDialogClosingCallback;
                InitializeComponent();
                this.Resources.MergedDictionaries.Add(ConfigurationMethods.GetLanguageDictionary(language));
                AddRealTimeAlertToGrid(errorsList);
            }
            catch (Exception ex)
            {
                
                MessageBox.Show("An error occured binding the alerts! Please contact your service provider. Error: " + ex.Message.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void AddRealTimeAlertToGrid(List<RealTimeError> errorsList)
        {
            try
            {
                // A null list leaves the grid exactly as it was.
                if (errorsList != null)
                {
                    List<RealTimeError> realTimeErrors = new List<RealTimeError>();
                    foreach (RealTimeError error in errorsList)
                    {
                        // The alert objects are changed in place, so the caller's list sees the
                        // new ImageSource; an alert of any other type keeps whatever ImageSource
                        // it had but is still listed.
                        if(error.Type == RealTimeErrorType.Error)
                        {
                            error.ImageSource = "/TuningLibrary.BL;component/Resources/Error16x16.png";
                        }
                        else if (error.Type == RealTimeErrorType.Warning)
                        {
                            error.ImageSource = "/TuningLibrary.BL;component/Resources/Warning16x16.png";
                        }
                        else if (error.Type == RealTimeErrorType.Information)
                        {
                            error.ImageSource = "/TuningLibrary.BL;component/Resources/Information16x16.png";
                        }
                        realTimeErrors.Add(error);
                    }
                    // Clearing ItemsSource first detaches the previous list before the new one is
                    // bound.
                    this.alertsDataGridView.ItemsSource = null;
                    this.alertsDataGridView.ItemsSource = realTimeErrors;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "An error occured adding the alert! Please contact your service provider. Error: " + ex.Message.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            RealTimeDialogClosingCallback.Invoke();
        }
    }
}
