/*
 * Confirmation dialog whose OK and Cancel handlers set DialogResult; in a window opened with
 * ShowDialog this closes it, and ShowDialog then returns true or false respectively.
 */
using System.Windows;

namespace TuningLibrary.BL.SharedControls.FirmwareSelection
{
    /// <summary>
    /// Interaction logic for FirmwareConfirmation.xaml
    /// </summary>
    public partial class FirmwareConfirmation : Window
    {
        public FirmwareConfirmation()
        {
            InitializeComponent();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
