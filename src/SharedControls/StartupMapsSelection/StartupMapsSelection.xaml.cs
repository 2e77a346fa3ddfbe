/*
 * Lets the user pick a startup map file from a remote folder tree laid out as tuner, StartupMaps,
 * device type, version and file, and hands the chosen file's path and name to a callback. The
 * constructor lists the device-type folders, filtered by firmwareTypeLocked; selecting one runs
 * loadVersions, which lists the version folders and preselects the one matching version, which in
 * turn runs loadMaps. loadMaps lists the files in that version folder, filtered by
 * FirmwareNumberLocked and HardwareTypeDescription. Each step first clears or disables the later
 * controls, and the no-map label appears when a level comes back empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using TuningLibrary.BL.Methods;

namespace TuningLibrary.BL.SharedControls.StartupMapsSelection
{
    /// <summary>
    /// Interaction logic for StartupMapsSelection.xaml
    /// </summary>
    public partial class StartupMapsSelection : Window
    {
        /// <summary>
        /// Base of every listing path and of the path passed to the callback; each lower level is
        /// appended after a slash.
        /// </summary>
        private string rootDirURL = "https://portal.tuning-maps.example/Portal/brand/";
        string tunerName = "" ;
        string softwareType = "";
        string version = "";
        /// <summary>
        /// Receives the full path of the chosen map file and its bare file name, in that order.
        /// </summary>
        private Action<string, string> processStartupMapSelectionCallback;
        /// <summary>
        /// When not blank, only file names containing this text are offered.
        /// </summary>
        string HardwareTypeDescription = "";
        /// <summary>
        /// When between 1 and 254, only file names containing this number with a space on each side
        /// are offered.
        /// </summary>
        private short FirmwareNumberLocked;

        public StartupMapsSelection(string _tunerName,int hardwareReleaseID, Action<string, string> _processStartupMapSelectionCallback, short firmwareTypeLocked, short firmwareNumberLocked, string _version, string _softwareType, string hardwareTypeDescription)
        {
            InitializeComponent();
            processStartupMapSelectionCallback = _processStartupMapSelectionCallback;
            softwareType = _softwareType;
            version = _version;
            tunerName = _tunerName;
            FirmwareNumberLocked = firmwareNumberLocked;
            HardwareTypeDescription = hardwareTypeDescription;

            // All selection controls start disabled with the no-map label hidden; later steps
            // enable them only when a level has entries.
            okButton.IsEnabled = false;
            startupMapFileComboBox.IsEnabled = false;
            startupMapFileComboBox.Items.Clear();
            noStartupMapLabel.Visibility = Visibility.Hidden;
            
            // Lists the tuner's StartupMaps folder with the same second argument that loadVersions
            // uses, while loadMaps passes false; a null result is treated like an empty one.
            List<string> directories = SharedDeviceMethods.ListDirectoryFolders(rootDirURL + "/" + tunerName + "/StartupMaps/",true);
            
            okButton.IsEnabled = false;
            // Only entries containing a slash are kept, and the slashes are stripped before an
            // entry is shown.
            directories = directories?.FindAll(x => x.Contains("/"));
            if (directories != null && directories.Count > 0)
            {
                foreach (string dir in directories)
                {
                    // A firmwareTypeLocked from 1 to 254 admits only the one folder named in its
                    // case, compared in upper case so a folder named Tcu matches TCU; a code with
                    // no case, such as 5, admits nothing. Zero, negative values and 255 list every
                    // folder.
                    if (firmwareTypeLocked > 0 && firmwareTypeLocked < 255)
                    {
                        string _dir = dir.Replace("/","");
                        switch (firmwareTypeLocked)
                        {
                            case 1:
                                if (_dir.ToUpper() == "ECU")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 2:
                                if (_dir.ToUpper() == "TCU")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 3:
                                if (_dir.ToUpper() == "CAM")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 4:
                                if (_dir.ToUpper() == "ETC")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 9:
                            case 13:
                                if (_dir.ToUpper() == "X_TEST MAP")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 14:
                                if (_dir.ToUpper() == "ECU PROMOTIONAL")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 15:
                                if (_dir.ToUpper() == "TCU PROMOTIONAL")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 18:
                                if (_dir.ToUpper() == "FAN CONTROL")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 19:
                                if (_dir.ToUpper() == "CLIMATE CONTROL")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                            case 20:
                                if (_dir.ToUpper() == "SIGNAL CONVERTER")
                                {
                                    deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                                }
                                break;
                        }
                    }
                    else
                    {
                        deviceTypeComboBox.Items.Add(dir.Replace("/", ""));
                    }
                }
                // Selecting the first device type raises DeviceTypeComboBox_SelectionChanged,
                // which loads its versions and, through them, its files.
                if (deviceTypeComboBox.Items.Count > 0)
                {
                    deviceTypeComboBox.SelectedIndex = 0;
                }
                else
                {
                    // Folders were found but none passed the type filter, so the dialog shows that
                    // it has no maps and stays disabled.
                    noStartupMapLabel.Visibility = Visibility.Visible;
                    okButton.IsEnabled = false;
                    versionComboBox.IsEnabled = false;
                    noStartupMapLabel.IsEnabled = false;
                    deviceTypeComboBox.IsEnabled = false;
                }
            }
            else
            {
                noStartupMapLabel.Visibility = Visibility.Visible;
                okButton.IsEnabled = false;
                versionComboBox.IsEnabled = false;
                noStartupMapLabel.IsEnabled = false;
                deviceTypeComboBox.IsEnabled = false;
            }

        }

        private void DeviceTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            loadVersions();
        }

        public void loadVersions()
        {
            try
            {
                // Clears the versions and disables the later controls before listing, so an error,
                // which the catch below swallows, or an empty result leaves them disabled.
                versionComboBox.Items.Clear();
                versionComboBox.IsEnabled = false;
                startupMapFileComboBox.IsEnabled = false;
                noStartupMapLabel.Visibility = Visibility.Hidden;
                okButton.IsEnabled = false;
                List<string> directories = SharedDeviceMethods.ListDirectoryFolders(rootDirURL + "/" + tunerName + "/StartupMaps/" + deviceTypeComboBox.SelectedValue?.ToString(),true);
                directories = directories?.FindAll(x => x.Contains("/"));
                if (directories != null && directories.Count > 0)
                {
                    foreach (string dir in directories)
                    {
                        versionComboBox.Items.Add(dir.Replace("/", ""));
                    }

                    // Finds the position of the stored version: with folders 1.0/ and 2.0/ and
                    // version 2.0 the loop stops at 1, while a version that is not listed leaves
                    // selIndex equal to the folder count, here 2.
                    int selIndex = 0;
                    foreach (string dir in directories)
                    {
                        if (dir.Replace("/", "") == version)
                            break;
                        selIndex++;
                    }

                    versionComboBox.IsEnabled = false;
                    // Changing the selected index raises VersionComboBox_SelectionChanged, which
                    // loads the files for that version.
                    versionComboBox.SelectedIndex = selIndex;
                }
                else
                {
                    // With no version folders the no-map label is shown and the later controls
                    // stay disabled.
                    noStartupMapLabel.Visibility = Visibility.Visible;
                    okButton.IsEnabled = false;
                    startupMapFileComboBox.IsEnabled = false;
                    versionComboBox.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void VersionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            loadMaps();
        }

        public void loadMaps()
        {
            try
            {
                startupMapFileComboBox.IsEnabled = false;
                startupMapFileComboBox.Items.Clear();
                noStartupMapLabel.Visibility = Visibility.Hidden;

                using (WebClient ftpClient = new WebClient())
                using (Stream ftpStream = ftpClient.OpenRead(rootDirURL + "/" + tunerName + "/StartupMaps/"))
                {
                    // Lists the entries of the selected version folder; unlike the folder levels,
                    // these are not filtered for slashes and are shown as returned.
                    List<string> files = SharedDeviceMethods.ListDirectoryFolders(rootDirURL + "/" + tunerName + "/StartupMaps/" + deviceTypeComboBox.SelectedValue?.ToString() + "/" + versionComboBox.SelectedValue?.ToString(), false);
                    if (files != null && files.Count > 0)
                    {
                        startupMapFileComboBox.IsEnabled = true;
                        // OK is enabled as soon as the listing has entries, even if the filters
                        // below keep none; in that case okButton_Click does nothing because its
                        // item count check fails.
                        okButton.IsEnabled = true;
                        foreach (string file in files)
                        {
                            // The firmware filter comes first, then the hardware filter: with
                            // FirmwareNumberLocked 7, a file named Map 7 A.bin passes because it
                            // contains " 7 ", but Map 17 A.bin does not, and neither does a name
                            // that starts or ends with the number.
                            if (FirmwareNumberLocked > 0 && FirmwareNumberLocked < 255)
                            {
                                if (file.Contains(" " + FirmwareNumberLocked.ToString() + " "))
                                {
                                    // A blank or whitespace description turns the hardware filter
                                    // off; otherwise the match is a case-sensitive substring test.
                                    if (HardwareTypeDescription != null && HardwareTypeDescription.Trim() != "")
                                    {
                                        if (file.Contains(HardwareTypeDescription))
                                        {
                                            startupMapFileComboBox.Items.Add(file);
                                        }
                                    }
                                    else
                                    {
                                        startupMapFileComboBox.Items.Add(file);
                                    }
                                }
                            }
                            else
                            {
                                if (HardwareTypeDescription != null && HardwareTypeDescription.Trim() != "")
                                {
                                    if (file.Contains(HardwareTypeDescription))
                                    {
                                        startupMapFileComboBox.Items.Add(file);
                                    }
                                }
                                else
                                {
                                    startupMapFileComboBox.Items.Add(file);
                                }
                            }
                        }

                        // Preselects the first file that passed the filters; if none did, the list
                        // stays empty and the no-map label stays hidden.
                        if (startupMapFileComboBox.Items.Count > 0)
                        {
                            startupMapFileComboBox.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        okButton.IsEnabled = false;
                        noStartupMapLabel.Visibility = Visibility.Visible;
                    }
                }
            }
            catch
            {
                // Any failure while opening or listing shows the no-map label.
                noStartupMapLabel.Visibility = Visibility.Visible;
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when no file passed the filters, even though OK may be enabled.
                if (startupMapFileComboBox.Items.Count > 0)
                {
                    // Joins the root, tuner, device type, version and file name into the full path
                    // passed to the callback.
                    string startMapFile = rootDirURL + "/" + tunerName + "/StartupMaps/" + deviceTypeComboBox.SelectedValue?.ToString() + "/" + versionComboBox.SelectedValue?.ToString() + "/" + startupMapFileComboBox.SelectedValue?.ToString();
                    if (MessageBox.Show(Application.Current.MainWindow, "You are about to download and upload the startup map file (" + startupMapFileComboBox.SelectedValue.ToString() + ") to the connected device." + Environment.NewLine + Environment.NewLine + " Are you sure you want to continue?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The window is hidden, not closed, before the callback runs; any
                        // exception from the callback is swallowed by the catch below.
                        this.Hide();
                        processStartupMapSelectionCallback.Invoke(startMapFile, startupMapFileComboBox.SelectedValue.ToString());
                    }
                }
            }
            catch
            {
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing without OK never invokes the callback.
            this.Close();
        }
    }
}
