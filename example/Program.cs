// The library's example: what a tuning tool does when a device is connected, run against the
// device and portal stand-ins as README shows.
//   dotnet run --project example -- DEVICE-PORT PORTAL-URL
using System;
using System.IO;
using System.Linq;
using TuningLibrary.BL.Entities.Portal;
using TuningLibrary.BL.Entities.Product;
using TuningLibrary.BL.Factories.ConnectionFactory;
using TuningLibrary.BL.Methods;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Returns 0 after a full run, 1 when the device gives no product table or the portal has
        /// no record, and 2 when the arguments are wrong.
        /// </summary>
        public static int Main(string[] args)
        {
            // Exactly two arguments are expected, the device port and then the portal URL, and
            // they are used only in that order.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- DEVICE-PORT PORTAL-URL");
                return 2;
            }

            // The raw product table is read through a connection built on the port argument. A
            // null result ends the run with exit code 1 before anything is decoded.
            byte[] table = SharedDeviceMethods.ReadProductInfoData(new ConnectionFactory(args[0]));

            if (table == null)
            {
                Console.WriteLine("The device gave no product table.");
                return 1;
            }

            Console.WriteLine("Product table: " + BitConverter.ToString(table));

            // The same bytes are decoded into a Product, and its Calculated fields feed both the
            // printout and the portal query below.
            Product product = SharedDeviceMethods.ReadProductInfoDataFromByteArray(table);
            Console.WriteLine("Device: serial " + product.CalculatedSerialNo + ", board " + product.CalculatedBoardSerialNo + ", customer " + product.CalculatedCustomerCode
                + ", hardware " + product.CalculatedHardwareReleaseID + ", firmware \"" + product.FirmwareName + "\", credits " + product.Credits);

            Device device = SharedDeviceMethods.GetPortalDetails(args[1], product.CalculatedSerialNo, product.CalculatedBoardSerialNo, product.CalculatedHardwareReleaseID, "example-key", "example-auth", false);

            if (device == null)
            {
                Console.WriteLine("The portal has no record of the device.");
                return 1;
            }

            // IsDeviceAllowedForCustomerCode gets the portal's customer code first and the code
            // decoded from the device second.
            Console.WriteLine("Portal: device " + device.DeviceID + ", credits " + device.Credits + ", firmware lock " + device.FirmwareTypeLocked + "/" + device.FirmwareNumberLocked
                + ", customer " + device.DeviceType.CustomerCode + " (allowed: " + SharedDeviceMethods.IsDeviceAllowedForCustomerCode(device.DeviceType.CustomerCode, product.CalculatedCustomerCode) + ")");

            // Only the first 48 bytes are printed. Take stops at the end of the array, so a
            // shorter packet prints whole before the trailing marker.
            byte[] classification = SharedDeviceMethods.BuildClassification(device, product);
            Console.WriteLine("Classification packet: " + classification.Length + " bytes, " + BitConverter.ToString(classification.Take(48).ToArray()) + "-...");

            string folder = Path.Combine(Path.GetTempPath(), "TuningLibrary.BL.Example");
            // Spaces are removed from the serial to form the file name, so a serial "AB 12" is
            // saved as AB12.ezecu in the temp folder.
            string fileName = product.CalculatedSerialNo.Replace(" ", "") + ".ezecu";
            GlobalMethods.SaveMapToPath(folder, fileName, table, new byte[1], null, "1.0", "Example");

            // The file is read back and compared byte by byte with the table. A null read-back is
            // reported as changed and does not throw.
            byte[] readBack = GlobalMethods.ReadProductDataFromFile(Path.Combine(folder, fileName));
            Console.WriteLine("Map file " + Path.Combine(folder, fileName) + ": product table read back " + (readBack != null && readBack.SequenceEqual(table) ? "unchanged" : "changed"));

            return 0;
        }
    }
}
