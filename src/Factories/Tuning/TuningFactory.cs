/*
 * Builds fixed option lists of ComboBoxBindItem id and label pairs, and writes the application's
 * error log. Each List method creates a new list, picks Russian or English labels by lower-casing
 * the language argument and comparing it with "russian", and fills the list in a fixed order with
 * ids that are the same in either language. If anything inside a list builder throws, which in
 * practice means a null language, the exception text goes to LogError and the method returns null
 * instead of a list. LogError appends a timestamped line to a per-day file in a Logs folder beside
 * the application, serialized by a shared lock. LogErrorThrottled sits in front of LogError, drops
 * repeats of the same key within a minute, and reports how many it dropped on the next line it
 * lets through. The only shared state is the lock object and the two throttle dictionaries, and
 * the list builders reach that state only through LogError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TuningLibrary.BL.Entities.ComboBoxBindItem;

namespace TuningLibrary.BL.Factories.Tuning
{
    /// <summary>
    /// Every member is static, so the logging lock and the throttle dictionaries below are shared
    /// by all callers in the process. Any number of threads may call the list builders at once,
    /// because each call builds and returns its own new list and touches no shared field.
    /// </summary>
    [Serializable()]

    public static class TuningFactory
    {
        #region Manage Tuning

        #region Private Fields

        // Serialize log file writes to avoid concurrent file-in-use collisions.
        private static readonly object logLock = new object();

        // Rate-limit identical background error logs so they do not spam the log file.
        private static readonly Dictionary<string, DateTime> throttledLogTimes = new Dictionary<string, DateTime>();
        /// <summary>
        /// Holds, for each key, how many calls LogErrorThrottled dropped since that key was last
        /// written. It is read and changed only while the lock on throttledLogTimes is held, so the
        /// two dictionaries always change together. Each distinct key keeps one entry in both
        /// dictionaries for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, int> throttledLogSkipped = new Dictionary<string, int>();

        #endregion

        /// <summary>
        /// Appends one line of the form "(yyyy-MM-dd HH:mm:ss) - error" to
        /// Application_Log_yyyy-MM-dd.txt in a Logs folder under the application's base directory,
        /// so each local calendar day gets its own file. It never throws: every failure, from a
        /// locked file to a missing permission, is swallowed. That is what lets the list builders
        /// call it from their catch blocks with no risk of a second exception. A null error is
        /// written as an empty message after the dash, because string concatenation treats null as
        /// empty.
        /// </summary>
        public static void LogError(string error)
        {
            try
            {
                // The lock is taken before any path work, so two threads logging at once can never
                // both hold the same day's file open for appending. It serializes writers only
                // within this process.
                lock (logLock)
                {
                    // The time is read once, so the file name and the line's timestamp always come
                    // from the same instant. A call made one second before midnight lands in that
                    // day's file with that day's stamp, rather than splitting across two days.
                    DateTime currentDateTime = DateTime.Now;
                    string logDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                    // Creates the folder on first use and does nothing when it already exists, so
                    // no separate existence check is needed before the append.
                    Directory.CreateDirectory(logDirectory);
                    string path = Path.Combine(logDirectory, "Application_Log_" + currentDateTime.ToString("yyyy-MM-dd") + ".txt");
                    // AppendAllText opens the file, writes, and closes it on every call, creating
                    // the file when it is missing, so no handle stays open between log lines.
                    File.AppendAllText(path, "(" + currentDateTime.ToString("yyyy-MM-dd HH:mm:ss") + ") - " + error + Environment.NewLine);
                }
            }
            catch
            {
                // Ignore logging failures.
            }
        }

        // Logs a background-routine error but suppresses duplicates: the first occurrence of a
        // given key is logged, identical ones within the next minute are counted and skipped,
        // then the count is reported when the error next appears after the throttle window.
        public static void LogErrorThrottled(string key, string error)
        {
            // Declared outside the lock so the count read inside the lock is still available to
            // the LogError call, which runs after the lock is released.
            int skipped;
            // Locking the times dictionary also guards throttledLogSkipped, since both are touched
            // only inside this block. LogError is called outside the block, so a slow disk write
            // holds only logLock and never blocks threads that are just counting a skipped repeat.
            // A null key makes the dictionary lookup throw ArgumentNullException, which is not
            // caught here and reaches the caller.
            lock (throttledLogTimes)
            {
                // The window runs from the last time the key was actually written, not from the
                // last attempt. Example: key K is written at time T, and calls at T+20s and T+50s
                // are counted, leaving skipped at 2. A call at T+70s finds lastLogged older than
                // one minute, so it is written with "(2 more of these ...)" appended and the
                // window restarts at T+70s. A steady stream of repeats therefore produces about
                // one line per minute, not none.
                if (throttledLogTimes.TryGetValue(key, out DateTime lastLogged) && lastLogged > DateTime.Now.AddMinutes(-1))
                {
                    // TryGetValue leaves s at 0 when the key has no count yet, so the first
                    // dropped repeat stores 1.
                    throttledLogSkipped.TryGetValue(key, out int s);
                    throttledLogSkipped[key] = s + 1;
                    return;
                }
                // The new write time is stamped before the count is read and reset, so a thread
                // that enters next sees this window even though the file write has not happened
                // yet.
                throttledLogTimes[key] = DateTime.Now;
                // A key seen for the first time has no count, so skipped comes out 0 and the
                // message is logged unchanged.
                throttledLogSkipped.TryGetValue(key, out skipped);
                // Resetting to zero starts a fresh tally for the new window; from here the old
                // count lives only in the local skipped.
                throttledLogSkipped[key] = 0;
            }

            // The suffix is added only when at least one repeat was dropped. Only the text of the
            // current error is written, so if the dropped calls under one key carried different
            // messages, only their count survives.
            LogError(skipped > 0 ? error + " (" + skipped + " more of these in the last minute were not logged)" : error);
        }

        /// <summary>
        /// Returns four choices with ids 0 to 3, where 3 is labelled as MAP and TPS together. The
        /// ids are the same in both languages, so a stored selection stays valid when the user
        /// switches language. Only entry 0 has a translated label; entries 1 to 3 carry the same
        /// text in both branches.
        /// </summary>
        public static List<ComboBoxBindItem> ListAcceleratorPumpTypes(string language)
        {
            List<ComboBoxBindItem> acceleratorPumpTypes = new List<ComboBoxBindItem>();

            try
            {
                // ToLower uses the current culture, so "Russian" or "RUSSIAN" also select this
                // branch. Any other text, including an empty string or one with surrounding
                // spaces, falls through to English. A null language throws here inside the try,
                // which is the usual way these builders end up returning null.
                if (language.ToLower() == "russian")
                {
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(0, "Никто"));
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(1, "MAP"));
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(2, "TPS"));
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(3, "MAP & TPS"));
                }
                else
                {
                    // English is the fallback for every language value other than russian. Adding
                    // another language therefore means adding a branch ahead of this else in each
                    // builder.
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(0, "None"));
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(1, "MAP"));
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(2, "TPS"));
                    acceleratorPumpTypes.Add(new ComboBoxBindItem(3, "MAP & TPS"));
                }
            }
            catch (Exception ex)
            {
                // LogError swallows its own failures, so this catch cannot itself throw and the
                // method always returns.
                LogError(ex.ToString());
                // Callers get null rather than a partly filled list, so anything that binds or
                // searches the result must check for null first.
                acceleratorPumpTypes = null;
            }
            finally
            {
            }
            // Each call returns a newly built list, so a caller may add, remove or reorder items
            // without affecting any other caller.
            return acceleratorPumpTypes;
        }

        /// <summary>
        /// Returns two choices with ids 0 and 1. Both language branches add the same English
        /// labels, so the language argument changes nothing in the result, except that a null value
        /// still leads to a logged exception and a null return.
        /// </summary>
        public static List<ComboBoxBindItem> ListThrottleTypes(string language)
        {
            List<ComboBoxBindItem> throttleTypes = new List<ComboBoxBindItem>();

            try
            {
                // Either branch yields ids 0 and 1 with identical text. The comparison still calls
                // ToLower, so null gets the same handling as in the other builders.
                if (language.ToLower() == "russian")
                {
                    throttleTypes.Add(new ComboBoxBindItem(0, "Single Action"));
                    throttleTypes.Add(new ComboBoxBindItem(1, "Dual Action"));
                }
                else
                {
                    throttleTypes.Add(new ComboBoxBindItem(0, "Single Action"));
                    throttleTypes.Add(new ComboBoxBindItem(1, "Dual Action"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                throttleTypes = null;
            }
            finally
            {
            }
            return throttleTypes;
        }

        /// <summary>
        /// Takes no language and always returns the same four English modes, ids 0 to 3, with 0
        /// meaning off. There is no ToLower call and so no null-argument path; the catch is reached
        /// only if creating or adding an item throws.
        /// </summary>
        public static List<ComboBoxBindItem> ListThrottleTestModes()
        {
            List<ComboBoxBindItem> throttleTestModes = new List<ComboBoxBindItem>();

            try
            {
                // Ids follow list order; after off come the open, rest position and close tests.
                throttleTestModes.Add(new ComboBoxBindItem(0, "Off"));
                throttleTestModes.Add(new ComboBoxBindItem(1, "Open Test"));
                throttleTestModes.Add(new ComboBoxBindItem(2, "Rest Position Test"));
                throttleTestModes.Add(new ComboBoxBindItem(3, "Close Test"));
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                throttleTestModes = null;
            }
            finally
            {
            }
            return throttleTestModes;
        }

        /// <summary>
        /// Returns four choices, ids 0 to 3, with 0 as off and 3 as electronic boost control. All
        /// four labels differ between the branches, while the ids line up one for one.
        /// </summary>
        public static List<ComboBoxBindItem> ListAspirationTypes(string language)
        {
            List<ComboBoxBindItem> aspirationTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    aspirationTypes.Add(new ComboBoxBindItem(0, "OT"));
                    aspirationTypes.Add(new ComboBoxBindItem(1, "Обычно аспирированный"));
                    aspirationTypes.Add(new ComboBoxBindItem(2, "Механические Турбо"));
                    aspirationTypes.Add(new ComboBoxBindItem(3, "Электронный контроль усиления"));
                }
                else
                {
                    aspirationTypes.Add(new ComboBoxBindItem(0, "Off"));
                    aspirationTypes.Add(new ComboBoxBindItem(1, "Normally Aspirated"));
                    aspirationTypes.Add(new ComboBoxBindItem(2, "Mechanical Turbo"));
                    aspirationTypes.Add(new ComboBoxBindItem(3, "Electronic Boost Control"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                aspirationTypes = null;
            }
            finally
            {
            }
            return aspirationTypes;
        }

        /// <summary>
        /// Returns six boost sources with ids 0 to 5. The POT and TPS entries keep the same text in
        /// both languages, and the rest are translated. List position equals id here, so index and
        /// id are interchangeable for this list.
        /// </summary>
        public static List<ComboBoxBindItem> ListBoostTypes(string language)
        {
            List<ComboBoxBindItem> boostTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    // The Russian list keeps the English order exactly, which keeps index equal to
                    // id in both branches.
                    boostTypes.Add(new ComboBoxBindItem(0, "OT"));
                    boostTypes.Add(new ComboBoxBindItem(1, "POT"));
                    boostTypes.Add(new ComboBoxBindItem(2, "TPS"));
                    boostTypes.Add(new ComboBoxBindItem(3, "Кнопка Низкий/Высокий"));
                    boostTypes.Add(new ComboBoxBindItem(4, "Кнопка Прогрессивная"));
                    boostTypes.Add(new ComboBoxBindItem(5, "скорость"));
                }
                else
                {
                    boostTypes.Add(new ComboBoxBindItem(0, "Off"));
                    boostTypes.Add(new ComboBoxBindItem(1, "POT"));
                    boostTypes.Add(new ComboBoxBindItem(2, "TPS"));
                    boostTypes.Add(new ComboBoxBindItem(3, "Button Low/High"));
                    boostTypes.Add(new ComboBoxBindItem(4, "Button Progressive"));
                    boostTypes.Add(new ComboBoxBindItem(5, "Speed"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                boostTypes = null;
            }
            finally
            {
            }
            return boostTypes;
        }

        /// <summary>
        /// Returns five calculation choices, ids 0 to 4, that combine graph and matrix methods over
        /// MAP and TPS; entry 4 pairs a MAP graph with a TPS matrix. Label text differs between
        /// branches, so code that needs to recognise a choice should compare ids rather than
        /// labels.
        /// </summary>
        public static List<ComboBoxBindItem> ListCalculationTypes(string language)
        {
            List<ComboBoxBindItem> calculationTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    calculationTypes.Add(new ComboBoxBindItem(0, "График MAP"));
                    calculationTypes.Add(new ComboBoxBindItem(1, "График MAP & TPS"));
                    calculationTypes.Add(new ComboBoxBindItem(2, "матрица MAP"));
                    calculationTypes.Add(new ComboBoxBindItem(3, "матрица TPS"));
                    calculationTypes.Add(new ComboBoxBindItem(4, "График MAP & матрица TPS"));
                }
                else
                {
                    calculationTypes.Add(new ComboBoxBindItem(0, "Graph MAP"));
                    calculationTypes.Add(new ComboBoxBindItem(1, "Graph MAP &TPS"));
                    calculationTypes.Add(new ComboBoxBindItem(2, "Matrix MAP"));
                    calculationTypes.Add(new ComboBoxBindItem(3, "Matrix TPS"));
                    calculationTypes.Add(new ComboBoxBindItem(4, "Graph MAP & Matrix TPS"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                calculationTypes = null;
            }
            finally
            {
            }
            return calculationTypes;
        }

        /// <summary>
        /// Returns three choices, ids 0 to 2: off, TPS against RPM, or MAP against RPM. Entry 1
        /// keeps the same text in both languages, while entries 0 and 2 are translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListCamTypes(string language)
        {
            List<ComboBoxBindItem> camTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    camTypes.Add(new ComboBoxBindItem(0, "от"));
                    camTypes.Add(new ComboBoxBindItem(1, "TPS vs RPM"));
                    camTypes.Add(new ComboBoxBindItem(2, "КАРТА vs RPM"));
                }
                else
                {
                    camTypes.Add(new ComboBoxBindItem(0, "Off"));
                    camTypes.Add(new ComboBoxBindItem(1, "TPS vs RPM"));
                    camTypes.Add(new ComboBoxBindItem(2, "MAP vs RPM"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                camTypes = null;
            }
            finally
            {
            }
            return camTypes;
        }

        /// <summary>
        /// Returns six coil layouts with ids 0 to 5, where 0 means not used and 5 is full
        /// sequential. Both branches add identical English labels, so the output is the same for
        /// any non-null language.
        /// </summary>
        public static List<ComboBoxBindItem> ListCoilCombinationTypes(string language)
        {
            List<ComboBoxBindItem> coilCombinationTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    coilCombinationTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(1, "Dual Distributor"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(2, "Single Distributor"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(3, "Wasted Spark Coil Pack"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(4, "Wasted Spark Coil Per Cylinder"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(5, "Full Sequential"));
                }
                else
                {
                    coilCombinationTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(1, "Dual Distributor"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(2, "Single Distributor"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(3, "Wasted Spark Coil Pack"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(4, "Wasted Spark Coil Per Cylinder"));
                    coilCombinationTypes.Add(new ComboBoxBindItem(5, "Full Sequential"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                coilCombinationTypes = null;
            }
            finally
            {
            }
            return coilCombinationTypes;
        }

        /// <summary>
        /// Returns three choices numbered from 1, not 0. No entry has id 0, so a stored value of 0
        /// matches nothing in this list. Entry 3 has the same text in both branches; entries 1 and
        /// 2 are translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListCoilDriverTriggerLevelTypes(string language)
        {
            List<ComboBoxBindItem> coilDriverTriggerLevelTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    coilDriverTriggerLevelTypes.Add(new ComboBoxBindItem(1, "внутренний"));
                    coilDriverTriggerLevelTypes.Add(new ComboBoxBindItem(2, "внешний"));
                    coilDriverTriggerLevelTypes.Add(new ComboBoxBindItem(3, "Smart Coil – Use 220Ω Pullup Resistors"));
                }
                else
                {
                    coilDriverTriggerLevelTypes.Add(new ComboBoxBindItem(1, "Basic Coil – Use Coil Negative Drivers"));
                    coilDriverTriggerLevelTypes.Add(new ComboBoxBindItem(2, "Smart Coil – Use Positive Drivers"));
                    coilDriverTriggerLevelTypes.Add(new ComboBoxBindItem(3, "Smart Coil – Use 220Ω Pullup Resistors"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                coilDriverTriggerLevelTypes = null;
            }
            finally
            {
            }
            return coilDriverTriggerLevelTypes;
        }

        /// <summary>
        /// Ids equal the cylinder count, so they run 1 to 6 and then 8, 10 and 12; 7, 9 and 11 are
        /// absent, and a lookup by id 7 finds nothing. List position and id part ways after the
        /// sixth entry: index 6 holds id 8, and index 8 holds id 12.
        /// </summary>
        public static List<ComboBoxBindItem> ListCylinderTypes(string language)
        {
            List<ComboBoxBindItem> cylinderTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    cylinderTypes.Add(new ComboBoxBindItem(1, "1 цилиндр"));
                    cylinderTypes.Add(new ComboBoxBindItem(2, "2 Цилиндры"));
                    cylinderTypes.Add(new ComboBoxBindItem(3, "3 Цилиндры"));
                    cylinderTypes.Add(new ComboBoxBindItem(4, "4 Цилиндры"));
                    cylinderTypes.Add(new ComboBoxBindItem(5, "5 Цилиндры"));
                    cylinderTypes.Add(new ComboBoxBindItem(6, "6 Цилиндры"));
                    // After 6 the ids jump to 8 and then rise by two, matching the counts in the
                    // labels.
                    cylinderTypes.Add(new ComboBoxBindItem(8, "8 Цилиндры"));
                    cylinderTypes.Add(new ComboBoxBindItem(10, "10 Цилиндры"));
                    cylinderTypes.Add(new ComboBoxBindItem(12, "12 Цилиндры"));
                }
                else
                {
                    cylinderTypes.Add(new ComboBoxBindItem(1, "1 Cylinder"));
                    cylinderTypes.Add(new ComboBoxBindItem(2, "2 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(3, "3 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(4, "4 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(5, "5 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(6, "6 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(8, "8 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(10, "10 Cylinders"));
                    cylinderTypes.Add(new ComboBoxBindItem(12, "12 Cylinders"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                cylinderTypes = null;
            }
            finally
            {
            }
            return cylinderTypes;
        }

        /// <summary>
        /// Returns two sources, 0 for software and 1 for an input. Both branches produce the same
        /// English items, so only a null language changes the outcome.
        /// </summary>
        public static List<ComboBoxBindItem> ListTuneSelectionSources(string language)
        {
            List<ComboBoxBindItem> tuneSelectionSources = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    tuneSelectionSources.Add(new ComboBoxBindItem(0, "Software"));
                    tuneSelectionSources.Add(new ComboBoxBindItem(1, "Tune Select Input"));
                }
                else
                {
                    tuneSelectionSources.Add(new ComboBoxBindItem(0, "Software"));
                    tuneSelectionSources.Add(new ComboBoxBindItem(1, "Tune Select Input"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                tuneSelectionSources = null;
            }
            finally
            {
            }
            return tuneSelectionSources;
        }

        /// <summary>
        /// Returns seven choices, ids 0 to 6: 0 is software selection and 1 to 6 each name an
        /// input. Both branches add the same items, so the language matters only in the null case.
        /// </summary>
        public static List<ComboBoxBindItem> ListDualMapLocations(string language)
        {
            List<ComboBoxBindItem> dualMapLocations = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    dualMapLocations.Add(new ComboBoxBindItem(0, "Software"));
                    dualMapLocations.Add(new ComboBoxBindItem(1, "Dual Map Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(2, "Cam Home Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(3, "Cam2 Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(4, "Fuel Pressure Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(5, "Altitude Sensor Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(6, "Lambda Sensor Input"));
                }
                else
                {
                    dualMapLocations.Add(new ComboBoxBindItem(0, "Software"));
                    dualMapLocations.Add(new ComboBoxBindItem(1, "Dual Map Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(2, "Cam Home Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(3, "Cam2 Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(4, "Fuel Pressure Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(5, "Altitude Sensor Input"));
                    dualMapLocations.Add(new ComboBoxBindItem(6, "Lambda Sensor Input"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                dualMapLocations = null;
            }
            finally
            {
            }
            return dualMapLocations;
        }

        /// <summary>
        /// Returns thirteen values, ids 0 to 12, with 0 meaning not used; the RPM and TPS labels
        /// are shared between the languages. The boost controller list matches this one for ids 0
        /// to 7, but it puts fuel pressure at 8 and lambda at 9, where this list has altitude and
        /// fuel pressure. The same id can therefore name different values in different output
        /// lists.
        /// </summary>
        public static List<ComboBoxBindItem> ListECUOutputSettingTypes(string language)
        {
            List<ComboBoxBindItem> ecuOutputSettingTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(0, "Не используется"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(1, "RPM"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(2, "вакуум"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(3, "TPS"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(4, "Температура воды"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(5, "Температура воздуха"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(6, "POT Стоимость"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(7, "Напряжение батареи"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(8, "высота над уровнем моря"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(9, "Давление топлива"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(10, "лямбда"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(11, "тайминг"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(12, "форсунка"));
                }
                else
                {
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(1, "RPM"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(2, "Vacuum"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(3, "TPS"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(4, "Water Temperature"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(5, "Air Temperature"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(6, "POT Value"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(7, "Battery Voltage"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(8, "Altitude"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(9, "Fuel Pressure"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(10, "Lambda"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(11, "Timing"));
                    ecuOutputSettingTypes.Add(new ComboBoxBindItem(12, "Injector"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                ecuOutputSettingTypes = null;
            }
            finally
            {
            }
            return ecuOutputSettingTypes;
        }

        /// <summary>
        /// Returns two shutdown orders: 0 cuts fuel first, and 1 cuts fuel and spark. Every label
        /// is translated, and the ids keep their meaning in either language.
        /// </summary>
        public static List<ComboBoxBindItem> ListEngineShutdownTypes(string language)
        {
            List<ComboBoxBindItem> engineShutdownTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    engineShutdownTypes.Add(new ComboBoxBindItem(0, "Топливо первое"));
                    engineShutdownTypes.Add(new ComboBoxBindItem(1, "Топливо и искры"));
                }
                else
                {
                    engineShutdownTypes.Add(new ComboBoxBindItem(0, "Fuel First"));
                    engineShutdownTypes.Add(new ComboBoxBindItem(1, "Fuel & Spark"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                engineShutdownTypes = null;
            }
            finally
            {
            }
            return engineShutdownTypes;
        }

        /// <summary>
        /// Returns two engine families with ids 0 and 1, piston and rotary. Both labels are
        /// translated, and the ids keep the same meaning in either language.
        /// </summary>
        public static List<ComboBoxBindItem> ListEngineTypes(string language)
        {
            List<ComboBoxBindItem> engineTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    engineTypes.Add(new ComboBoxBindItem(0, "Поршневой двигатель"));
                    engineTypes.Add(new ComboBoxBindItem(1, "Ротационный двигатель"));
                }
                else
                {
                    engineTypes.Add(new ComboBoxBindItem(0, "Piston Engine"));
                    engineTypes.Add(new ComboBoxBindItem(1, "Rotory Engine"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                engineTypes = null;
            }
            finally
            {
            }
            return engineTypes;
        }

        /// <summary>
        /// Takes no language. Id n maps to the nth capital letter, so 1 is A, 3 is C and 26 is Z,
        /// while 0 is the digit zero, giving 27 items in all. Because the ids run without gaps from
        /// 0, list index and id agree for every entry.
        /// </summary>
        public static List<ComboBoxBindItem> ListFirmwareVersionTypes()
        {
            List<ComboBoxBindItem> firmwareVersionTypes = new List<ComboBoxBindItem>();

            try
            {
                // The first entry is the digit zero rather than a letter, so id 0 is the only
                // entry that is not a letter.
                firmwareVersionTypes.Add(new ComboBoxBindItem(0, "0"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(1, "A"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(2, "B"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(3, "C"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(4, "D"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(5, "E"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(6, "F"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(7, "G"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(8, "H"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(9, "I"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(10, "J"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(11, "K"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(12, "L"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(13, "M"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(14, "N"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(15, "O"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(16, "P"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(17, "Q"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(18, "R"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(19, "S"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(20, "T"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(21, "U"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(22, "V"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(23, "W"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(24, "X"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(25, "Y"));
                firmwareVersionTypes.Add(new ComboBoxBindItem(26, "Z"));
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                firmwareVersionTypes = null;
            }
            finally
            {
            }
            return firmwareVersionTypes;
        }

        /// <summary>
        /// Returns ten outputs numbered 1 to 10, with each id equal to the number in its label.
        /// There is no id 0, so index and id differ by one: index 0 holds id 1, and index 9 holds
        /// id 10.
        /// </summary>
        public static List<ComboBoxBindItem> ListGPOutputTypes(string language)
        {
            List<ComboBoxBindItem> gpOutputTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    // Ids start at 1 in both branches, and the label number always equals the id.
                    gpOutputTypes.Add(new ComboBoxBindItem(1, "Вывод 1"));
                    gpOutputTypes.Add(new ComboBoxBindItem(2, "Вывод 2"));
                    gpOutputTypes.Add(new ComboBoxBindItem(3, "Вывод 3"));
                    gpOutputTypes.Add(new ComboBoxBindItem(4, "Вывод 4"));
                    gpOutputTypes.Add(new ComboBoxBindItem(5, "Вывод 5"));
                    gpOutputTypes.Add(new ComboBoxBindItem(6, "Вывод 6"));
                    gpOutputTypes.Add(new ComboBoxBindItem(7, "Вывод 7"));
                    gpOutputTypes.Add(new ComboBoxBindItem(8, "Вывод 8"));
                    gpOutputTypes.Add(new ComboBoxBindItem(9, "Вывод 9"));
                    gpOutputTypes.Add(new ComboBoxBindItem(10, "Вывод 10"));
                }
                else
                {
                    gpOutputTypes.Add(new ComboBoxBindItem(1, "Output 1"));
                    gpOutputTypes.Add(new ComboBoxBindItem(2, "Output 2"));
                    gpOutputTypes.Add(new ComboBoxBindItem(3, "Output 3"));
                    gpOutputTypes.Add(new ComboBoxBindItem(4, "Output 4"));
                    gpOutputTypes.Add(new ComboBoxBindItem(5, "Output 5"));
                    gpOutputTypes.Add(new ComboBoxBindItem(6, "Output 6"));
                    gpOutputTypes.Add(new ComboBoxBindItem(7, "Output 7"));
                    gpOutputTypes.Add(new ComboBoxBindItem(8, "Output 8"));
                    gpOutputTypes.Add(new ComboBoxBindItem(9, "Output 9"));
                    gpOutputTypes.Add(new ComboBoxBindItem(10, "Output 10"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                gpOutputTypes = null;
            }
            finally
            {
            }
            return gpOutputTypes;
        }

        /// <summary>
        /// Picks one of four fixed tables by customerCode, 1 to 4. Any other value, including 0 or
        /// a negative number, matches no case and returns an empty list rather than null. The
        /// tables share most ids and labels and differ at a handful of ids. The ids have gaps:
        /// after 28 they jump to 30, 40, 190, 200, 201 and 250, and no table has 29, so the list
        /// index cannot stand in for the id.
        /// </summary>
        public static List<ComboBoxBindItem> ListHardwareReleaseTypes(int customerCode)
        {
            List<ComboBoxBindItem> hardwareReleaseTypes = new List<ComboBoxBindItem>();

            try
            {
                // Each case adds its whole table and then breaks. There is no default case, which
                // is why an unknown code leaves the list empty.
                switch (customerCode)
                {
                    case 1:
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(1, "EMU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(2, "Titan"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(3, "Venus(57)Racing(58)"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(4, "Mercury"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(5, "Pluto"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(6, "Mercury2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(7, "EeziRider"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(8, "Proxima"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(9, "Old Faithful"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(10, "Pluto2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(11, "Orion"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(12, "Orbit"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(13, "Orion2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(14, "Unknown"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(15, "Eezi4"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(16, "Eezi6"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(17, "Mercury3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(18, "Eezi3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(19, "Eezi5"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(20, "TCU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(21, "Neptune"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(22, "Neptune2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(23, "EZ61B"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(24, "Eezi4.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(25, "Orion2.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(26, "Mercury3.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(27, "Eezi8"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(28, "Eezi6.C"));
                        // From here the ids leave the run of small numbers. The ids 30, 40, 190,
                        // 200, 201 and 250 and their labels are the same in all four tables.
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(30, "Simulator"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(40, "Body Computer"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(190, "Boost Controller"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(200, "Titan Jabiru"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(201, "Venus Sezna"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(250, "Justus Hardware"));
                        break;
                    // Differs from case 1 at ids 3, 7, 9, 15, 16, 18, 19, 23 and 24, which have
                    // longer, more descriptive labels; every other id carries the same label as in
                    // case 1.
                    case 2:
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(1, "EMU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(2, "Titan"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(3, "SFI01 Old-Timer ECU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(4, "Mercury"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(5, "Pluto"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(6, "Mercury2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(7, "EASY1A Dream-Machine ECU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(8, "Proxima"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(9, "SAT1B Ring Master ECU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(10, "Pluto2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(11, "Orion"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(12, "Orbit"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(13, "Orion2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(14, "Unknown"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(15, "EZ41D Small ECU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(16, "CAL1A Smart Guy ECU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(17, "Mercury3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(18, "DIY3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(19, "EZ51A Medium TCU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(20, "TCU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(21, "Neptune"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(22, "Neptune2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(23, "EZ61B Spinning ECU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(24, "EZ42B The Badger"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(25, "Orion2.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(26, "Mercury3.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(27, "Eezi8"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(28, "Eezi6.C"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(30, "Simulator"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(40, "Body Computer"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(190, "Boost Controller"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(200, "Titan Jabiru"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(201, "Venus Sezna"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(250, "Justus Hardware"));
                        break;
                    // This table has no id 23, so a stored 23 matches nothing for this customer,
                    // although it matches in the other three tables. It also differs from case 1
                    // at ids 3, 7, 9, 15, 16, 18, 24 and 28.
                    case 3:
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(1, "EMU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(2, "Titan"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(3, "Venus"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(4, "Mercury"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(5, "Pluto"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(6, "Mercury2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(7, "EZ"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(8, "Proxima"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(9, "Saturn"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(10, "Pluto2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(11, "Orion"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(12, "Orbit"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(13, "Orion2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(14, "Unknown"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(15, "Venus3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(16, "Callisto"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(17, "Mercury3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(18, "Proxima2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(19, "Eezi5"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(20, "TCU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(21, "Neptune"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(22, "Neptune2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(24, "Nebula"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(25, "Orion2.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(26, "Mercury3.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(27, "Eezi8"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(28, "Callisto (EZ62C)"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(30, "Simulator"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(40, "Body Computer"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(190, "Boost Controller"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(200, "Titan Jabiru"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(201, "Venus Sezna"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(250, "Justus Hardware"));
                        break;
                    // Matches case 1 except at ids 3, 7, 16 and 23, which have their own labels.
                    case 4:
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(1, "EMU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(2, "Titan"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(3, "OSSFI01"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(4, "Mercury"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(5, "Pluto"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(6, "Mercury2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(7, "OSEASY1A"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(8, "Proxima"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(9, "Old Faithful"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(10, "Pluto2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(11, "Orion"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(12, "Orbit"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(13, "Orion2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(14, "Unknown"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(15, "Eezi4"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(16, "OSCAL1A"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(17, "Mercury3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(18, "Eezi3"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(19, "Eezi5"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(20, "TCU"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(21, "Neptune"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(22, "Neptune2"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(23, "OSEZ61B"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(24, "Eezi4.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(25, "Orion2.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(26, "Mercury3.1"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(27, "Eezi8"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(28, "Eezi6.C"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(30, "Simulator"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(40, "Body Computer"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(190, "Boost Controller"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(200, "Titan Jabiru"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(201, "Venus Sezna"));
                        hardwareReleaseTypes.Add(new ComboBoxBindItem(250, "Justus Hardware"));
                        break;

                }
            }
            catch (Exception ex)
            {
                // Reached only if building an item throws. An unmatched customerCode is not an
                // error and never comes here.
                LogError(ex.ToString());
                hardwareReleaseTypes = null;
            }
            finally
            {
            }
            return hardwareReleaseTypes;
        }

        /// <summary>
        /// Returns four idle control kinds, ids 0 to 3, with 0 meaning not used; every label is
        /// translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListIdleControlTypes(string language)
        {
            List<ComboBoxBindItem> idleControlTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    idleControlTypes.Add(new ComboBoxBindItem(0, "Не используется"));
                    idleControlTypes.Add(new ComboBoxBindItem(1, "Простой клапан"));
                    idleControlTypes.Add(new ComboBoxBindItem(2, "Душевой клапан холостого хода"));
                    idleControlTypes.Add(new ComboBoxBindItem(3, "Шаговый двигатель"));
                }
                else
                {
                    idleControlTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    idleControlTypes.Add(new ComboBoxBindItem(1, "Idle Valve"));
                    idleControlTypes.Add(new ComboBoxBindItem(2, "Dual Idle Valve"));
                    idleControlTypes.Add(new ComboBoxBindItem(3, "Stepper Motor"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                idleControlTypes = null;
            }
            finally
            {
            }
            return idleControlTypes;
        }

        /// <summary>
        /// Returns six injection schemes, ids 0 to 5, ordered from not used through batch and split
        /// modes to full sequential. Entries 0 and 5 keep English text in both branches. The two
        /// split sequential entries differ by injectors per driver: two for id 3 and one for id 4.
        /// </summary>
        public static List<ComboBoxBindItem> ListInjectionTypes(string language)
        {
            List<ComboBoxBindItem> injectionTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    injectionTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    injectionTypes.Add(new ComboBoxBindItem(1, "партия"));
                    injectionTypes.Add(new ComboBoxBindItem(2, "Сплит-партия"));
                    injectionTypes.Add(new ComboBoxBindItem(3, "Разделить последовательно"));
                    injectionTypes.Add(new ComboBoxBindItem(4, "Разделить последовательно 1 форсунка на драйвер"));
                    injectionTypes.Add(new ComboBoxBindItem(5, "Full Sequential"));
                }
                else
                {
                    injectionTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    injectionTypes.Add(new ComboBoxBindItem(1, "Batch"));
                    injectionTypes.Add(new ComboBoxBindItem(2, "Split Batch"));
                    injectionTypes.Add(new ComboBoxBindItem(3, "Split Seq 2x Inj Per Driver"));
                    injectionTypes.Add(new ComboBoxBindItem(4, "Split Seq 1x Inj Per Driver"));
                    injectionTypes.Add(new ComboBoxBindItem(5, "Full Sequential"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                injectionTypes = null;
            }
            finally
            {
            }
            return injectionTypes;
        }

        /// <summary>
        /// Returns five modes, ids 0 to 4: off, test, two single-injector choices, then run mode.
        /// Position equals id, and every label is translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListInjectorModeTypes(string language)
        {
            List<ComboBoxBindItem> injectorModeTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    injectorModeTypes.Add(new ComboBoxBindItem(0, "от"));
                    injectorModeTypes.Add(new ComboBoxBindItem(1, "Контрольная работа"));
                    injectorModeTypes.Add(new ComboBoxBindItem(2, "форсунка A"));
                    injectorModeTypes.Add(new ComboBoxBindItem(3, "форсунка B"));
                    injectorModeTypes.Add(new ComboBoxBindItem(4, "Режим работы"));
                }
                else
                {
                    injectorModeTypes.Add(new ComboBoxBindItem(0, "Off"));
                    injectorModeTypes.Add(new ComboBoxBindItem(1, "Test"));
                    injectorModeTypes.Add(new ComboBoxBindItem(2, "Injector A"));
                    injectorModeTypes.Add(new ComboBoxBindItem(3, "Injector B"));
                    injectorModeTypes.Add(new ComboBoxBindItem(4, "Run Mode"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                injectorModeTypes = null;
            }
            finally
            {
            }
            return injectorModeTypes;
        }

        /// <summary>
        /// Returns three sensor input kinds, ids 0 to 2: one 1 volt narrow band input and two 5
        /// volt wide band inputs, labelled positive and negative.
        /// </summary>
        public static List<ComboBoxBindItem> ListLambdaSensorInputTypes(string language)
        {
            List<ComboBoxBindItem> lambdaSensorInputTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    lambdaSensorInputTypes.Add(new ComboBoxBindItem(0, "1 Вольт узкая полоса"));
                    lambdaSensorInputTypes.Add(new ComboBoxBindItem(1, "5 вольт широкополосный положительный"));
                    lambdaSensorInputTypes.Add(new ComboBoxBindItem(2, "5-вольтовый широкополосный отрицательный"));
                }
                else
                {
                    lambdaSensorInputTypes.Add(new ComboBoxBindItem(0, "1 Volt Narrow Band"));
                    lambdaSensorInputTypes.Add(new ComboBoxBindItem(1, "5 Volt Wide Band Positive"));
                    lambdaSensorInputTypes.Add(new ComboBoxBindItem(2, "5 Volt Wide Band Negative"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                lambdaSensorInputTypes = null;
            }
            finally
            {
            }
            return lambdaSensorInputTypes;
        }

        /// <summary>
        /// Returns three choices, ids 0 to 2. Only entry 0 is translated; the TPS 90 % and POT
        /// labels are the same in both branches.
        /// </summary>
        public static List<ComboBoxBindItem> ListLaunchDeactivationTypes(string language)
        {
            List<ComboBoxBindItem> launchDeactivationTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    launchDeactivationTypes.Add(new ComboBoxBindItem(0, "сцепление"));
                    launchDeactivationTypes.Add(new ComboBoxBindItem(1, "TPS 90 %"));
                    launchDeactivationTypes.Add(new ComboBoxBindItem(2, "POT"));
                }
                else
                {
                    launchDeactivationTypes.Add(new ComboBoxBindItem(0, "Clutch"));
                    launchDeactivationTypes.Add(new ComboBoxBindItem(1, "TPS 90 %"));
                    launchDeactivationTypes.Add(new ComboBoxBindItem(2, "POT"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                launchDeactivationTypes = null;
            }
            finally
            {
            }
            return launchDeactivationTypes;
        }

        /// <summary>
        /// Returns four choices, ids 0 to 3. Labels 0 to 2 begin with 1, 2 and 4 respectively, so
        /// the id is not the leading number of the label. Entry 3 keeps its English label in both
        /// branches.
        /// </summary>
        public static List<ComboBoxBindItem> ListMapSelectionTypes(string language)
        {
            List<ComboBoxBindItem> mapSelectionTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    mapSelectionTypes.Add(new ComboBoxBindItem(0, "1 КАРТА"));
                    mapSelectionTypes.Add(new ComboBoxBindItem(1, "2 КАРТА Кнопки"));
                    mapSelectionTypes.Add(new ComboBoxBindItem(2, "4 КАРТА переключатель"));
                    mapSelectionTypes.Add(new ComboBoxBindItem(3, "Software Selection"));
                }
                else
                {
                    mapSelectionTypes.Add(new ComboBoxBindItem(0, "1 MAP"));
                    mapSelectionTypes.Add(new ComboBoxBindItem(1, "2 MAP Buttons"));
                    mapSelectionTypes.Add(new ComboBoxBindItem(2, "4 MAP Switch"));
                    mapSelectionTypes.Add(new ComboBoxBindItem(3, "Software Selection"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                mapSelectionTypes = null;
            }
            finally
            {
            }
            return mapSelectionTypes;
        }

        /// <summary>
        /// Language and IsMetric together select one of four branches, but the two language
        /// branches are identical, so only IsMetric changes the result: bar labels when true, psi
        /// labels when false. The ids 11, 25, 30, 40 and 70 are the same in every branch, so a
        /// stored sensor id stays valid when the unit setting changes. For the four fixed entries
        /// the id is ten times the bar figure (11 for 1.1 Bar); 70 is the custom entry.
        /// </summary>
        public static List<ComboBoxBindItem> ListMapSensorTypes(bool IsMetric, string language)
        {
            List<ComboBoxBindItem> mapSensorTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    // IsMetric only swaps the label text; the ids added in each branch are
                    // identical.
                    if (IsMetric)
                    {
                        mapSensorTypes.Add(new ComboBoxBindItem(11, "1.1 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(25, "2.5 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(30, "3.0 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(40, "4.0 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(70, "Custom"));
                    }
                    else
                    {
                        // Each psi label is its bar figure times about 14.5, cut to one decimal:
                        // 1.1 bar is about 15.95 psi, shown as 15.9, and 4.0 bar is about 58.02,
                        // shown as 58.0.
                        mapSensorTypes.Add(new ComboBoxBindItem(11, "15.9 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(25, "36.2 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(30, "43.5 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(40, "58.0 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(70, "Custom"));
                    }
                }
                else
                {
                    // This English branch adds exactly what the Russian branch adds, including the
                    // unit choice.
                    if (IsMetric)
                    {
                        mapSensorTypes.Add(new ComboBoxBindItem(11, "1.1 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(25, "2.5 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(30, "3.0 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(40, "4.0 Bar"));
                        mapSensorTypes.Add(new ComboBoxBindItem(70, "Custom"));
                    }
                    else
                    {
                        mapSensorTypes.Add(new ComboBoxBindItem(11, "15.9 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(25, "36.2 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(30, "43.5 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(40, "58.0 Psi"));
                        mapSensorTypes.Add(new ComboBoxBindItem(70, "Custom"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                mapSensorTypes = null;
            }
            finally
            {
            }
            return mapSensorTypes;
        }

        /// <summary>
        /// Has the same ids and labels as ListMapSensorTypes but no custom entry 70. A custom MAP
        /// sensor id therefore has no counterpart here, and a lookup of 70 in this list finds
        /// nothing.
        /// </summary>
        public static List<ComboBoxBindItem> ListAltitudeSensorTypes(bool IsMetric, string language)
        {
            List<ComboBoxBindItem> altitudeSensorTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    if (IsMetric)
                    {
                        altitudeSensorTypes.Add(new ComboBoxBindItem(11, "1.1 Bar"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(25, "2.5 Bar"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(30, "3.0 Bar"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(40, "4.0 Bar"));
                    }
                    else
                    {
                        altitudeSensorTypes.Add(new ComboBoxBindItem(11, "15.9 Psi"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(25, "36.2 Psi"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(30, "43.5 Psi"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(40, "58.0 Psi"));
                    }
                }
                else
                {
                    if (IsMetric)
                    {
                        altitudeSensorTypes.Add(new ComboBoxBindItem(11, "1.1 Bar"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(25, "2.5 Bar"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(30, "3.0 Bar"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(40, "4.0 Bar"));
                    }
                    else
                    {
                        altitudeSensorTypes.Add(new ComboBoxBindItem(11, "15.9 Psi"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(25, "36.2 Psi"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(30, "43.5 Psi"));
                        altitudeSensorTypes.Add(new ComboBoxBindItem(40, "58.0 Psi"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                altitudeSensorTypes = null;
            }
            finally
            {
            }
            return altitudeSensorTypes;
        }

        /// <summary>
        /// Returns three choices, ids 0 to 2: off, a ratio mode and a graph mode, all translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListMicroFuelingTypes(string language)
        {
            List<ComboBoxBindItem> microFuelingTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    microFuelingTypes.Add(new ComboBoxBindItem(0, "от"));
                    microFuelingTypes.Add(new ComboBoxBindItem(1, "соотношение"));
                    microFuelingTypes.Add(new ComboBoxBindItem(2, "график"));
                }
                else
                {
                    microFuelingTypes.Add(new ComboBoxBindItem(0, "Off"));
                    microFuelingTypes.Add(new ComboBoxBindItem(1, "Ratio"));
                    microFuelingTypes.Add(new ComboBoxBindItem(2, "Graph"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                microFuelingTypes = null;
            }
            finally
            {
            }
            return microFuelingTypes;
        }

        /// <summary>
        /// Returns three choices, ids 0 to 2: none, then two sensors labelled 2K and 10K, whose
        /// labels are the same in both languages.
        /// </summary>
        public static List<ComboBoxBindItem> ListOilTemperatureSensorTypes(string language)
        {
            List<ComboBoxBindItem> oilTemperatureSensors = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    oilTemperatureSensors.Add(new ComboBoxBindItem(0, "Никто"));
                    oilTemperatureSensors.Add(new ComboBoxBindItem(1, "2K"));
                    oilTemperatureSensors.Add(new ComboBoxBindItem(2, "10K"));
                }
                else
                {
                    oilTemperatureSensors.Add(new ComboBoxBindItem(0, "None"));
                    oilTemperatureSensors.Add(new ComboBoxBindItem(1, "2K"));
                    oilTemperatureSensors.Add(new ComboBoxBindItem(2, "10K"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                oilTemperatureSensors = null;
            }
            finally
            {
            }
            return oilTemperatureSensors;
        }

        /// <summary>
        /// Returns sixteen product kinds, ids 0 to 15, with 0 meaning not initialised. Entries 7
        /// and 12 keep English text in both branches. The ids have no gaps from 0, so index and id
        /// agree.
        /// </summary>
        public static List<ComboBoxBindItem> ListProductReleaseTypes(string language)
        {
            List<ComboBoxBindItem> productReleaseTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    productReleaseTypes.Add(new ComboBoxBindItem(0, "Не инициализирован"));
                    productReleaseTypes.Add(new ComboBoxBindItem(1, "Блок управления двигателем"));
                    productReleaseTypes.Add(new ComboBoxBindItem(2, "Блок управления коробкой передач"));
                    productReleaseTypes.Add(new ComboBoxBindItem(3, "Управление камерой"));
                    productReleaseTypes.Add(new ComboBoxBindItem(4, "Дроссельная заслонка x Провод THxW"));
                    productReleaseTypes.Add(new ComboBoxBindItem(5, "имитатор"));
                    productReleaseTypes.Add(new ComboBoxBindItem(6, "Контроллер Boost"));
                    productReleaseTypes.Add(new ComboBoxBindItem(7, "Serializer"));
                    productReleaseTypes.Add(new ComboBoxBindItem(8, "Программа испытаний"));
                    productReleaseTypes.Add(new ComboBoxBindItem(9, "Программа восстановления"));
                    productReleaseTypes.Add(new ComboBoxBindItem(10, "Программа обновления"));
                    productReleaseTypes.Add(new ComboBoxBindItem(11, "Модуль WiFi"));
                    productReleaseTypes.Add(new ComboBoxBindItem(12, "Body Computer"));
                    productReleaseTypes.Add(new ComboBoxBindItem(13, "Активатор"));
                    productReleaseTypes.Add(new ComboBoxBindItem(14, "ЭБУ Рекламный"));
                    productReleaseTypes.Add(new ComboBoxBindItem(15, "Рекламный ТЦУ"));
                }
                else
                {
                    productReleaseTypes.Add(new ComboBoxBindItem(0, "Not Initialised"));
                    productReleaseTypes.Add(new ComboBoxBindItem(1, "Engine Control Unit"));
                    productReleaseTypes.Add(new ComboBoxBindItem(2, "Transmission Control Unit"));
                    productReleaseTypes.Add(new ComboBoxBindItem(3, "Cam Control"));
                    productReleaseTypes.Add(new ComboBoxBindItem(4, "Electronic Throttle Control"));
                    productReleaseTypes.Add(new ComboBoxBindItem(5, "Simulator"));
                    productReleaseTypes.Add(new ComboBoxBindItem(6, "Boost Controller"));
                    productReleaseTypes.Add(new ComboBoxBindItem(7, "Serializer"));
                    productReleaseTypes.Add(new ComboBoxBindItem(8, "Test Program"));
                    productReleaseTypes.Add(new ComboBoxBindItem(9, "Recover Program"));
                    productReleaseTypes.Add(new ComboBoxBindItem(10, "Upgrade Program"));
                    productReleaseTypes.Add(new ComboBoxBindItem(11, "WiFi Module"));
                    productReleaseTypes.Add(new ComboBoxBindItem(12, "Body Computer"));
                    productReleaseTypes.Add(new ComboBoxBindItem(13, "Activator"));
                    productReleaseTypes.Add(new ComboBoxBindItem(14, "ECU Promotional"));
                    productReleaseTypes.Add(new ComboBoxBindItem(15, "TCU Promotional"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                productReleaseTypes = null;
            }
            finally
            {
            }
            return productReleaseTypes;
        }

        /// <summary>
        /// Returns twelve rotor counts, with each id equal to its count: 1 to 12 with no gaps and
        /// no 0. Unlike ListCylinderTypes, every count from 1 to 12 is present, so index plus one
        /// equals id throughout.
        /// </summary>
        public static List<ComboBoxBindItem> ListRotorTypes(string language)
        {
            List<ComboBoxBindItem> rotorTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    rotorTypes.Add(new ComboBoxBindItem(1, "1 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(2, "2 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(3, "3 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(4, "4 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(5, "5 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(6, "6 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(7, "7 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(8, "8 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(9, "9 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(10, "10 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(11, "11 ротор"));
                    rotorTypes.Add(new ComboBoxBindItem(12, "12 ротор"));
                }
                else
                {
                    rotorTypes.Add(new ComboBoxBindItem(1, "1 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(2, "2 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(3, "3 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(4, "4 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(5, "5 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(6, "6 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(7, "7 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(8, "8 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(9, "9 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(10, "10 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(11, "11 Rotor"));
                    rotorTypes.Add(new ComboBoxBindItem(12, "12 Rotor"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                rotorTypes = null;
            }
            finally
            {
            }
            return rotorTypes;
        }

        /// <summary>
        /// Returns two choices, 0 for RPM and 1 for speed. The RPM label is the same in both
        /// branches, and only the speed label is translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListRPMSpeedSensorTypes(string language)
        {
            List<ComboBoxBindItem> rpmSpeedSensorTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    rpmSpeedSensorTypes.Add(new ComboBoxBindItem(0, "RPM"));
                    rpmSpeedSensorTypes.Add(new ComboBoxBindItem(1, "скорость"));
                }
                else
                {
                    rpmSpeedSensorTypes.Add(new ComboBoxBindItem(0, "RPM"));
                    rpmSpeedSensorTypes.Add(new ComboBoxBindItem(1, "Speed"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                rpmSpeedSensorTypes = null;
            }
            finally
            {
            }
            return rpmSpeedSensorTypes;
        }

        /// <summary>
        /// Returns four shifter input kinds, ids 0 to 3: a logic input, a POT input, and two
        /// reverse settings labelled low and high.
        /// </summary>
        public static List<ComboBoxBindItem> ListShifterSensorTypes(string language)
        {
            List<ComboBoxBindItem> shifterSensorTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    shifterSensorTypes.Add(new ComboBoxBindItem(0, "Логический вход"));
                    shifterSensorTypes.Add(new ComboBoxBindItem(1, "POT вход"));
                    shifterSensorTypes.Add(new ComboBoxBindItem(2, "Обратный низкий"));
                    shifterSensorTypes.Add(new ComboBoxBindItem(3, "Обратный высокий"));
                }
                else
                {
                    shifterSensorTypes.Add(new ComboBoxBindItem(0, "Logic Input"));
                    shifterSensorTypes.Add(new ComboBoxBindItem(1, "POT Input"));
                    shifterSensorTypes.Add(new ComboBoxBindItem(2, "Reverse Low"));
                    shifterSensorTypes.Add(new ComboBoxBindItem(3, "Reverse High"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                shifterSensorTypes = null;
            }
            finally
            {
            }
            return shifterSensorTypes;
        }

        /// <summary>
        /// Returns three choices, ids 0 to 2, labelled soft, hard and spark only in English. The
        /// Russian branch keeps the word Spark untranslated in entry 2.
        /// </summary>
        public static List<ComboBoxBindItem> ListSparkConfigurationTypes(string language)
        {
            List<ComboBoxBindItem> sparkConfigurationTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    sparkConfigurationTypes.Add(new ComboBoxBindItem(0, "Мягкий"));
                    sparkConfigurationTypes.Add(new ComboBoxBindItem(1, "Жесткий"));
                    sparkConfigurationTypes.Add(new ComboBoxBindItem(2, "Только Spark"));
                }
                else
                {
                    sparkConfigurationTypes.Add(new ComboBoxBindItem(0, "Soft"));
                    sparkConfigurationTypes.Add(new ComboBoxBindItem(1, "Hard"));
                    sparkConfigurationTypes.Add(new ComboBoxBindItem(2, "Spark Only"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                sparkConfigurationTypes = null;
            }
            finally
            {
            }
            return sparkConfigurationTypes;
        }

        /// <summary>
        /// Returns four status values, ids 0 to 3, running from not activated through temporary
        /// usage and open to blacklisted. Callers see the English labels whenever language is
        /// anything other than russian.
        /// </summary>
        public static List<ComboBoxBindItem> ListStatusTypes(string language)
        {
            List<ComboBoxBindItem> statusTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    statusTypes.Add(new ComboBoxBindItem(0, "Не активирован"));
                    statusTypes.Add(new ComboBoxBindItem(1, "Временное использование"));
                    statusTypes.Add(new ComboBoxBindItem(2, "открыто"));
                    statusTypes.Add(new ComboBoxBindItem(3, "Блокированные"));
                }
                else
                {
                    statusTypes.Add(new ComboBoxBindItem(0, "Not Activated"));
                    statusTypes.Add(new ComboBoxBindItem(1, "Temporary Usage"));
                    statusTypes.Add(new ComboBoxBindItem(2, "Open"));
                    statusTypes.Add(new ComboBoxBindItem(3, "Blacklisted"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                statusTypes = null;
            }
            finally
            {
            }
            return statusTypes;
        }

        /// <summary>
        /// Returns twelve values, ids 0 to 11, and both branches add the same English items. Its
        /// ids line up with ListECUOutputSettingTypes only at 0 and 1: id 2 here is speed in, where
        /// the ECU list has vacuum.
        /// </summary>
        public static List<ComboBoxBindItem> ListTCUOutputSettingTypes(string language)
        {
            List<ComboBoxBindItem> tcuOutputSettingTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(1, "RPM"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(2, "Speed In"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(3, "Speed Out"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(4, "TPS"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(5, "Oil Temperature 1"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(6, "Oil Temperature 2"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(7, "Gear"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(8, "Gear Max"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(9, "Shifter"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(10, "Map No."));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(11, "Battery Voltage"));
                }
                else
                {
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(1, "RPM"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(2, "Speed In"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(3, "Speed Out"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(4, "TPS"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(5, "Oil Temperature 1"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(6, "Oil Temperature 2"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(7, "Gear"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(8, "Gear Max"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(9, "Shifter"));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(10, "Map No."));
                    tcuOutputSettingTypes.Add(new ComboBoxBindItem(11, "Battery Voltage"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                tcuOutputSettingTypes = null;
            }
            finally
            {
            }
            return tcuOutputSettingTypes;
        }

        /// <summary>
        /// Returns two choices, 0 and 1. The Russian labels are the same as in
        /// ListThrottleActionTypes, but the English label for 1 is Multiple here and Dual there.
        /// The two lists therefore show different text for id 1 in English and the same text in
        /// Russian.
        /// </summary>
        public static List<ComboBoxBindItem> ListThrottleSelectionTypes(string language)
        {
            List<ComboBoxBindItem> throttleSelectionTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    throttleSelectionTypes.Add(new ComboBoxBindItem(0, "Один"));
                    throttleSelectionTypes.Add(new ComboBoxBindItem(1, "двойственный"));
                }
                else
                {
                    throttleSelectionTypes.Add(new ComboBoxBindItem(0, "Single"));
                    throttleSelectionTypes.Add(new ComboBoxBindItem(1, "Multiple"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                throttleSelectionTypes = null;
            }
            finally
            {
            }
            return throttleSelectionTypes;
        }

        /// <summary>
        /// Returns two choices, 0 for single and 1 for dual, sharing ids and Russian text with
        /// ListThrottleSelectionTypes.
        /// </summary>
        public static List<ComboBoxBindItem> ListThrottleActionTypes(string language)
        {
            List<ComboBoxBindItem> throttleActionTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    throttleActionTypes.Add(new ComboBoxBindItem(0, "Один"));
                    throttleActionTypes.Add(new ComboBoxBindItem(1, "двойственный"));
                }
                else
                {
                    throttleActionTypes.Add(new ComboBoxBindItem(0, "Single"));
                    throttleActionTypes.Add(new ComboBoxBindItem(1, "Dual"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                throttleActionTypes = null;
            }
            finally
            {
            }
            return throttleActionTypes;
        }

        /// <summary>
        /// Returns four modes, ids 0 to 3: not used, automatic, semi automatic and manual; every
        /// label is translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListTipTronicTypes(string language)
        {
            List<ComboBoxBindItem> tipTronicTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    tipTronicTypes.Add(new ComboBoxBindItem(0, "Не используется"));
                    tipTronicTypes.Add(new ComboBoxBindItem(1, "автоматическая"));
                    tipTronicTypes.Add(new ComboBoxBindItem(2, "Полуавтоматический"));
                    tipTronicTypes.Add(new ComboBoxBindItem(3, "Руководство"));
                }
                else
                {
                    tipTronicTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    tipTronicTypes.Add(new ComboBoxBindItem(1, "Automatic"));
                    tipTronicTypes.Add(new ComboBoxBindItem(2, "Semi Automatic"));
                    tipTronicTypes.Add(new ComboBoxBindItem(3, "Manual"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                tipTronicTypes = null;
            }
            finally
            {
            }
            return tipTronicTypes;
        }

        /// <summary>
        /// Only entry 0 depends on language. The three pattern entries are added after the if and
        /// else, so they are the same for every language and always follow entry 0. A null language
        /// still throws at ToLower before anything is added, which gives a null return.
        /// </summary>
        public static List<ComboBoxBindItem> ListTriggerTypes(string language)
        {
            List<ComboBoxBindItem> triggerTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    // The off label is the only text that differs between the languages.
                    triggerTypes.Add(new ComboBoxBindItem(0, "от"));
                }
                else
                {
                    triggerTypes.Add(new ComboBoxBindItem(0, "Off"));
                }
                // These are added after the branches, so both languages share these labels, and
                // ids 1 to 3 follow the order they are added in.
                triggerTypes.Add(new ComboBoxBindItem(1, "60-2"));
                triggerTypes.Add(new ComboBoxBindItem(2, "36-2"));
                triggerTypes.Add(new ComboBoxBindItem(3, "36-1"));
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                triggerTypes = null;
            }
            finally
            {
            }
            return triggerTypes;
        }

        /// <summary>
        /// Returns two modes, 0 for a single value and 1 for temperature graphs. Both branches add
        /// the same English items.
        /// </summary>
        public static List<ComboBoxBindItem> ListTuningModes(string language)
        {
            List<ComboBoxBindItem> tuningModes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    tuningModes.Add(new ComboBoxBindItem(0, "Single Value"));
                    tuningModes.Add(new ComboBoxBindItem(1, "Temperature Graphs"));
                }
                else
                {
                    tuningModes.Add(new ComboBoxBindItem(0, "Single Value"));
                    tuningModes.Add(new ComboBoxBindItem(1, "Temperature Graphs"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                tuningModes = null;
            }
            finally
            {
            }
            return tuningModes;
        }

        /// <summary>
        /// Returns six choices, ids 0 to 5, with 0 meaning not used. Entries 0 and 5 keep English
        /// text in both branches, while injector, timing, launch and retard are translated.
        /// </summary>
        public static List<ComboBoxBindItem> ListTuningPOTTypes(string language)
        {
            List<ComboBoxBindItem> tuningPOTTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    tuningPOTTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(1, "форсунка"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(2, "тайминг"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(3, "запуск"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(4, "запаздывание"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(5, "Spinning"));
                }
                else
                {
                    tuningPOTTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(1, "Injector"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(2, "Timing"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(3, "Launch"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(4, "Retard"));
                    tuningPOTTypes.Add(new ComboBoxBindItem(5, "Spinning"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                tuningPOTTypes = null;
            }
            finally
            {
            }
            return tuningPOTTypes;
        }

        /// <summary>
        /// Returns ten values, ids 0 to 9. Id 2 here is Map, where the ECU and boost controller
        /// output lists put vacuum at 2, and id 1 is labelled Revs rather than RPM. Ids 3 to 9
        /// match ListECUOutputSettingTypes.
        /// </summary>
        public static List<ComboBoxBindItem> ListThrottleByWireOutputSettingTypes(string language)
        {
            List<ComboBoxBindItem> tbwOutputSettingTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(0, "Не используется"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(1, "обороты"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(2, "карта"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(3, "TPS"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(4, "Температура воды"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(5, "Температура воздуха"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(6, "POT Стоимость"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(7, "Напряжение батареи"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(8, "высота над уровнем моря"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(9, "Давление топлива"));
                }
                else
                {
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(1, "Revs"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(2, "Map"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(3, "TPS"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(4, "Water Temperature"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(5, "Air Temperature"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(6, "POT Value"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(7, "Battery Voltage"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(8, "Altitude"));
                    tbwOutputSettingTypes.Add(new ComboBoxBindItem(9, "Fuel Pressure"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                tbwOutputSettingTypes = null;
            }
            finally
            {
            }
            return tbwOutputSettingTypes;
        }

        /// <summary>
        /// Returns ten values, ids 0 to 9. Ids 0 to 7 match ListECUOutputSettingTypes; then 8 is
        /// fuel pressure and 9 is lambda, where the ECU list has altitude and fuel pressure.
        /// Carrying a stored value between the two lists by id alone would change its meaning from
        /// 8 up.
        /// </summary>
        public static List<ComboBoxBindItem> ListBoostControllerOutputSettingTypes(string language)
        {
            List<ComboBoxBindItem> boostControllerOutputSettingTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(0, "Не используется"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(1, "RPM"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(2, "вакуум"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(3, "TPS"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(4, "Температура воды"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(5, "Температура воздуха"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(6, "POT Стоимость"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(7, "Напряжение батареи"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(8, "Давление топлива"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(9, "лямбда"));
                }
                else
                {
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(0, "Not Used"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(1, "RPM"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(2, "Vacuum"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(3, "TPS"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(4, "Water Temperature"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(5, "Air Temperature"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(6, "POT Value"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(7, "Battery Voltage"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(8, "Fuel Pressure"));
                    boostControllerOutputSettingTypes.Add(new ComboBoxBindItem(9, "Lambda"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                boostControllerOutputSettingTypes = null;
            }
            finally
            {
            }
            return boostControllerOutputSettingTypes;
        }

        /// <summary>
        /// Returns two choices, ids 0 and 1, labelled water sensor and water tap-in in English;
        /// both labels are translated in the Russian branch.
        /// </summary>
        public static List<ComboBoxBindItem> ListWaterSensorTypes(string language)
        {
            List<ComboBoxBindItem> waterSensorTypes = new List<ComboBoxBindItem>();

            try
            {
                if (language.ToLower() == "russian")
                {
                    waterSensorTypes.Add(new ComboBoxBindItem(0, "Датчик воды"));
                    waterSensorTypes.Add(new ComboBoxBindItem(1, "Водопроводная вода"));
                }
                else
                {
                    waterSensorTypes.Add(new ComboBoxBindItem(0, "Water Sensor"));
                    waterSensorTypes.Add(new ComboBoxBindItem(1, "Water Tap-In"));
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
                waterSensorTypes = null;
            }
            finally
            {
            }
            return waterSensorTypes;
        }
        #endregion
    }
}
