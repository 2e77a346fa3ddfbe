/*
 * Checks how SharedDeviceMethods reads the product table from a device, decodes it into a Product
 * and encodes it back. It also checks how the classification packet is built from a portal Device
 * record. ReadFromDevice gives the table to a StandIn started as "Device", one hex string per
 * byte. It then reads the table back through a ConnectionFactory built on the StandIn's first
 * output line. The last test covers the customer code check that decides whether a device is
 * allowed.
 */
using System;
using System.Linq;
using System.Text;
using TuningLibrary.BL.Entities.Portal;
using TuningLibrary.BL.Entities.Product;
using TuningLibrary.BL.Factories.ConnectionFactory;
using TuningLibrary.BL.Methods;
using Xunit;

namespace TuningLibrary.BL.Tests
{
    public class SharedDeviceMethodsTests
    {
        /// <summary>
        /// A product table as the device holds it: 48 bytes and the closing 0xFF.
        /// </summary>
        private static byte[] NewTable()
        {
            // Bytes 0 to 27 are the numeric fields and bytes 28 to 47 the firmware name,
            // zero-padded after its 13 characters. Byte 48 is the closing 0xFF.
            byte[] table = new byte[49];
            new byte[] { 15, 2, 16, 40, 255, 7, 3, 9, 12, 4, 21, 1, 44, 1, 23, 145, 207, 5, 12, 99, 7, 2, 1, 0xAB, 0xCD, 0x0A, 0x0D, 0x11 }.CopyTo(table, 0);
            Encoding.ASCII.GetBytes("ECU V1.2 Race").CopyTo(table, 28);
            table[48] = 0xFF;
            return table;
        }

        private static byte[] ReadFromDevice(byte[] table)
        {
            // "X2" writes each byte as two upper-case hex digits, and using disposes the StandIn
            // once the read returns.
            using (StandIn device = new StandIn("Device", table.Select(b => b.ToString("X2")).ToArray()))
            {
                return SharedDeviceMethods.ReadProductInfoData(new ConnectionFactory(device.FirstLine));
            }
        }

        [Fact]
        public void ProductTableReadFromTheDeviceDecodesAndEncodesBack()
        {
            byte[] table = NewTable();

            byte[] read = ReadFromDevice(table);
            // The read returns the whole table, including the closing 0xFF.
            Assert.Equal(table, read);

            Product product = SharedDeviceMethods.ReadProductInfoDataFromByteArray(read);
            Assert.Equal(new short[] { 15, 2, 16, 40, 255, 7, 3, 9, 12, 4, 21, 1, 44 }, new[] { product.HardwareReleaseLowID, product.HardwareReleaseHighID, product.ProductReleaseID, product.Credits, product.FirmwareTypeLocked, product.FirmwareNumberLocked, product.DeviceHardwareStatus, product.FirmwareProgramNo, product.SoftwareVersion, product.ProtocolVersion, product.FirmwareVersion, product.CustomerHighByte, product.CustomerLowByte });
            Assert.Equal(new byte[] { 1, 23, 145, 207, 5, 12, 99, 7 }, new[] { product.DeviceSerialNumber3, product.DeviceSerialNumber2, product.DeviceSerialNumber1, product.DeviceSerialNumber0, product.BoardSerialNumber3, product.BoardSerialNumber2, product.BoardSerialNumber1, product.BoardSerialNumber0 });
            Assert.Equal(new short[] { 2, 1 }, new[] { product.SponsorCounter, product.StartStatus });
            Assert.Equal(new byte[] { 0xAB, 0xCD, 0x0A, 0x0D, 0x11 }, new[] { product.RandomCode3, product.RandomCode2, product.RandomCode1, product.RandomCode0, product.DeviceFeatures });
            Assert.Equal("ECU V1.2 Race", product.FirmwareName);
            // Device serial bytes 1, 23, 145 and 207 become three-digit groups with leading zeros,
            // and board serial bytes 5, 12, 99 and 7 become two-digit groups.
            Assert.Equal("001 023 145 207", product.CalculatedSerialNo);
            Assert.Equal("05 12 99 07", product.CalculatedBoardSerialNo);
            // Customer and hardware release ids are the high byte times 256 plus the low byte: 1 ×
            // 256 + 44 = 300 and 2 × 256 + 15 = 527.
            Assert.Equal(1 * 256 + 44, product.CalculatedCustomerCode);
            Assert.Equal(2 * 256 + 15, product.CalculatedHardwareReleaseID);

            // Encoding the decoded Product gives back the same 49 bytes, so no field is lost in
            // either direction.
            Assert.Equal(table, SharedDeviceMethods.CreateProductByteArray(product));

            // Hardware release 11 is known by its low byte alone.
            table[0] = 11;
            // With low byte 11, the high byte 2 is ignored, giving 11 rather than 2 × 256 + 11 =
            // 523.
            Assert.Equal(11, SharedDeviceMethods.ReadProductInfoDataFromByteArray(table).CalculatedHardwareReleaseID);
        }

