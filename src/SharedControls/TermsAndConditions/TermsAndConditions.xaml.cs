/*
 * Shows a terms image with a confirm checkbox and reports the user's choice through an accept and
 * a decline callback. acceptedTerms decides, when the window closes, whether the decline callback
 * is also called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TuningLibrary.BL.SharedControls.TermsAndConditions
{
    /// <summary>
    /// Interaction logic for TermsAndConditions.xaml
    /// </summary>
    public partial class TermsAndConditions : Window
    {
        Action AcceptCallback;
        Action DeclineCallBack;
        int CustomerCode = 1;
        bool acceptedTerms = false;
        public TermsAndConditions(Action acceptCallback, Action declineCallback, int customerCode)
        {
            try
            {
                InitializeComponent();

                AcceptCallback = acceptCallback;

                DeclineCallBack = declineCallback;

                CustomerCode = customerCode;
                TermsAndConditionsImage.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/TermsAndConditionsTalvatra.png", UriKind.Relative));


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());

            }
        }

        private void declineButton_Click(object sender, RoutedEventArgs e)
        {
            // Only invokes the callback and does not close the window; Window_Closed also calls
            // the decline callback whenever the window closes without acceptance.
            DeclineCallBack();
        }

        private void acceptButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accepting requires the checkbox to be ticked; otherwise a warning is shown and
                // the window stays open.
                if (confirmCheckBox.IsChecked.Value)
                {
                    // The flag is set before Close so Window_Closed does not also report a
                    // decline. The window is hidden while the accept callback runs.
                    acceptedTerms = true;

                    this.Hide();
                    AcceptCallback();
                    this.Close();

                }
                else
                {
                    MessageBox.Show("Please check the confirm checkbox first before continuing!", "Confirmation", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
            }
            catch
            {
                MessageBox.Show(this, "Terms and conditions accept could not be saved. Please restart your application and try again!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                // The accept did not go through: closing reports a decline.
                acceptedTerms = false;
                this.Close();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Any close without a completed accept, including closing from the title bar, counts
            // as a decline.
            if (acceptedTerms == false)
            {
                DeclineCallBack();
            }
        }
    }
}
