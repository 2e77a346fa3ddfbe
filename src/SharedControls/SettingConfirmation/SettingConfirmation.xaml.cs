/*
 * Asks the user to confirm a change to the named setting, with text from the supplied language
 * dictionary, and reports the answer through DialogResult.
 */
using System.Windows;

namespace TuningLibrary.BL.SharedControls.SettingConfirmation
{
    /// <summary>
    /// Interaction logic for SettingConfirmation.xaml
    /// </summary>
    public partial class SettingConfirmation : Window
    {
        public SettingConfirmation(ResourceDictionary language, string settingName)
        {
            InitializeComponent();
            this.Resources.MergedDictionaries.Add(language);
            settingNameLabel.Content = settingName;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, which then returns
            // false.
            this.DialogResult = false;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
