/*
 * Checks the map file round trip in GlobalMethods. SaveMapToPath writes product, setup and limit
 * tables plus a text field into a named file in a folder, and each Read...FromFile method pulls
 * one part back out. The reader for logged-data files is also checked, using a text file the test
 * builds by hand from tag pairs and Latin-1 bytes before passing its path to ReadDataLogFromFile.
 * Missing files give null tables and an empty string rather than an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TuningLibrary.BL.Entities.DataLog;
using TuningLibrary.BL.Methods;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class MapFileTests
    {
        /// <summary>
        /// Returns a fresh path under the temp folder without creating it, so the reads succeeding
        /// afterwards show that SaveMapToPath creates the folder itself.
        /// </summary>
        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "maps-" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void SavedMapReadsBackItsTables()
        {
            string dir = NewFolder();
            // A table holding every byte value from 0 to 255 once shows that no byte value is
            // changed on the way through the file; it also ends in 0xFF, which is checked below.
            byte[] product = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            byte[] setup = { 1, 2, 3, 200, 5 };

            // A null limit table is accepted and reads back as an empty array; the limit read
            // gives null only when the file is missing.
            GlobalMethods.SaveMapToPath(dir, "map.ezecu", product, setup, null, "1.2", "ExampleTune ECU");
            string path = Path.Combine(dir, "map.ezecu");

            byte[] readProduct = GlobalMethods.ReadProductDataFromFile(path);
            Assert.Equal(product, readProduct);
            Assert.Equal(0xFF, readProduct[readProduct.Length - 1]);
            // The first setup byte is not stored.
            Assert.Equal(new byte[] { 2, 3, 200, 5 }, GlobalMethods.ReadSetupDataFromFile(path));
            Assert.Empty(GlobalMethods.ReadLimitDataFromFile(path));
            // The last argument given to SaveMapToPath is the text that ReadMapOtherDataFromFile
            // returns unchanged.
            Assert.Equal("ExampleTune ECU", GlobalMethods.ReadMapOtherDataFromFile(path));

            GlobalMethods.SaveMapToPath(dir, "limits.ezecu", product, setup, new byte[] { 0x80, 0x9F, 0xFE }, "1.2", "app");
            Assert.Equal(new byte[] { 0x80, 0x9F, 0xFE }, GlobalMethods.ReadLimitDataFromFile(Path.Combine(dir, "limits.ezecu")));

            // The folder exists after the saves above, but this file was never written, so every
            // reader takes its missing-file path.
            string missing = Path.Combine(dir, "missing.ezecu");
            Assert.Null(GlobalMethods.ReadProductDataFromFile(missing));
            Assert.Null(GlobalMethods.ReadSetupDataFromFile(missing));
            Assert.Null(GlobalMethods.ReadLimitDataFromFile(missing));
            Assert.Equal("", GlobalMethods.ReadMapOtherDataFromFile(missing));
        }

        [Fact]
        public void DataLogFileReadsBackDatesProductAndEntries()
        {
            DateTime start = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Local);
            DateTime end = start.AddMinutes(5);
            DateTime first = start.AddSeconds(1);
            DateTime second = start.AddSeconds(2);
            byte[] product = { 11, 0, 1, 0x80, 0xFF };
            byte[] data1 = { 0, 0x7F, 0x80, 0xC8, 0xFF };
            byte[] data2 = { 0xEF, 0xBF, 0xBD, 13, 10 };

            // The format that GlobalMethods.SaveLoggedFile writes (it asks for the path in a WPF dialog).
            StringBuilder text = new StringBuilder();
            // Dates are stored as DateTime.ToBinary numbers, which keep the Local kind, so the
            // values read back compare equal to the originals.
            text.Append("<startdate>").Append(start.ToBinary()).Append("</startdate>").AppendLine();
            text.Append("<enddate>").Append(end.ToBinary()).Append("</enddate>").AppendLine();
            // Latin-1 maps each byte 0 to 255 to exactly one character and back, so bytes such as
            // 0x80 and 0xFF survive being written as text between the tags.
            text.Append("<product>").Append(Encoding.Latin1.GetString(product)).Append("</product>").AppendLine();
            text.Append("<entries>").AppendLine();
            foreach (var entry in new[] { (first, data1), (second, data2) })
            {
                text.Append("<entry>").AppendLine();
                text.Append("<date>").Append(entry.Item1.ToBinary()).Append("</date>").AppendLine();
                text.Append("<data>").Append(Encoding.Latin1.GetString(entry.Item2)).Append("</data>").AppendLine();
                text.Append("</entry>").AppendLine();
            }
            text.Append("</entries>");

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ezeculog");
            // The file is written in the same Latin-1 encoding, so every character of the text
            // becomes one byte in the file.
            File.WriteAllText(path, text.ToString(), Encoding.Latin1);

            DataLog log = GlobalMethods.ReadDataLogFromFile(path);

            Assert.Equal(start, log.StartDateTime);
            Assert.Equal(end, log.EndDateTime);
            Assert.Equal(product, log.ProductTable);
            Assert.Equal(2, log.LoggedData.Count);
            Assert.Equal(first, log.LoggedData[0].LogDate);
            Assert.Equal(data1, log.LoggedData[0].Data);
            Assert.Equal(second, log.LoggedData[1].LogDate);
            // data2 includes 13 and 10, a line break inside a data element, so this passing shows
            // the reader takes everything between the tags rather than splitting by lines.
            Assert.Equal(data2, log.LoggedData[1].Data);
        }
    }
}
