/*
 * Reads and writes tagged text files for ECU maps and data logs, fills pin labels and loads hotkey
 * settings. A map file holds the product, setup and limits tables plus application, version and a
 * timestamp, each inside its own tag pair. The table readers pull a table back out by slicing the
 * text between its tags, and ReadDataLogFromFile reuses them on log files, which add
 * binary-encoded dates and a list of entry blocks. Failures are swallowed: readers return null or
 * an empty string, the writers return false, and ReadHotkeys skips any setting it cannot parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using TuningLibrary.BL.Entities.DataLog;
using TuningLibrary.BL.Entities.Hotkey;

namespace TuningLibrary.BL.Methods
{
    /// <summary>
    /// Helpers for the tagged text files, pin labels and hotkeys. Table bytes are stored as text
    /// through Encoding.Latin1, which maps every byte to one character and back, and are read back
    /// with the same encoding so each character maps back to the same byte.
    /// </summary>
    public static class GlobalMethods
    {

        #region Methods  

        //Save ecu map to path:DateTime:Version:Application:Product:Setup:Limits
        public static bool SaveMapToPath(string dir, string fileName, byte[] productArr, byte[] setupArr, byte[] limitArr, string version, string appliation)
        {
            // Returns false when the file could not be written.
            try
            {
                if (Directory.Exists(dir) == false) { Directory.CreateDirectory(dir); }

                // The setup table is written without its first byte, so ReadSetupDataFromFile
                // gives back one byte fewer than setupArr held. A null setupArr throws here and
                // the method returns false.
                setupArr = setupArr.Skip(1).ToArray();

                var wrtieText = "<product>" + Encoding.Latin1.GetString(productArr) + "</product>" + Environment.NewLine;
                wrtieText = wrtieText + "<setup>" + Encoding.Latin1.GetString(setupArr) + "</setup>" + Environment.NewLine;
                // The limits tags are always written, so a map saved with no limits reads back as
                // an empty array rather than null.
                if (limitArr != null && limitArr.Length > 0)
                {
                    wrtieText = wrtieText + "<limits>" + Encoding.Latin1.GetString(limitArr) + "</limits>" + Environment.NewLine;
                }
                else
                {
                    wrtieText = wrtieText + "<limits>" + "</limits>" + Environment.NewLine;
                }
                // Application and version are inserted as plain strings, not passed through Latin1
                // like the tables.
                wrtieText = wrtieText + "<application>" + appliation + "</application>" + Environment.NewLine;
                wrtieText = wrtieText + "<version>" + version + "</version>" + Environment.NewLine;
                // The timestamp is fourteen digits of local time, from year down to seconds, and
                // is the only tag with no trailing newline.
                wrtieText = wrtieText + "<datetime>" + DateTime.Now.ToString("yyyyMMddHHmmss") + "</datetime>";

                File.WriteAllText(dir + "//" + fileName, wrtieText, Encoding.Latin1);

                return true;
            }
            catch { return false; }
        }
        //Read Product Table From File
        public static byte[] ReadProductDataFromFile(string filePath)
        {
            try
            {
                byte[] retVal = null;

                string data = File.ReadAllText(filePath, Encoding.Latin1);

                // The value runs from just after the first opening tag to the last closing tag. If
                // the closing tag is missing, LastIndexOf gives -1, the length goes negative,
                // Substring throws and null is returned.
                int indexOfValue = data.IndexOf("<product>") + "<product>".Length;
                int indexOfValueEnd = data.LastIndexOf("</product>");

                // Each character becomes one byte again, so the array is exactly as long as the
                // sliced text.
                retVal = Encoding.Latin1.GetBytes(data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue)));

                return retVal;

            }
            catch { return null; }
        }
        //Read Setup Table From File
        public static byte[] ReadSetupDataFromFile(string filePath)
        {
            try
            {
                byte[] retVal = null;

                string data = File.ReadAllText(filePath, Encoding.Latin1);

                // Uses the same slicing as ReadProductDataFromFile. A file with no setup tags
                // makes Substring throw, and the method returns null.
                int indexOfValue = data.IndexOf("<setup>") + "<setup>".Length;
                int indexOfValueEnd = data.LastIndexOf("</setup>");

                retVal = Encoding.Latin1.GetBytes(data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue)));

                return retVal;

            }
            catch (Exception Ex) { return null; }
        }
        //Read Limit Table From File
        public static byte[] ReadLimitDataFromFile(string filePath)
        {
            try
            {
                byte[] retVal = null;

                string data = File.ReadAllText(filePath, Encoding.Latin1);

                // The limits tags are written side by side when there are no limits, so the slice
                // is empty and an empty array is returned.
                int indexOfValue = data.IndexOf("<limits>") + "<limits>".Length;
                int indexOfValueEnd = data.LastIndexOf("</limits>");

                retVal = Encoding.Latin1.GetBytes(data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue)));

                return retVal;

            }
            catch { return null; }
        }
        //Read other ecu map data from file.
        public static string ReadMapOtherDataFromFile(string filePath)
        {
            try
            {

                string data = File.ReadAllText(filePath, Encoding.Latin1);

                // Unlike the table readers, both tags are found by their first occurrence. Only
                // the application value is returned; version and datetime are not read. Failure
                // gives an empty string instead of null.
                int indexOfValue = data.IndexOf("<application>") + "<application>".Length;
                int indexOfValueEnd = data.IndexOf("</application>");


                return data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue));

            }
            catch { return ""; }
        }

        //Get driver output for cable pro gp driver.
        public static void DetermeGPDriverOutput(int pinIndex, Label label)
        {
            try
            {
                // Visible is set first, so every branch except pin 0 ends with the label shown.
                label.Visibility = System.Windows.Visibility.Visible;
                // Pins 1 to 100 form five groups of twenty, each numbered from 1 within its group.
                // For example, pin 27 gives "LV Positive Output 7" in red, and pin 81 gives "Combo
                // Output  1" in purple.
                if (pinIndex >= 1 && pinIndex <= 20)
                {
                    label.Content = "MV Negative Output " + pinIndex.ToString();
                    label.Foreground = System.Windows.Media.Brushes.Black;
                }
                else if (pinIndex >= 21 && pinIndex <= 40)
                {
                    label.Content = "LV Positive Output " + (pinIndex - 20).ToString();
                    label.Foreground = System.Windows.Media.Brushes.Red;
                }
                else if (pinIndex >= 41 && pinIndex <= 60)
                {
                    label.Content = "LV Negative Output " + (pinIndex - 40).ToString();
                    label.Foreground = System.Windows.Media.Brushes.Green;
                }
                else if (pinIndex >= 61 && pinIndex <= 80)
                {
                    label.Content = "HV Negative Output " + (pinIndex - 60).ToString();
                    label.Foreground = System.Windows.Media.Brushes.Blue;
                }
                else if (pinIndex >= 81 && pinIndex <= 100)
                {
                    label.Content = "Combo Output  " + (pinIndex - 80).ToString();
                    label.Foreground = System.Windows.Media.Brushes.Purple;
                }
                else if (pinIndex == 0)
                {
                    // Pin 0 hides the label. Negative pins and pins above 100 leave it visible
                    // with its previous text and colour.
                    label.Visibility = System.Windows.Visibility.Hidden;
                }

            }
            catch
            {
                // On any exception the label shows the raw pin number in black instead.
                label.Content = "Error setting value " + pinIndex.ToString();
                label.Foreground = System.Windows.Media.Brushes.Black;
            }
        }

        //Save data log file
        public static bool SaveLoggedFile(string extension, Entities.DataLog.DataLog dataLog)
        {
            SaveFileDialog savefile = new SaveFileDialog();

            savefile.Title = "Save log file";
            savefile.RestoreDirectory = true;
            savefile.Filter = "Log files (" + extension + ")|" + extension;
            // The dialog result is not checked. A cancelled dialog leaves FileName empty, so
            // nothing is written and true is returned.
            savefile.ShowDialog();

            if (savefile.FileName != "")
            {
                try
                {
                    #region Delete if file exists

                    if (File.Exists(savefile.FileName))
                    {
                        File.Delete(savefile.FileName);
                    }

                    #endregion

                    StringBuilder sbLogData = new StringBuilder();

                    // Dates are stored as the Int64 from DateTime.ToBinary, which keeps the
                    // DateTime kind, and ReadDataLogFromFile restores them with FromBinary. Log
                    // files get no setup tag.
                    sbLogData.Append("<startdate>").Append(dataLog.StartDateTime.ToBinary()).Append("</startdate>").AppendLine();
                    sbLogData.Append("<enddate>").Append(dataLog.EndDateTime.ToBinary()).Append("</enddate>").AppendLine();
                    sbLogData.Append("<product>").Append(Encoding.Latin1.GetString(dataLog.ProductTable)).Append("</product>").AppendLine();
                    sbLogData.Append("<entries>").AppendLine();


                    // Each entry becomes an entry block holding its date and its raw bytes as
                    // Latin1 text, in LoggedData order.
                    foreach (DataLogEntry log in dataLog.LoggedData)
                    {
                        sbLogData.Append("<entry>").AppendLine();
                        sbLogData.Append("<date>").Append(log.LogDate.ToBinary()).Append("</date>").AppendLine();
                        sbLogData.Append("<data>").Append(Encoding.Latin1.GetString(log.Data)).Append("</data>").AppendLine();
                        sbLogData.Append("</entry>").AppendLine();
                    }

                    sbLogData.Append("</entries>");

                    File.WriteAllText(savefile.FileName, sbLogData.ToString(), Encoding.Latin1);

                    // The outcome is reported to the user by a message box as well as through the
                    // return value.
                    MessageBox.Show("Data logger file was saved successfully to: " + savefile.FileName, "Save", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch
                {
                    MessageBox.Show("Data logger file was not saved successfully to: " + savefile.FileName, "Save Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return false;
                }
            }

            return true;
        }
        //Read logged data from file.
        public static Entities.DataLog.DataLog ReadDataLogFromFile(string filePath)
        {
            try
            {

                string data = File.ReadAllText(filePath, Encoding.Latin1);

                // The table readers open the file again by its path. Because SaveLoggedFile writes
                // no setup tag, setupBytes is null for its files.
                byte[] prodctBytes = ReadProductDataFromFile(filePath);
                byte[] setupBytes = ReadSetupDataFromFile(filePath);

                Entities.DataLog.DataLog log = new Entities.DataLog.DataLog(prodctBytes, setupBytes);

                int indexOfValue = data.IndexOf("<startdate>") + "<startdate>".Length;
                int indexOfValueEnd = data.LastIndexOf("</startdate>");

                // The start date must be Int64 text. Anything else makes Convert.ToInt64 throw,
                // and the whole read returns null.
                log.StartDateTime = DateTime.FromBinary(Convert.ToInt64(data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue))));

                indexOfValue = data.IndexOf("<enddate>") + "<enddate>".Length;
                indexOfValueEnd = data.LastIndexOf("</enddate>");

                log.EndDateTime = DateTime.FromBinary(Convert.ToInt64(data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue))));


                log.LoggedData = new List<DataLogEntry>();

                indexOfValue = data.IndexOf("<entries>") + "<entries>".Length;
                indexOfValueEnd = data.LastIndexOf("</entries>");

                // The entries text spans from the first entries opening tag to the last entries
                // closing tag.
                string entries = data.Substring(indexOfValue, (indexOfValueEnd - indexOfValue));

                // Each pass parses the first complete entry block and then strips it from entries.
                // The loop stops once no opening or closing entry tag is left.
                while (entries.Length > 0 && entries.Contains(@"<entry>") && entries.Contains(@"</entry>"))
                {
                    DataLogEntry entry = new DataLogEntry();

                    indexOfValue = entries.IndexOf("<entry>") + "<entry>".Length;
                    indexOfValueEnd = entries.IndexOf("</entry>");

                    // This is the whole first block including its own tags; it is used after
                    // parsing to strip the block.
                    string entryToRemove = entries.Substring(entries.IndexOf("<entry>"), entries.IndexOf("</entry>") + "</entry>".Length - entries.IndexOf("<entry>"));

                    string entryData = entries.Substring(indexOfValue, (indexOfValueEnd - indexOfValue));

                    if (entryData != "")
                    {

                        indexOfValue = entryData.IndexOf("<date>") + "<date>".Length;
                        indexOfValueEnd = entryData.IndexOf("</date>");

                        // A date that is not Int64 text throws here and ends the whole read with
                        // null.
                        entry.LogDate = DateTime.FromBinary(Convert.ToInt64(entryData.Substring(indexOfValue, (indexOfValueEnd - indexOfValue))));

                        indexOfValue = entryData.IndexOf("<data>") + "<data>".Length;
                        indexOfValueEnd = entryData.IndexOf("</data>");

                        // The bytes between the data tags come back exactly, because Latin1 maps
                        // one character to one byte.
                        entry.Data = Encoding.Latin1.GetBytes(entryData.Substring(indexOfValue, (indexOfValueEnd - indexOfValue)));


                        log.LoggedData.Add(entry);

                        // Replace removes every copy of this exact block text from entries. Two
                        // entries with identical date and data therefore yield a single logged
                        // entry.
                        entries = entries.Replace(entryToRemove, "");
                    }

                    System.Threading.Thread.Sleep(1);
                }


                return log;

            }
            catch { return null; }
        }
        //Read hotkeys
        public static ApplicationHotKeys ReadHotkeys()
        {
            ApplicationHotKeys keys = new ApplicationHotKeys();

            // Ids 101 to 200 are scanned, but only those passing the condition below are read: 101
            // to 123 and a fixed set of ids from 149 to 166.
            for (int i = 101; i <= 200; i++)
            {
                try
                {
                    //System Hotkeys
                    if (((i >= 101 && i <= 123)
                        || (i == 149 || i == 150 || i == 153 || i == 155 || i == 157 || i == 159 || i == 161 || i == 163 || i == 165 || i == 166 || i == 155)))
                    {
                        // A setting is split on underscores into prefix, register, key and reset
                        // key. For "S_5_F2_NA", S picks the system list, 5 becomes the register
                        // value, F2 is added with true, and the reset part is skipped because it
                        // is NA.
                        string value = ConfigurationMethods.RetrieveSettings(Convert.ToString(i), System.TypeCode.String);

                        if (value != null && value.Trim() != "" && value.Contains("_"))
                        {
                            // A value with fewer than four parts, or a register that is not a
                            // number, throws. The catch then skips only this id.
                            int registerValue = Convert.ToInt32(value.Split('_')[1]);
                            string strKey = value.Split('_')[2];
                            string strResetKey = value.Split('_')[3];

                            // Only the first character of the value is checked, in either case. S
                            // fills SystemKeys, L fills DataLoggerKeys, and any other letter adds
                            // nothing.
                            switch (value.Substring(0, 1).ToUpper())
                            {
                                case "S":
                                    {
                                        if (strKey != null && strKey.Trim() != "" && strKey.Trim() != "NA")
                                        {
                                            keys.SystemKeys.Add(new Entities.Hotkey.Hotkey(registerValue, strKey, i, true));
                                        }
                                        if (strResetKey != null && strResetKey.Trim() != "" && strResetKey.Trim() != "NA")
                                        {
                                            keys.SystemKeys.Add(new Entities.Hotkey.Hotkey(registerValue, strResetKey, i, false)); ;
                                        }
                                        break;
                                    }
                                case "L":
                                    {
                                        if (strKey != null && strKey.Trim() != "" && strKey.Trim() != "NA")
                                        {
                                            keys.DataLoggerKeys.Add(new Entities.Hotkey.Hotkey(registerValue, strKey, i, true));
                                        }
                                        if (strResetKey != null && strResetKey.Trim() != "" && strResetKey.Trim() != "NA")
                                        {
                                            keys.DataLoggerKeys.Add(new Entities.Hotkey.Hotkey(registerValue, strResetKey, i, false)); ;
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
                catch { }
            }
            return keys;
        }

        #endregion "Methods"

    }
}
