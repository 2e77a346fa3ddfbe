/*
 * Shows a list of setup alerts in a grid with a count, after merging the caller's chosen language
 * dictionary into the window's resources; the close button only closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TuningLibrary.BL.SharedControls.SetupTableAlert
{
    /// <summary>
    /// Interaction logic for SetupTableAlert.xaml
    /// </summary>
    public partial class SetupTableAlert : Window
    {

        public SetupTableAlert(List<TuningLibrary.BL.Entities.SetupTableAlert.SetupAlert> alertsList,string language)
        {


            try
            {
                InitializeComponent();
                this.Resources.MergedDictionaries.Add(TuningLibrary.BL.Methods.ConfigurationMethods.GetLanguageDictionary(language));
                // A null list leaves the grid unbound and the counter label at its initial
                // content, while an empty list binds and reads "0 alerts detected!".
                if (alertsList != null)
                {
                    alertsDataGridView.ItemsSource = alertsList;
                    alertsCounterLabel.Content = alertsList.Count.ToString() + " alerts detected!";
                }
            }
            catch(Exception ex)
            {
                // An error from InitializeComponent, the dictionary lookup or the binding is shown
                // to the user, and the window is still created.
                MessageBox.Show("An error occured binding the alerts! Please contact your service provider. Error: " + ex.Message.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error); ;
            }


        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
