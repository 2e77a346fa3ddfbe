/*
 * Exercises the settings store through ConfigurationMethods and GlobalMethods.ReadHotkeys. Values
 * are written with SaveSettings into the test host's own appSettings, then read back either by
 * RetrieveSettings or as parsed hotkeys. These tests write to the shared configuration, so
 * throwaway keys get a Guid suffix. The hotkey ids and firmware keys are fixed names that remain
 * after a run. CreateSharedSettings is also run against a separate mapped file, which it fills
 * with defaults.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using TuningLibrary.BL.Entities.Hotkey;
using TuningLibrary.BL.Methods;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class ConfigurationMethodsTests
    {
        [Fact]
        public void SavedSettingReadsBackAndMissingKeyGivesTheTypeDefault()
        {
            // The "N" format gives 32 hex digits with no dashes, so each run saves under a key no
            // earlier run used, and the first read cannot pick up an old value.
            string key = "Test_" + Guid.NewGuid().ToString("N");

            ConfigurationMethods.SaveSettings(key, "first");
            Assert.Equal("first", ConfigurationMethods.RetrieveSettings(key, TypeCode.String));

            // Saving the same key again overwrites its value rather than adding a second entry, as
            // the read that follows shows.
            ConfigurationMethods.SaveSettings(key, "second");
            Assert.Equal("second", ConfigurationMethods.RetrieveSettings(key, TypeCode.String));

            string missing = "Missing_" + Guid.NewGuid().ToString("N");
            // A key that was never saved gives the requested type's default as text, never null:
            // "0" for Int32 and Double, "False" for Boolean and "" for String.
            Assert.Equal("0", ConfigurationMethods.RetrieveSettings(missing, TypeCode.Int32));
            Assert.Equal("0", ConfigurationMethods.RetrieveSettings(missing, TypeCode.Double));
            Assert.Equal("False", ConfigurationMethods.RetrieveSettings(missing, TypeCode.Boolean));
            Assert.Equal("", ConfigurationMethods.RetrieveSettings(missing, TypeCode.String));
        }

        [Fact]
        public void CreateSharedSettingsAddsTheDefaults()
        {
            // A mapped file in the temp folder that does not exist yet starts the configuration
            // empty, so every value asserted below must come from CreateSharedSettings.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);

            ConfigurationMethods.CreateSharedSettings(config, 1);

            Assert.Equal("3000", config.AppSettings.Settings["PortalConnectionTimeout"].Value);
            Assert.Equal("English", config.AppSettings.Settings["Language"].Value);
            Assert.Equal("", config.AppSettings.Settings["DefaultComPortName"].Value);
            // Key "110" is a hotkey id, and its default uses the same underscore-separated form
            // that ReadHotkeys parses in the test further down.
            Assert.Equal("S_0_Add_OemPlus", config.AppSettings.Settings["110"].Value);

            // A later run, with the empty defaults already saved, leaves them empty.
            ConfigurationMethods.SaveSettings("FirmwareType", "");
            ConfigurationMethods.SaveSettings("FirmwareVersion", "");
            ConfigurationMethods.SaveSettings("SystemBLSettings", "");
            // Refreshing the cached appSettings section makes ConfigurationManager reread the file
            // just written instead of handing back the section it loaded earlier.
            ConfigurationManager.RefreshSection("appSettings");
            Configuration saved = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            ConfigurationMethods.CreateSharedSettings(saved, 1);

            // CreateSharedSettings keeps an existing key even when its value is empty, rather than
            // treating empty as missing and writing a default back in.
            Assert.Equal("", saved.AppSettings.Settings["FirmwareType"].Value);
            Assert.Equal("", saved.AppSettings.Settings["FirmwareVersion"].Value);
            Assert.Equal("", saved.AppSettings.Settings["SystemBLSettings"].Value);
        }

        [Fact]
        public void ReadHotkeysBuildsSystemAndDataLoggerKeysAndLeavesOutNA()
        {
            // Each value splits at underscores into a group letter, an action number, a primary
            // key and a secondary key. For example, "S_3_F2_F3" under id 104 becomes two system
            // keys with action 3, F2 primary and F3 secondary.
            ConfigurationMethods.SaveSettings("104", "S_3_F2_F3");
            ConfigurationMethods.SaveSettings("105", "S_0_NA_NA");
            ConfigurationMethods.SaveSettings("121", "L_1_L_NA");
            ConfigurationMethods.SaveSettings("124", "S_0_X_NA");

            ApplicationHotKeys keys = GlobalMethods.ReadHotkeys();

            Hotkey[] system104 = keys.SystemKeys.Where(k => k.Code == 104).ToArray();
            Assert.Equal(2, system104.Length);
            Assert.Contains(system104, k => k.Action == 3 && k.Key == "F2" && k.IsPrimaryKey);
            Assert.Contains(system104, k => k.Action == 3 && k.Key == "F3" && !k.IsPrimaryKey);

            // With both keys NA, id 105 yields no hotkey at all.
            Assert.DoesNotContain(keys.SystemKeys, k => k.Code == 105);

            // The L group lands in DataLoggerKeys instead of SystemKeys, and its NA secondary is
            // dropped, so exactly one key remains.
            Hotkey logger = Assert.Single(keys.DataLoggerKeys, k => k.Code == 121);
            Assert.Equal(1, logger.Action);
            Assert.Equal("L", logger.Key);
            Assert.True(logger.IsPrimaryKey);

            // Only ids 101-123 and the listed ids are read.
            Assert.DoesNotContain(keys.SystemKeys, k => k.Code == 124);
        }
    }
}
