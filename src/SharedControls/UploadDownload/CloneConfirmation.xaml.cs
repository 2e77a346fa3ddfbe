/*
 * Modal yes-or-no dialog that confirms a clone, using the caller's language resources; each button
 * sets DialogResult, which closes the window and becomes ShowDialog's return value.
 */
using System.Windows;
using System.Windows.Controls;

namespace TuningLibrary.BL.SharedControls.UploadDownload
{
    public partial class CloneConfirmation : Window
    {
        public CloneConfirmation(ResourceDictionary language)
        {
            InitializeComponent();
            this.Resources.MergedDictionaries.Add(language);
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
