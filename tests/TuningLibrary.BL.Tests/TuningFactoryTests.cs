/*
 * Checks TuningFactory's option lists for language and hardware release handling, its error log in
 * the application's Logs folder, and the per-key throttling of that log. It also checks the
 * Branding each known customer code gets. The throttling test uses reflection to reach
 * TuningFactory's private static throttledLogTimes dictionary and ages a key's last log time
 * instead of waiting a minute. The log tests append to the real daily file, so each message
 * carries a Guid that sets it apart from earlier runs' lines.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TuningLibrary.BL.Entities.Branding;
using TuningLibrary.BL.Entities.ComboBoxBindItem;
using TuningLibrary.BL.Factories.Tuning;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class TuningFactoryTests
    {
        private static string TodaysLog()
        {
            // The log lives in Logs under the base directory, with one file per day named by the
            // date in yyyy-MM-dd form.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "Application_Log_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
        }

        [Fact]
        public void OptionListsAreEnglishByDefaultAndRussianInAnyCase()
        {
            // A language with no list of its own falls back to English.
            List<ComboBoxBindItem> english = TuningFactory.ListAcceleratorPumpTypes("German");
            // The language name matches regardless of case.
            List<ComboBoxBindItem> russian = TuningFactory.ListAcceleratorPumpTypes("RUSSIAN");

            Assert.Equal(4, english.Count);
            Assert.Equal("None", english[0].Description);
            Assert.Equal("Никто", russian[0].Description);
            Assert.Equal("MAP & TPS", russian[3].Description);

            // Value 4 is split sequential in both languages; only 5 is full sequential.
            Assert.StartsWith("Разделить последовательно", TuningFactory.ListInjectionTypes("Russian")[4].Description);

            Assert.Equal("EMU", TuningFactory.ListHardwareReleaseTypes(1)[0].Description);
            // An unknown hardware release gives an empty list rather than null.
            Assert.Empty(TuningFactory.ListHardwareReleaseTypes(99));
        }

        [Fact]
        public void LogErrorAppendsToTodaysLog()
        {
            string first = "first " + Guid.NewGuid();
            string second = "second " + Guid.NewGuid();

            TuningFactory.LogError(first);
            TuningFactory.LogError(second);

            string log = File.ReadAllText(TodaysLog());
            // Both messages are present and the first comes before the second, so LogError appends
            // rather than overwrites.
            Assert.True(log.IndexOf(first) >= 0 && log.IndexOf(first) < log.IndexOf(second));
        }

        [Fact]
        public void LogErrorThrottledLogsOnceAMinuteAndReportsTheSkippedCount()
        {
            string key = Guid.NewGuid().ToString();

            TuningFactory.LogErrorThrottled(key, "throttled " + key);
            TuningFactory.LogErrorThrottled(key, "throttled " + key);
            TuningFactory.LogErrorThrottled(key, "throttled " + key);

            string log = File.ReadAllText(TodaysLog());
            // Within the minute, only the first of the three calls is written.
            Assert.Equal(1, Count(log, "throttled " + key));

            // Move the key's last log time back past the minute.
            var times = (Dictionary<string, DateTime>)typeof(TuningFactory)
                .GetField("throttledLogTimes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .GetValue(null);
            // The entry is changed under a lock on the dictionary itself, and two minutes back
            // puts it past the one-minute window.
            lock (times) { times[key] = DateTime.Now.AddMinutes(-2); }

            TuningFactory.LogErrorThrottled(key, "throttled " + key);

            log = File.ReadAllText(TodaysLog());
            Assert.Equal(2, Count(log, "throttled " + key));
            // The first write after the window appends the number of skipped calls, here the
            // second and third.
            Assert.Contains("throttled " + key + " (2 more of these in the last minute were not logged)", log);
        }

        private static int Count(string text, string value)
        {
            int count = 0;
            // Each search restarts one character past the last hit, so overlapping hits are
            // counted too.
            for (int i = text.IndexOf(value); i >= 0; i = text.IndexOf(value, i + 1)) { count++; }
            return count;
        }

        [Theory]
        [InlineData(1, "ExampleTune", "*.ezecu", true, true)]
        [InlineData(2, "SampleTune", "*.dtecu;", true, true)]
        [InlineData(3, "DemoTune", "*.spiecu", true, true)]
        [InlineData(4, "OpenSource", "*.osecu", false, false)]
        public void BrandingForEachCustomerCode(short code, string tuner, string ecuFiles, bool terms, bool startupMaps)
        {
            // Every property asserted below comes from the customer code passed to the
            // constructor.
            Branding branding = new Branding(code);

            Assert.Equal(code, branding.CustomerCode);
            Assert.Equal(tuner, branding.TunerName);
            Assert.Equal(ecuFiles, branding.EcuFileExtensions);
            Assert.Equal(terms, branding.PromptTermsAndConditions);
            Assert.Equal(startupMaps, branding.AllowStartupMaps);
            // Updates are allowed for all four codes.
            Assert.True(branding.AllowUpdates);
        }
    }
}
