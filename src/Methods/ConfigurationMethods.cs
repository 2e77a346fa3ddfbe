/*
 * Reads and writes the application's appSettings through System.Configuration, seeds a large set
 * of default entries, and picks a WPF language resource dictionary. Reads go through
 * RetrieveSettings, which uses a case-insensitive dictionary cached in static fields. That
 * dictionary is rebuilt whenever the config file's last-write time or length changes. SaveSettings
 * writes straight to the file and then drops the cache, so the next read reloads it. The cache
 * fields are only touched under one lock. CreateSharedSettings only stages missing defaults on a
 * Configuration object supplied by the caller, and every other public method logs failures through
 * TuningFactory.LogError instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows;
using TuningLibrary.BL.Factories.Tuning;

namespace TuningLibrary.BL.Methods
{
    /// <summary>
    /// All members are static, so the settings cache below is shared by every caller in the
    /// process.
    /// </summary>
    public static class ConfigurationMethods
    {
        /// <summary>
        /// Guards settingsCache and the two stamp fields so a reload and a clear cannot interleave;
        /// GetCachedSettings and ClearSettingsCache both take it.
        /// </summary>
        private static readonly object settingsCacheLock = new object();
        /// <summary>
        /// Resolved once, when the class is first used; if the file is absent at first and appears
        /// later, its stamp changes and the next read reloads.
        /// </summary>
        private static readonly string settingsFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
        /// <summary>
        /// Null means no snapshot has been built yet or it was cleared; the next GetCachedSettings
        /// call rebuilds it.
        /// </summary>
        private static Dictionary<string, string> settingsCache = null;
        private static DateTime settingsFileLastWriteTimeUtc = DateTime.MinValue;
        /// <summary>
        /// -1 is a starting value no real stamp can equal: ReadSettingsFileStamp yields a length of
        /// 0 or more, or -2 when the file is missing or unreadable.
        /// </summary>
        private static long settingsFileLength = -1;

        /// <summary>
        /// Returns the current settings snapshot and reloads from disk only when needed. For
        /// example, two calls with no edit in between see the same write time and length, so the
        /// second call returns the same dictionary instance. After an edit that changes either
        /// value, the whole appSettings section is read again. The caller gets the shared cached
        /// instance, not a copy.
        /// </summary>
        private static Dictionary<string, string> GetCachedSettings()
        {
            lock (settingsCacheLock)
            {
                DateTime currentWriteTimeUtc;
                long currentLength;
                // If a write lands between this stamp read and the load below, the stored stamp is
                // the older one, so the next call sees a difference and reloads once more rather
                // than keeping stale values.
                ReadSettingsFileStamp(out currentWriteTimeUtc, out currentLength);

                // Any of the three conditions forces a full rebuild; there is no partial update.
                if (settingsCache == null || currentWriteTimeUtc != settingsFileLastWriteTimeUtc || currentLength != settingsFileLength)
                {
                    // A fresh Configuration is opened instead of reading
                    // ConfigurationManager.AppSettings, so values come from the file rather than
                    // from the section the process loaded earlier.
                    Configuration loadedConfig =
                        ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                    // Keys compare ordinal ignore-case, so a lookup of "language" finds
                    // "Language". If the file holds two keys differing only in case, the one the
                    // loop reaches later overwrites the earlier.
                    Dictionary<string, string> loadedSettings =
                        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                    foreach (KeyValueConfigurationElement setting in loadedConfig.AppSettings.Settings)
                    {
                        loadedSettings[setting.Key] = setting.Value;
                    }

                    // The old dictionary is replaced by reference rather than refilled in place,
                    // so a caller still holding the previous snapshot keeps a complete, unchanged
                    // set after the lock is released.
                    settingsCache = loadedSettings;
                    settingsFileLastWriteTimeUtc = currentWriteTimeUtc;
                    settingsFileLength = currentLength;
                }

                return settingsCache;
            }
        }

        /// <summary>
        /// Produces the pair used as a cheap change marker for the config file. A missing file and
        /// any exception, such as a bad path or denied access, both give DateTime.MinValue and -2.
        /// Repeated calls while the file stays unreadable therefore compare equal and do not force
        /// reloads.
        /// </summary>
        private static void ReadSettingsFileStamp(out DateTime lastWriteTimeUtc, out long length)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(settingsFilePath);
                if (fileInfo.Exists)
                {
                    lastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
                    length = fileInfo.Length;
                    return;
                }
            }
            catch
            {
                // Keep defaults below when file stamp cannot be read.
            }

            // Reached both when the file does not exist and when the try block failed.
            lastWriteTimeUtc = DateTime.MinValue;
            length = -2;
        }

        /// <summary>
        /// Forces the next read to reload even when the stamp looks unchanged. For example, saving
        /// "0" over "1" keeps the file length the same, and a coarse filesystem timestamp may leave
        /// the write time equal to the stored one.
        /// </summary>
        private static void ClearSettingsCache()
        {
            lock (settingsCacheLock)
            {
                // The stamp fields are left as they are, because a null cache already satisfies
                // the reload test.
                settingsCache = null;
            }
        }

        /// <summary>
        /// Looks up keyname in the cached snapshot and returns its text unchanged; type is used
        /// only to choose a fallback when the lookup fails. Every failure lands in the catch block,
        /// is logged and returns the fallback instead of throwing. That includes an absent key, a
        /// null keyname and a config file that cannot be loaded.
        /// </summary>
        public static string RetrieveSettings(string keyname, TypeCode type)
        {
            // Starts as empty text, which is also what a TypeCode outside the four cases below
            // returns on failure, for example TypeCode.Int64.
            string setting = "";
            try
            {
                string value;
                if (!GetCachedSettings().TryGetValue(keyname, out value))
                {
                    // Thrown only to reach the shared fallback path below; it is caught in this
                    // same method.
                    throw new KeyNotFoundException("Setting not found in the configuration file.");
                }

                setting = value;
            }
            catch (Exception e)
            {
                // Each fallback is text that parses as the requested type: "0" for Int32 and
                // Double, "False" for Boolean. So int.Parse(RetrieveSettings("WindowHeight",
                // TypeCode.Int32)) gives 0 when the key is missing.
                switch (type)
                {
                    case TypeCode.Int32:
                        setting = "0";
                        break;
                    case TypeCode.Boolean:
                        setting = "False";
                        break;
                    case TypeCode.Double:
                        setting = "0";
                        break;
                    case TypeCode.String:
                        setting = "";
                        break;
                }

                // Ordinary missing keys are logged too, with the full exception text, so each
                // lookup of an absent key adds a log entry.
                TuningFactory.LogError(e.ToString());
            }


            return setting;
        }

        /// <summary>
        /// Writes one key to the exe config file on disk, updating it if present or adding it if
        /// not. The cache is cleared in the finally block, so even after a failed save the next
        /// RetrieveSettings call rereads the file instead of trusting the stamp.
        /// </summary>
        public static void SaveSettings(string keyname, string value)
        {
            try
            {
                // Opened fresh on each call, so the save works against the current file contents
                // rather than a Configuration object held elsewhere.
                Configuration configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // The indexer returns null for an absent key, which selects the add branch.
                if (configFile.AppSettings.Settings[keyname] != null)
                {
                    configFile.AppSettings.Settings[keyname].Value = value;
                    // Modified mode saves the properties changed on this object, here the one
                    // value.
                    configFile.Save(ConfigurationSaveMode.Modified);
                }
                else
                {
                    configFile.AppSettings.Settings.Add(keyname, value);
                    // The new element is added to the collection first and then saved with Minimal
                    // mode.
                    configFile.Save(ConfigurationSaveMode.Minimal);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a caller cannot tell whether the write
                // reached the file.
                TuningFactory.LogError(e.ToString());
            }
            finally
            {
                ClearSettingsCache();
            }
        }

        /// <summary>
        /// Stages default values on Config for each key that the process-wide
        /// ConfigurationManager.AppSettings section lacks. Presence is tested against that loaded
        /// section, not against Config. Nothing is saved here, so the additions stay on Config
        /// until the caller saves it. Keys tested with IsNullOrEmpty get the default when missing
        /// or empty; keys tested with == null get it only when missing. The method has no exception
        /// handling, so errors from Add reach the caller.
        /// </summary>
        public static void CreateSharedSettings(Configuration Config, int customerCode)
        {
            // Shared Core Settings
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["PortalConnectionTimeout"]))
            {
                // Every default in this method is stored as text, such as "3000" here, and is read
                // back as a string through RetrieveSettings.
                Config.AppSettings.Settings.Add("PortalConnectionTimeout", "3000");
            }

            // "False" and "True" are the forms bool.Parse accepts, matching the Boolean fallback
            // RetrieveSettings returns for a missing key.
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MemoryWarningAccepted"]))
            {
                Config.AppSettings.Settings.Add("MemoryWarningAccepted", "False");
            }

            // Tested with == null: a FirmwareType entry that exists with empty text counts as set
            // and is left alone, unlike the IsNullOrEmpty keys above.
            if (ConfigurationManager.AppSettings["FirmwareType"] == null)
            {
                // The default here is empty text, so an IsNullOrEmpty test would keep matching an
                // entry that already holds this default; this key and the other empty-default keys
                // below use == null for that reason.
                Config.AppSettings.Settings.Add("FirmwareType", "");
            }

            if (ConfigurationManager.AppSettings["FirmwareVersion"] == null)
            {
                Config.AppSettings.Settings.Add("FirmwareVersion", "");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["RealTimeDashWidth"]))
            {
                Config.AppSettings.Settings.Add("RealTimeDashWidth", "300");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["LockCOMPort"]))
            {
                Config.AppSettings.Settings.Add("LockCOMPort", "False");
            }

            if (ConfigurationManager.AppSettings["SystemBLSettings"] == null)
            {
                Config.AppSettings.Settings.Add("SystemBLSettings", "");
            }




            if (ConfigurationManager.AppSettings["MachineName"] == null)
            {
                Config.AppSettings.Settings.Add("MachineName", "");
            }

            // User Core Settings
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["Position"]))
            {
                Config.AppSettings.Settings.Add("Position", "informationTabPage");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixTuningMode"]))
            {
                Config.AppSettings.Settings.Add("MatrixTuningMode", "0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["TuningEnableRealTime"]))
            {
                Config.AppSettings.Settings.Add("TuningEnableRealTime", "False");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["TuningShowHideAllLines"]))
            {
                Config.AppSettings.Settings.Add("TuningShowHideAllLines", "True");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["TuningEnableMouse"]))
            {
                Config.AppSettings.Settings.Add("TuningEnableMouse", "False");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["TuningMode"]))
            {
                Config.AppSettings.Settings.Add("TuningMode", "0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["WindowHeight"]))
            {
                // Integer text, so a missing WindowHeight reads back through RetrieveSettings'
                // Int32 fallback as "0", while a seeded one reads as "600".
                Config.AppSettings.Settings.Add("WindowHeight", "600");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["WindowWidth"]))
            {
                Config.AppSettings.Settings.Add("WindowWidth", "1024");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["WindowLocationX"]))
            {
                Config.AppSettings.Settings.Add("WindowLocationX", "0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["WindowLocationY"]))
            {
                Config.AppSettings.Settings.Add("WindowLocationY", "0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["WindowMaximised"]))
            {
                Config.AppSettings.Settings.Add("WindowMaximised", "False");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["TermsAndConditions"]))
            {
                Config.AppSettings.Settings.Add("TermsAndConditions", "False");
            }

            if (ConfigurationManager.AppSettings["DefaultComPortName"] == null)
            {
                Config.AppSettings.Settings.Add("DefaultComPortName", "");
            }

            if (ConfigurationManager.AppSettings["FirmwarePath"] == null)
            {
                Config.AppSettings.Settings.Add("FirmwarePath", "");
            }

            if (ConfigurationManager.AppSettings["MapPath"] == null)
            {
                Config.AppSettings.Settings.Add("MapPath", "");
            }

            // Uses the == null test even though its default is "True", so an existing empty
            // ShowHideTreeviewMenu value stays empty.
            if (ConfigurationManager.AppSettings["ShowHideTreeviewMenu"] == null)
            {
                Config.AppSettings.Settings.Add("ShowHideTreeviewMenu", "True");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["OfflineMapIgnoreLimits"]))
            {
                Config.AppSettings.Settings.Add("OfflineMapIgnoreLimits", "False");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MetricUnits"]))
            {
                Config.AppSettings.Settings.Add("MetricUnits", "True");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["Language"]))
            {
                Config.AppSettings.Settings.Add("Language", "English");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixMode"]))
            {
                Config.AppSettings.Settings.Add("MatrixMode", "0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MenuVisibilityMode"]))
            {
                Config.AppSettings.Settings.Add("MenuVisibilityMode", "1"); // Mixed Mode
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MenuItemMode"]))
            {
                Config.AppSettings.Settings.Add("MenuItemMode", "1"); // Icon Mode
            }

            // General Settings
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["BackgroundColor"]))
            {
                // Values for the Color keys are stored as three comma-separated numbers in one
                // string, not as separate keys.
                Config.AppSettings.Settings.Add("BackgroundColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["LoadingIndicatorColor"]))
            {
                Config.AppSettings.Settings.Add("LoadingIndicatorColor", "2,39,83");
            }

            // Real Time Settings
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["RealTimeBackgroundColor"]))
            {
                Config.AppSettings.Settings.Add("RealTimeBackgroundColor", "0,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["RealTimeActiveItemsColor"]))
            {
                Config.AppSettings.Settings.Add("RealTimeActiveItemsColor", "140,255,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["RealTimeInactiveItemsColor"]))
            {
                Config.AppSettings.Settings.Add("RealTimeInactiveItemsColor", "128,128,128");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["RealTimeInformationItemsColor"]))
            {
                Config.AppSettings.Settings.Add("RealTimeInformationItemsColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["RealTimeValuesItemsColor"]))
            {
                Config.AppSettings.Settings.Add("RealTimeValuesItemsColor", "242,255,0");
            }

            // Graph Settings
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["ProgressBarsColor"]))
            {
                Config.AppSettings.Settings.Add("ProgressBarsColor", "0,128,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphBackgroundTopColor"]))
            {
                Config.AppSettings.Settings.Add("GraphBackgroundTopColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphBackgroundBottomColor"]))
            {
                Config.AppSettings.Settings.Add("GraphBackgroundBottomColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphStrokeColor"]))
            {
                Config.AppSettings.Settings.Add("GraphStrokeColor", "0,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphMajorStrokeColor"]))
            {
                Config.AppSettings.Settings.Add("GraphMajorStrokeColor", "211,211,211");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphAxisLabelForeground"]))
            {
                Config.AppSettings.Settings.Add("GraphAxisLabelForeground", "0,0,0");
            }

            // Sizes, widths and thicknesses are numeric text like the other numeric defaults.
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphMarkerSize"]))
            {
                Config.AppSettings.Settings.Add("GraphMarkerSize", "5");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphLineThickness"]))
            {
                Config.AppSettings.Settings.Add("GraphLineThickness", "1");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphIndicationBarsWidth"]))
            {
                Config.AppSettings.Settings.Add("GraphIndicationBarsWidth", "5");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["GraphAdjustmentOverlayColor"]))
            {
                Config.AppSettings.Settings.Add("GraphAdjustmentOverlayColor", "50,205,50"); // Can't use DodgerBlue on a Datachart
            }



            // Matrix Settings
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeBackgroundColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeBackgroundColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeWireFrameColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeWireFrameColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeLabelForeground"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeLabelForeground", "170,170,170");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeStrokeColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeStrokeColor", "170,170,170");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeStrokeThickness"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeStrokeThickness", "2");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeHighColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeHighColor", "255,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixCubeLowColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixCubeLowColor", "0,204,0");
            }






            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphMajorStrokeColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphMajorStrokeColor", "211,211,211");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphBackgroundTopColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphBackgroundTopColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphBackgroundBottomColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphBackgroundBottomColor", "255,255,255");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphLockColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphLockColor", "255,255,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphMarkerColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphMarkerColor", "0,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphLineColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphLineColor", "255,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphAxisLabelForeground"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphAxisLabelForeground", "0,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphMarkerSize"]))
            {
                Config.AppSettings.Settings.Add("MatrixGraphMarkerSize", "7");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGraphLineThickness"]))
            {
                // "1.5" here and MatrixGridFontSize "9.5" below are fractional, so they parse only
                // as Double, not Int32.
                Config.AppSettings.Settings.Add("MatrixGraphLineThickness", "1.5");
            }




            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridHeaderBackgroundColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGridHeaderBackgroundColor", "43,43,43");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridHeaderForegoundColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGridHeaderForegoundColor", "234,234,234");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridFontSize"]))
            {
                Config.AppSettings.Settings.Add("MatrixGridFontSize", "9.5");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridFontWeight"]))
            {
                Config.AppSettings.Settings.Add("MatrixGridFontWeight", "9");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridRealtimeIndicatorColor"]))
            {
                Config.AppSettings.Settings.Add("MatrixGridRealtimeIndicatorColor", "50,205,50");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridLockColor"])) // Orange
            {
                Config.AppSettings.Settings.Add("MatrixGridLockColor", "255,165,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridRealTimeFocusBlockColor"])) // Red
            {
                Config.AppSettings.Settings.Add("MatrixGridRealTimeFocusBlockColor", "255,0,0");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MatrixGridFocusBlockColor"])) // Yellow
            {
                Config.AppSettings.Settings.Add("MatrixGridFocusBlockColor", "255,255,0");
            }

            // Communicator
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaxPollErrorCount"]))
            {
                Config.AppSettings.Settings.Add("MaxPollErrorCount", "0");  // 0 Unlimited - Poll Regardless
            }

            // Settings

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["BluetoothDevice"]))
            {
                // BluetoothDeviceDelay, AutoSaveMinutes and MaximumListSizeFiles below hold whole
                // numbers as text, which parse as Int32.
                Config.AppSettings.Settings.Add("BluetoothDevice", "False");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["BluetoothDeviceDelay"]))
            {
                Config.AppSettings.Settings.Add("BluetoothDeviceDelay", "250");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["AutoSaveMinutes"]))
            {
                Config.AppSettings.Settings.Add("AutoSaveMinutes", "10");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["MaximumListSizeFiles"]))
            {
                Config.AppSettings.Settings.Add("MaximumListSizeFiles", "10");
            }

            // Assign Keyboard Shortcuts

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["101"]))
            {
                // Shortcut entries use numeric text as the key and an underscore-separated token
                // string as the value. The numbers are not contiguous: 101 to 123 are followed by
                // a scattered set from 149 to 166.
                Config.AppSettings.Settings.Add("101", "S_0_R_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["102"]))
            {
                Config.AppSettings.Settings.Add("102", "S_0_M_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["103"]))
            {
                Config.AppSettings.Settings.Add("103", "S_0_E_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["104"]))
            {
                Config.AppSettings.Settings.Add("104", "S_0_H_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["105"]))
            {
                Config.AppSettings.Settings.Add("105", "S_0_I_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["106"]))
            {
                Config.AppSettings.Settings.Add("106", "S_0_C_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["107"]))
            {
                Config.AppSettings.Settings.Add("107", "S_0_F4_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["108"]))
            {
                Config.AppSettings.Settings.Add("108", "S_3_Z_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["109"]))
            {
                Config.AppSettings.Settings.Add("109", "S_2_Tab_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["110"]))
            {
                Config.AppSettings.Settings.Add("110", "S_0_Add_OemPlus");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["111"]))
            {
                Config.AppSettings.Settings.Add("111", "S_0_Subtract_OemMinus");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["112"]))
            {
                Config.AppSettings.Settings.Add("112", "S_0_D_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["113"]))
            {
                Config.AppSettings.Settings.Add("113", "S_0_T_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["114"]))
            {
                Config.AppSettings.Settings.Add("114", "S_0_Space_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["115"]))
            {
                Config.AppSettings.Settings.Add("115", "S_0_Q_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["116"]))
            {
                Config.AppSettings.Settings.Add("116", "S_0_W_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["117"]))
            {
                Config.AppSettings.Settings.Add("117", "S_0_A_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["118"]))
            {
                Config.AppSettings.Settings.Add("118", "S_0_S_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["119"]))
            {
                Config.AppSettings.Settings.Add("119", "L_0_S_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["120"]))
            {
                Config.AppSettings.Settings.Add("120", "L_0_P_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["121"]))
            {
                Config.AppSettings.Settings.Add("121", "L_0_L_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["122"]))
            {
                Config.AppSettings.Settings.Add("122", "L_0_R_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["123"]))
            {
                Config.AppSettings.Settings.Add("123", "L_0_O_NA");
            }

            // Only the listed numbers get defaults; RetrieveSettings("151", TypeCode.String) still
            // returns empty text unless the file already has that key.
            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["149"]))
            {
                Config.AppSettings.Settings.Add("149", "S_0_P_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["150"]))
            {
                Config.AppSettings.Settings.Add("150", "S_0_N_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["153"]))
            {
                Config.AppSettings.Settings.Add("153", "S_2_S_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["155"]))
            {
                Config.AppSettings.Settings.Add("155", "S_2_Z_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["157"]))
            {
                // 157 gets the same value as 109, and 159 the same as 117; nothing here compares
                // values across keys.
                Config.AppSettings.Settings.Add("157", "S_2_Tab_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["159"]))
            {
                Config.AppSettings.Settings.Add("159", "S_0_A_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["161"]))
            {
                Config.AppSettings.Settings.Add("161", "S_0_B_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["163"]))
            {
                Config.AppSettings.Settings.Add("163", "S_0_U_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["165"]))
            {
                Config.AppSettings.Settings.Add("165", "S_0_Y_NA");
            }

            if (string.IsNullOrEmpty(ConfigurationManager.AppSettings["166"]))
            {
                Config.AppSettings.Settings.Add("166", "S_0_G_NA");
            }
        }

        /// <summary>
        /// Returns a WPF ResourceDictionary whose Source is a relative component URI to a language
        /// XAML in this library's assembly. Matching uses ToLower, so "Russian" and "RUSSIAN" both
        /// select the Russian file. Any other name, including empty text, selects English. Setting
        /// Source loads the XAML, so a resource that cannot be loaded throws at that assignment.
        /// </summary>
        public static ResourceDictionary GetLanguageDictionary(string lang)
        {
            try
            {
                ResourceDictionary dict = new ResourceDictionary();
                // A null lang throws here and is handled by the catch, which returns the English
                // dictionary.
                switch (lang.ToLower())
                {
                    case "english":
                        dict.Source = new Uri("/TuningLibrary.BL;component/Content/Languages/LibraryLanguage.English.xaml", UriKind.Relative);
                        break;
                    case "russian":
                        dict.Source = new Uri("/TuningLibrary.BL;component/Content/Languages/LibraryLanguage.Russian.xaml", UriKind.Relative);
                        break;
                    default:
                        dict.Source = new Uri("/TuningLibrary.BL;component/Content/Languages/LibraryLanguage.English.xaml", UriKind.Relative);
                        break;
                }
                return dict;
            }
            catch (Exception e)
            {
                TuningFactory.LogError(e.ToString());
                // This fallback is created outside any try block, so an error while loading it
                // propagates to the caller.
                return new ResourceDictionary() { Source = new Uri("/TuningLibrary.BL;component/Content/Languages/LibraryLanguage.English.xaml", UriKind.Relative) };
            }


        }
    }
}
