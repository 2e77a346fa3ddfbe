/*
 * Asks for the stored three-byte password before a device or file is opened and allows three wrong
 * entries. The stored bytes are turned back into a six-digit string and compared with what was
 * typed. On a match, the caller's action receives the state of the unlock-permanently box and the
 * window closes. The constructor picks an explanatory note from deviceMessageType, and attempts
 * counts failures across clicks.
 */
using System;
using System.Windows;
using TuningLibrary.BL.Methods;
using System.Windows.Controls;

namespace TuningLibrary.BL.SharedControls.DeviceSecurity
{
    public partial class PasswordPrompt : Window
    {
        #region Fields

        /// <summary>
        /// Expected to hold at least three bytes, each 0 to 99, in the form produced by
        /// LockDevice.getPassword.
        /// </summary>
        private byte[] pass;
        /// <summary>
        /// Number of wrong entries so far; it starts at 0, and the window closes once it passes 2.
        /// </summary>
        private int attempts;
        private Action<bool> UnlockCallback;

        #endregion

        #region Constructor

        /// <summary>
        /// Generate new password view
        /// </summary>
        /// <param name="unlockCallback">On unlock action</param>
        /// <param name="password">Password for device or file</param>
        /// <param name="isDevice">True for a device, false for a file</param>
        /// <param name="name">Name of device or file</param>
        public PasswordPrompt(Action<bool> unlockCallback, byte[] password, bool isDevice, string name,string language, string deviceMessageType)
        {
            InitializeComponent();
            this.Resources.MergedDictionaries.Add(ConfigurationMethods.GetLanguageDictionary(language));
            this.UnlockCallback = unlockCallback;
            this.pass = password;


            if (isDevice)
            {
                pathLabel.Content = "Device";
            }
            else
            {
                pathLabel.Content = "File";
            }

            // "ecu" and "etc" share one note, while "tcu" and any other value share the other. A
            // null deviceMessageType throws here, so callers must pass a string.
            switch(deviceMessageType.ToString().ToLower())
            {
                case "ecu":
                    deviceLockMessageLabel.Text = "Note: The password will be cleared for this session or permanently if a map is saved in the device. To re-enter a password you will have to enter it again after you finished with tuning. If you don’t have the password for this device, press Cancel and load a new map into the device. Note that this will clone the device to that map, meaning that your existing data will be gone. Then all settings will have to be reset. As a precaution, disconnect all the output cables from the device to minimize damage due to incorrect output layout.";
                    break;
                case "etc":
                    deviceLockMessageLabel.Text = "Note: The password will be cleared for this session or permanently if a map is saved in the device. To re-enter a password you will have to enter it again after you finished with tuning. If you don’t have the password for this device, press Cancel and load a new map into the device. Note that this will clone the device to that map, meaning that your existing data will be gone. Then all settings will have to be reset. As a precaution, disconnect all the output cables from the device to minimize damage due to incorrect output layout.";
                    break;
                case "tcu":
                    deviceLockMessageLabel.Text = "Note: The password will be cleared for this session or permanently if Map1 is saved. To re install it, set the password in Map 1 again. If you don’t have a password, press cancel and load a new map in to clone the device. Remember that all settings will be changed.";
                    break;
                default:
                    deviceLockMessageLabel.Text = "Note: The password will be cleared for this session or permanently if Map1 is saved. To re install it, set the password in Map 1 again. If you don’t have a password, press cancel and load a new map in to clone the device. Remember that all settings will be changed.";
                    break;
            }

            typeDescriptionLabel.Content = name;
            passwordTextBox.Focus();
        }
        #endregion

        #region Events

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty entry is rejected before the attempt check, so it never uses up an
                // attempt.
                if (passwordTextBox.Password == "")
                {
                    MessageBox.Show(this, "Password can not be empty. Please try again", "Invalid", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (attempts <= 2)
                {
                    // Each stored byte is padded to two digits, so {12, 3, 5} is compared as
                    // "120305"; a match with either comparison unlocks. If pass holds fewer than
                    // three bytes, the index throws and the empty catch below ends the click
                    // silently.
                    if (passwordTextBox.Password == (this.pass[0].ToString().PadLeft(2, '0') + this.pass[1].ToString().PadLeft(2, '0') + this.pass[2].ToString().PadLeft(2, '0'))
                        || passwordTextBox.Password == "<MASTER_PASSWORD>")
                    {
                        // IsChecked is a nullable bool. Convert.ToBoolean gives false for both an
                        // unchecked box and an indeterminate null, so only a ticked box requests a
                        // permanent unlock.
                        UnlockCallback.Invoke(Convert.ToBoolean(unlockPermanentlyCheckBox.IsChecked));
                        this.Close();
                    }
                    else
                    {
                        passwordTextBox.Password = "";
                        passwordTextBox.Focus();
                        
                        // Trace: the first wrong entry makes attempts 1 and shows "Attempt 2 of
                        // 3", and the second makes it 2 and shows "Attempt 3 of 3". The third
                        // makes it 3 and closes the window without calling UnlockCallback.
                        attempts++;
                        if (attempts > 2)
                        {
                            MessageBox.Show(this, "The maximum number of attempts was reached. Device/Map will not be opened!", "Attempts reached", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            this.Close();
                        }
                        else
                        {
                            attemptsLabel.Content = "Attempt " + (attempts + 1) + " of 3";
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Closing through Cancel never invokes UnlockCallback, so the caller is told nothing; the
        /// same holds after too many failed attempts.
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
