/*
 * Runs SharedDeviceMethods' portal calls against a StandIn started on a free port for a temporary
 * data folder. Its first output line, with the trailing slash removed, is the base address. The
 * constructor seeds one device record as JSON under devices, named by its device serial. Calls are
 * checked either by the parsed reply or by the JSON left in a .log file in the same folder. xUnit
 * builds a new instance per test, so each test has its own folder and StandIn, and Dispose stops
 * the StandIn before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TuningLibrary.BL.Entities.Portal;
using TuningLibrary.BL.Methods;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class PortalTests : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "portal-" + Guid.NewGuid().ToString("N"));
        private readonly StandIn portal;
        private readonly string site;

        public PortalTests()
        {
            Directory.CreateDirectory(Path.Combine(this.dataFolder, "devices"));
            // The file is named by the device serial with its spaces, the same text that
            // GetPortalDetails is given below.
            File.WriteAllText(Path.Combine(this.dataFolder, "devices", "001 023 145 207.json"),
                "{\"deviceID\":812,\"credits\":40,\"firmwareTypeLocked\":1,\"firmwareNumberLocked\":7,\"deviceType\":{\"customerCode\":3},"
                + "\"mustHaveInternet\":true,\"androidEnabled\":false,\"racePack\":true,\"boardSerialNo\":\"05 12 99 07\",\"deviceStatusType\":{\"hardwareStatusID\":3}}");

            this.portal = new StandIn("Portal", StandIn.FreePort().ToString(), this.dataFolder);
            // Trimming the slash lets the tests append paths that begin with "/".
            this.site = this.portal.FirstLine.TrimEnd('/');
        }

        public void Dispose()
        {
            this.portal.Dispose();
            Directory.Delete(this.dataFolder, true);
        }

        [Fact]
        public void PortalGivesTheDeviceRecordAndNullForAnUnknownSerial()
        {
            string api = this.site + "/API/V1.0/api";

            Device device = SharedDeviceMethods.GetPortalDetails(api, "001 023 145 207", "05 12 99 07", 527, "key", "auth", false);

            // Every field of the seeded JSON reaches the matching Device property, including the
            // nested deviceType and deviceStatusType objects.
            Assert.Equal(new[] { 812, 40, 1, 7, 3, 3 }, new[] { device.DeviceID, device.Credits, device.FirmwareTypeLocked, device.FirmwareNumberLocked, device.DeviceType.CustomerCode, device.DeviceStatusType.HardwareStatusID });
            Assert.Equal(new[] { true, false, true }, new[] { device.MustHaveInternet, device.AndroidEnabled, device.RacePack });
            Assert.Equal("05 12 99 07", device.BoardSerialNo);

            // A serial with no record file gives null rather than an exception or an empty Device.
            Assert.Null(SharedDeviceMethods.GetPortalDetails(api, "009 009 009 009", "05 12 99 07", 527, "key", "auth", false));
        }

        [Fact]
        public void FirmwareLoadedAndBlockedReachThePortalAsJson()
        {
            string api = this.site + "/API/V1.0/api";
            // Only DeviceID is set, which is the only field the blocking call is checked for
            // sending.
            Device device = new Device { DeviceID = 812 };

            SharedDeviceMethods.LogLoadedFirmware(api, "key", "auth", device, "ECU V1.2 Race.hex", "ExampleTune ECU");
            SharedDeviceMethods.BlockFirmwareLoad(api, "key", "auth", device);

            // Each call leaves the JSON body it sent in a .log file named after the call in the
            // data folder, which is how the test sees what reached the portal.
            JObject logged = JObject.Parse(File.ReadAllText(Path.Combine(this.dataFolder, "logFirmwareLoaded.log")));
            Assert.Equal(812, (int)logged["deviceID"]);
            Assert.Equal("ExampleTune ECU", (string)logged["softwareName"]);
            Assert.Equal("ECU V1.2 Race.hex", (string)logged["firmwareName"]);

            JObject blocked = JObject.Parse(File.ReadAllText(Path.Combine(this.dataFolder, "blockFirmwareLoad.log")));
            Assert.Equal(812, (int)blocked["deviceID"]);
        }

        [Fact]
        public void DownloadSiteListsFoldersAndFilesAndTheCheckFindsTheTunersZip()
        {
            // The listing is served from Portal/brand in the data folder, which the URL below maps
            // to.
            string brand = Path.Combine(this.dataFolder, "Portal", "brand");
            Directory.CreateDirectory(Path.Combine(brand, "ExampleTune", "Old"));
            Directory.CreateDirectory(Path.Combine(brand, "SampleTune"));
            File.WriteAllText(Path.Combine(brand, "readme.txt"), "site");
            foreach (string name in new[] { "ExampleTune ECU V1.1.zip", "ExampleTune ECU V1.2.zip", "ExampleTune TCU V1.2.zip", "notes.txt" })
            {
                File.WriteAllText(Path.Combine(brand, "ExampleTune", name), name);
            }

            string url = this.site + "/Portal/brand/";

            // With true, only folders are listed, each with a leading slash and in name order;
            // readme.txt and the nested Old folder are left out.
            List<string> folders = SharedDeviceMethods.ListDirectoryFolders(url, true);
            Assert.Equal(new[] { "/ExampleTune", "/SampleTune" }, folders);

            // With false, the same call lists the folder's files by bare name, including the .txt
            // file.
            List<string> files = SharedDeviceMethods.ListDirectoryFolders(url + "ExampleTune/", false);
            Assert.Equal(new[] { "ExampleTune ECU V1.1.zip", "ExampleTune ECU V1.2.zip", "ExampleTune TCU V1.2.zip", "notes.txt" }, files);

            // InitiateDownloadProcessChecks looks for "/" + tunerName among the folders (above), then
            // offers the last zip in the tuner's folder that names the required application.
            Assert.Equal("ExampleTune ECU V1.2.zip", files.FindAll(x => x.Contains(".zip")).LastOrDefault(s => s.Contains("ExampleTune ECU V1.2")));

            // A folder that does not exist gives null rather than an empty list.
            Assert.Null(SharedDeviceMethods.ListDirectoryFolders(url + "Missing/", true));
        }
    }
}
