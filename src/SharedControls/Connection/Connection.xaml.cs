/*
 * A window that receives two caller actions and a language code when it is built. Pressing its
 * close button runs the auto-save action first, then the close-dialog action, and then closes the
 * window. CloseForm lets other code close it without running either action.
 */
using System;
using System.Windows;

namespace TuningLibrary.BL.SharedControls.Connection
{
    public partial class Connection : Window
    {
        #region Fields

        private Action AutoSaveCallback;
        private Action CloseApplicationConnectionDialogCallback;

        #endregion

        #region Constructor

        public Connection(Action autoSaveCallback, Action closeApplicationConnectionDialogCallback, string language)
        {
            InitializeComponent();
            this.AutoSaveCallback = autoSaveCallback;
            this.CloseApplicationConnectionDialogCallback = closeApplicationConnectionDialogCallback;
            // The language dictionary is merged into this window's own resources, so its strings
            // apply only to this window.
            this.Resources.MergedDictionaries.Add(TuningLibrary.BL.Methods.ConfigurationMethods.GetLanguageDictionary(language)); 
        }
        #endregion

        #region Events

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Order matters: saving runs before the caller is told the dialog is closing.
            this.AutoSaveCallback();
            this.CloseApplicationConnectionDialogCallback();
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Methods

        public void CloseForm()
        {
            Close();
        }
        #endregion
    }
}
