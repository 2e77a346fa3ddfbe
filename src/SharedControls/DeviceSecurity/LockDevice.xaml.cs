/*
 * Collects a new six-digit password twice and checks that both entries match and are all ASCII
 * digits. It then packs the password into three bytes and hands them to the caller's action before
 * closing. The key filter narrows what can be typed into the first box, okButton_Click validates
 * the result, and getPassword does the packing. The six-digit check must therefore stay ahead of
 * any call to getPassword.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace TuningLibrary.BL.SharedControls.DeviceSecurity
{
    public partial class LockDevice : Window
    {
        #region Fields

        /// <summary>
        /// Receives the packed three-byte password. It is invoked at most once, and only from
        /// okButton_Click after validation.
        /// </summary>
        private Action<byte[]> UpdateMapPasswordCallback;

        #endregion

        #region Constructor

        /// <summary>
        /// Generate new password view
        /// </summary>
        /// <param name="updateMapPasswordCallback">On save map password</param>
        /// <param name="isDevice">True for a device, false for a file</param>
        /// <param name="name">Name of device or file</param>
        public LockDevice(Action<byte[]> updateMapPasswordCallback, bool isDevice, string name, string language)
        {
            InitializeComponent();

            this.Resources.MergedDictionaries.Add(Methods.ConfigurationMethods.GetLanguageDictionary(language));

            this.UpdateMapPasswordCallback = updateMapPasswordCallback;

            if (isDevice)
            {
                pathLabel.Content = "Device";
            }
            else
            {
                pathLabel.Content = "File";
            }
            typeDescriptionLabel.Content = name;
            passwordTextBox.Focus();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Splits the string into two-digit chunks and parses each one as a decimal byte, so each
        /// byte is 0 to 99; for "120305" the result is {12, 3, 5}. The leading zero of "03" is lost
        /// here, which is why PasswordPrompt rebuilds each byte with PadLeft(2, '0').
        /// </summary>
        byte[] getPassword(string newPassword)
        {
            string firstPart = "";
            string secondPart = "";
            string thirdPart = "";
            // Only the six-character case is reached from okButton_Click. For a shorter string the
            // unfilled parts stay empty, and a longer string leaves all three empty;
            // Convert.ToByte throws FormatException on an empty string, so callers must pass
            // exactly six digits.
            switch (newPassword.Length)
            {
                case 1:
                    firstPart = newPassword.Substring(0, 1);
                    break;
                case 2:
                    firstPart = newPassword.Substring(0, 2);
                    break;
                case 3:
                    firstPart = newPassword.Substring(0, 2);
                    secondPart = newPassword.Substring(2, 1);
                    break;
                case 4:
                    firstPart = newPassword.Substring(0, 2);
                    secondPart = newPassword.Substring(2, 2);
                    break;
                case 5:
                    firstPart = newPassword.Substring(0, 2);
                    secondPart = newPassword.Substring(2, 2);
                    thirdPart = newPassword.Substring(4, 1);
                    break;
                case 6:
                    firstPart = newPassword.Substring(0, 2);
                    secondPart = newPassword.Substring(2, 2);
                    thirdPart = newPassword.Substring(4, 2);
                    break;
            }
            byte first = Convert.ToByte(firstPart);
            byte second = Convert.ToByte(secondPart);
            byte third = Convert.ToByte(thirdPart);
            return (new byte[3] { first, second, third });
        }

        #endregion

        #region Events

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The match is checked first, so a mismatched pair gets the mismatch warning even if
            // neither entry is six digits long.
            if (passwordTextBox.Password == confirmPasswordTextBox.Password)
            {
                // The key filter lets Shift plus a digit key through, which can type symbols. This
                // character check is what guarantees that Convert.ToByte in getPassword will
                // succeed.
                if (passwordTextBox.Password.Length == 6 && passwordTextBox.Password.All(char.IsAsciiDigit))
                {
                    // The window is hidden before the callback runs, so it is not visible while
                    // the caller handles the bytes. It is closed only after the callback returns.
                    Hide();
                    UpdateMapPasswordCallback.Invoke(getPassword(passwordTextBox.Password));
                    Close();
                }
                else
                {
                    MessageBox.Show("Invalid password Password must be 6 digits long. Please try again.", "Invalid", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    passwordTextBox.Focus();
                }
            }
            else
            {
                MessageBox.Show( "Passwords does not match. Please try again.","Warning", MessageBoxButton.OK,MessageBoxImage.Exclamation);
                passwordTextBox.Focus();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Lets only top-row and keypad digits, plus Back, Tab, Delete, Up and Down, reach the box;
        /// every other key is marked handled and swallowed. The key is tested without its
        /// modifiers, so this narrows input but does not replace the check in okButton_Click.
        /// </summary>
        private void passwordTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.Back:
                case Key.Tab:
                case Key.Delete:
                case Key.Down:
                case Key.Up:
                    e.Handled = false;
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }
        #endregion
    }
}