        [Fact]
        public void ProductTableNotClosedByFFOrShorterThan48BytesIsRefused()
        {
            byte[] table = NewTable();

            table[48] = 0;
            // Without 0xFF as the last byte, the read gives null.
            Assert.Null(ReadFromDevice(table));

            byte[] closedAt48 = NewTable().Take(47).Append((byte)0xFF).ToArray();
            // 47 table bytes plus the 0xFF, 48 in all, are still accepted and returned as read.
            Assert.Equal(closedAt48, ReadFromDevice(closedAt48));

            byte[] closedAt47 = NewTable().Take(46).Append((byte)0xFF).ToArray();
            // One byte shorter, 47 in all, and the read gives null.
            Assert.Null(ReadFromDevice(closedAt47));
        }

        [Fact]
        public void ClassificationPacketCarriesThePortalRecordShiftedByTheSerialKey()
        {
            Device device = new Device
            {
                Credits = 40,
                FirmwareTypeLocked = 255,
                FirmwareNumberLocked = 7,
                DeviceType = new DeviceType { CustomerCode = 3 },
                MustHaveInternet = true,
                AndroidEnabled = false,
                RacePack = true,
                BoardSerialNo = "05 12 99 07",
                DeviceStatusType = new DeviceStatusType { HardwareStatusID = 3 }
            };

            // The key k is DeviceSerialNumber0 less 100 or 200 where it is above 99 or 199.
            foreach (var (serial0, k) in new[] { (42, 42), (150, 50), (207, 7) })
            {
                Product product = SharedDeviceMethods.ReadProductInfoDataFromByteArray(NewTable());
                // Only the last serial byte changes, so k differs per case while every other field
                // stays as in the table.
                product.DeviceSerialNumber0 = (byte)serial0;

                byte[] packet = SharedDeviceMethods.BuildClassification(device, product);

                Assert.Equal(257, packet.Length);
                Assert.Equal(249, packet[0]);

                // The payload starts at 2k + 1, so for serial byte 150, k is 50 and the payload
                // starts at index 101.
                int start = 2 * k + 1;
                // Each payload byte is stored as value + k modulo 256, and subtracting k undoes
                // it; with k 7, a credit count of 40 is stored as 47.
                Func<int, int> payload = i => (packet[start + i] - k + 256) % 256;

                // Three random bytes, then each of them tied to k.
                Assert.Equal(k, (packet[start + 3] + packet[start]) % 256);
                Assert.Equal(k, (packet[start + 1] - packet[start + 4] + 256) % 256);
                Assert.Equal(k, (packet[start + 5] + packet[start + 2]) % 256);

                // Credits, firmware type lock and firmware number lock come next, each shifted by
                // k.
                Assert.Equal(new[] { 40, 255, 7 }, new[] { payload(6), payload(7), payload(8) });
                // Byte 9 holds k itself, unshifted.
                Assert.Equal(k, packet[start + 9]);
                Assert.Equal(3, payload(10));
                // Flag bits 2, 3 and 4: must have internet, Android, race pack.
                Assert.Equal(0b10100, payload(11));
                // The board serial text "05 12 99 07" is stored as its four numbers.
                Assert.Equal(new[] { 5, 12, 99, 7 }, new[] { payload(12), payload(13), payload(14), payload(15) });
                Assert.Equal(3, payload(16));
            }

            Product last = SharedDeviceMethods.ReadProductInfoDataFromByteArray(NewTable());
            // With the third argument true, the credits byte holds k itself, which is 0 credits
            // after the shift. Here k is 7 from serial byte 207, so byte 2 × 7 + 1 + 6 = 21 is 7.
            byte[] zeroCredits = SharedDeviceMethods.BuildClassification(device, last, true);
            Assert.Equal(7, zeroCredits[2 * 7 + 1 + 6]);
        }

        [Fact]
        public void DeviceIsAllowedOnlyForItsOwnKnownCustomerCode()
        {
            for (int code = 1; code <= 4; code++)
            {
                Assert.True(SharedDeviceMethods.IsDeviceAllowedForCustomerCode(code, code));
                // code % 4 + 1 is always another code in 1 to 4 (1 gives 2, 4 gives 1), so a
                // device is refused for any code but its own.
                Assert.False(SharedDeviceMethods.IsDeviceAllowedForCustomerCode(code % 4 + 1, code));
            }

            // Codes outside 1 to 4 are refused even when both sides match.
            Assert.False(SharedDeviceMethods.IsDeviceAllowedForCustomerCode(5, 5));
            Assert.False(SharedDeviceMethods.IsDeviceAllowedForCustomerCode(0, 0));
        }
    }
}
