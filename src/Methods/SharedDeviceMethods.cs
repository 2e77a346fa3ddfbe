/*
 * Connects a tuning device, a web portal and the local desktop apps. Product-table bytes read from
 * a connection are checked and decoded into a Product, and CreateProductByteArray packs a Product
 * back into the same 49-byte layout. BuildClassification uses that packer together with the
 * portal's Device record to fill a 257-byte block positioned by the last device-serial byte. The
 * portal helpers fetch device details and post load and block logs. The remaining helpers export
 * Excel sheets through a save dialog, choose brand images and icons by customer code, and find,
 * download or launch the sibling desktop app a device needs. Once that app has been handed off,
 * the current process exits.
 */
using Infragistics.Documents.Excel;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TuningLibrary.BL.Entities.PinIndexTable;
using TuningLibrary.BL.Entities.Portal;
using TuningLibrary.BL.Entities.Product;
using TuningLibrary.BL.Factories.ConnectionFactory;
using TuningLibrary.BL.SharedControls.Download;
using Color = System.Drawing.Color;
using HorizontalAlignment = Infragistics.Documents.Excel.HorizontalCellAlignment;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;

namespace TuningLibrary.BL.Methods
{
    /// <summary>
    /// All members are static and keep no state between calls. They share only the file system, the
    /// running processes and the portal, so they can be called in any order. Members that show
    /// dialogs or message boxes, or set an Image source, must run on the WPF UI thread.
    /// </summary>
    public static class SharedDeviceMethods
    {
        #region Investigate COM Port

        /// <summary>
        /// Returns the raw product table only when it passes the frame check below, and null
        /// otherwise. An exception thrown by the connection read is also turned into null, so a
        /// caller cannot tell a failed read from a rejected frame.
        /// </summary>
        public static byte[] ReadProductInfoData(ConnectionFactory connection)
        {
            byte[] deviceReadData = null;

            try
            {
                byte[] certificationByteArray = connection.ReadProductTable();

                // A frame is accepted only if its last byte is 0xFF and it holds at least 48
                // bytes, which is exactly the span ReadProductInfoDataFromByteArray indexes
                // (0–47). The 49-byte output of CreateProductByteArray ends in 255, so it passes
                // this check. The Length > 0 test comes first so the last-byte index can never be
                // -1.
                if (certificationByteArray != null
                    && certificationByteArray.Length > 0
                    && certificationByteArray[certificationByteArray.Length - 1] == 0xFF
                    && certificationByteArray.Length >= 48)
                {
                    // The array from the connection is returned by reference, so changes the
                    // caller makes to it also change this object.
                    deviceReadData = certificationByteArray;
                }
            }
            catch
            {
                deviceReadData = null;
            }

            return deviceReadData;
        }

        /// <summary>
        /// Read the certification data recoder
        /// </summary>
        public static Product ReadProductInfoDataFromByteArray(byte[] data)
        {
            // Decodes the fixed product-table layout. Bytes 0–27 map one-to-one to Product fields,
            // bytes 28–47 hold the ASCII firmware name, and the derived display strings and codes
            // are built from those fields. Null or empty input returns null. Input shorter than 48
            // bytes throws on indexing and the catch turns that into null, so a non-null result
            // always came from a full 48 bytes. The field order is the exact mirror of
            // CreateProductByteArray.
            Product connectedDeviceReadData = null;

            try
            {
                if (data != null && data.Length > 0)
                {
                    //Initialize the device read product info object
                    connectedDeviceReadData = new Product();

                    // Converting a byte to Int16 or byte cannot fail, so inside this block only an
                    // out-of-range index can throw.
                    connectedDeviceReadData.HardwareReleaseLowID = Convert.ToInt16(data[0]);
                    connectedDeviceReadData.HardwareReleaseHighID = Convert.ToInt16(data[1]);
                    connectedDeviceReadData.ProductReleaseID = Convert.ToInt16(data[2]);
                    connectedDeviceReadData.Credits = Convert.ToInt16(data[3]);
                    connectedDeviceReadData.FirmwareTypeLocked = Convert.ToInt16(data[4]);
                    connectedDeviceReadData.FirmwareNumberLocked = Convert.ToInt16(data[5]);
                    connectedDeviceReadData.DeviceHardwareStatus = Convert.ToInt16(data[6]);
                    connectedDeviceReadData.FirmwareProgramNo = Convert.ToInt16(data[7]);
                    connectedDeviceReadData.SoftwareVersion = Convert.ToInt16(data[8]);
                    connectedDeviceReadData.ProtocolVersion = Convert.ToInt16(data[9]);
                    connectedDeviceReadData.FirmwareVersion = Convert.ToInt16(data[10]);
                    connectedDeviceReadData.CustomerHighByte = Convert.ToInt16(data[11]);
                    connectedDeviceReadData.CustomerLowByte = Convert.ToInt16(data[12]);
                    // Serial bytes are stored most-significant first: index 13 fills
                    // DeviceSerialNumber3 and index 16 fills DeviceSerialNumber0.
                    // DeviceSerialNumber0 is the byte BuildClassification later uses to place its
                    // record.
                    connectedDeviceReadData.DeviceSerialNumber3 = Convert.ToByte(data[13]);
                    connectedDeviceReadData.DeviceSerialNumber2 = Convert.ToByte(data[14]);
                    connectedDeviceReadData.DeviceSerialNumber1 = Convert.ToByte(data[15]);
                    connectedDeviceReadData.DeviceSerialNumber0 = Convert.ToByte(data[16]);
                    // The board serial follows the same high-to-low order at indexes 17–20.
                    connectedDeviceReadData.BoardSerialNumber3 = Convert.ToByte(data[17]);
                    connectedDeviceReadData.BoardSerialNumber2 = Convert.ToByte(data[18]);
                    connectedDeviceReadData.BoardSerialNumber1 = Convert.ToByte(data[19]);
                    connectedDeviceReadData.BoardSerialNumber0 = Convert.ToByte(data[20]);
                    connectedDeviceReadData.SponsorCounter = Convert.ToInt16(data[21]);
                    connectedDeviceReadData.StartStatus = Convert.ToInt16(data[22]);
                    // The four random-code bytes at indexes 23–26 also run from 3 down to 0.
                    connectedDeviceReadData.RandomCode3 = Convert.ToByte(data[23]);
                    connectedDeviceReadData.RandomCode2 = Convert.ToByte(data[24]);
                    connectedDeviceReadData.RandomCode1 = Convert.ToByte(data[25]);
                    connectedDeviceReadData.RandomCode0 = Convert.ToByte(data[26]);
                    connectedDeviceReadData.DeviceFeatures = Convert.ToByte(data[27]);

                    // The name is a fixed 20-byte window at indexes 28–47. CreateProductByteArray
                    // zero-pads shorter names, and those NUL bytes are stripped below. Bytes above
                    // 127 are not valid ASCII and decode as '?'.
                    byte[] buffer = new byte[20];
                    System.Array.Copy(data, 28, buffer, 0, 20);

                    connectedDeviceReadData.FirmwareName = System.Text.Encoding.ASCII.GetString(buffer).Replace("\0", "");

                    // Each device-serial byte becomes three zero-padded digits, separated by
                    // spaces. For example, bytes 5, 12, 200, 7 at indexes 13–16 give "005 012 200
                    // 007".
                    connectedDeviceReadData.CalculatedSerialNo = connectedDeviceReadData.DeviceSerialNumber3.ToString().PadLeft(3, '0') + " " + connectedDeviceReadData.DeviceSerialNumber2.ToString().PadLeft(3, '0') + " " + connectedDeviceReadData.DeviceSerialNumber1.ToString().PadLeft(3, '0') + " " + connectedDeviceReadData.DeviceSerialNumber0.ToString().PadLeft(3, '0');
                    // Board-serial bytes are padded only to two digits, so 5, 12, 200, 7 give "05
                    // 12 200 07". A value of 100 or more keeps its third digit and makes that
                    // group wider.
                    connectedDeviceReadData.CalculatedBoardSerialNo = connectedDeviceReadData.BoardSerialNumber3.ToString().PadLeft(2, '0') + " " + connectedDeviceReadData.BoardSerialNumber2.ToString().PadLeft(2, '0') + " " + connectedDeviceReadData.BoardSerialNumber1.ToString().PadLeft(2, '0') + " " + connectedDeviceReadData.BoardSerialNumber0.ToString().PadLeft(2, '0');

                    // The customer code is big-endian across two bytes: high 1 and low 44 give
                    // 1*256+44 = 300.
                    connectedDeviceReadData.CalculatedCustomerCode = Convert.ToInt32((connectedDeviceReadData.CustomerHighByte * 256) + (connectedDeviceReadData.CustomerLowByte));

                    // A low ID of exactly 11 is used alone and the high byte is ignored. Any other
                    // low ID is combined big-endian with the high byte. So high 2 and low 3 give
                    // 515, while high 2 and low 11 give 11.
                    if (connectedDeviceReadData.HardwareReleaseLowID == 11)
                    {
                        connectedDeviceReadData.CalculatedHardwareReleaseID = Convert.ToInt32(connectedDeviceReadData.HardwareReleaseLowID);
                    }
                    else
                    {
                        connectedDeviceReadData.CalculatedHardwareReleaseID = Convert.ToInt32((connectedDeviceReadData.HardwareReleaseHighID * 256) + (connectedDeviceReadData.HardwareReleaseLowID));
                    }
                }
            }
            catch
            {
                connectedDeviceReadData = null;
            }

            return connectedDeviceReadData;
        }

        /// <summary>
        /// Serializes a Product into the 49-byte table that ReadProductInfoDataFromByteArray reads:
        /// the fields in the same order at 0–27, up to 20 name characters at 28–47, and 255 at 48.
        /// Convert.ToByte throws OverflowException for any field below 0 or above 255, and a null
        /// FirmwareName throws as well. Nothing here catches these exceptions, so they reach the
        /// caller.
        /// </summary>
        public static byte[] CreateProductByteArray(Product product)
        {
            byte[] newData = new byte[49];

            newData[0] = Convert.ToByte(product.HardwareReleaseLowID);
            newData[1] = Convert.ToByte(product.HardwareReleaseHighID);
            newData[2] = Convert.ToByte(product.ProductReleaseID);
            newData[3] = Convert.ToByte(product.Credits);
            newData[4] = Convert.ToByte(product.FirmwareTypeLocked);
            newData[5] = Convert.ToByte(product.FirmwareNumberLocked);
            newData[6] = Convert.ToByte(product.DeviceHardwareStatus);
            newData[7] = Convert.ToByte(product.FirmwareProgramNo);
            newData[8] = Convert.ToByte(product.SoftwareVersion);
            newData[9] = Convert.ToByte(product.ProtocolVersion);
            newData[10] = Convert.ToByte(product.FirmwareVersion);
            newData[11] = Convert.ToByte(product.CustomerHighByte);
            newData[12] = Convert.ToByte(product.CustomerLowByte);
            newData[13] = Convert.ToByte(product.DeviceSerialNumber3);
            newData[14] = Convert.ToByte(product.DeviceSerialNumber2);
            newData[15] = Convert.ToByte(product.DeviceSerialNumber1);
            newData[16] = Convert.ToByte(product.DeviceSerialNumber0);
            newData[17] = Convert.ToByte(product.BoardSerialNumber3);
            newData[18] = Convert.ToByte(product.BoardSerialNumber2);
            newData[19] = Convert.ToByte(product.BoardSerialNumber1);
            newData[20] = Convert.ToByte(product.BoardSerialNumber0);
            newData[21] = Convert.ToByte(product.SponsorCounter);
            newData[22] = Convert.ToByte(product.StartStatus);
            newData[23] = Convert.ToByte(product.RandomCode3);
            newData[24] = Convert.ToByte(product.RandomCode2);
            newData[25] = Convert.ToByte(product.RandomCode1);
            newData[26] = Convert.ToByte(product.RandomCode0);
            newData[27] = Convert.ToByte(product.DeviceFeatures);

            // Each Sleep(1) only pauses the thread briefly; the bytes written do not depend on it.
            Thread.Sleep(1);

            // The name bytes start right after DeviceFeatures, at index 28.
            int counter = 28;
            // Surrounding whitespace is trimmed first, so leading or trailing spaces never use up
            // name bytes.
            string firmwareName = product.FirmwareName.Trim();

            for (int i = 0; i < firmwareName.Length; i++)
            {
                char val = firmwareName[i];

                // Each character becomes one byte. Convert.ToByte(char) throws for characters
                // above U+00FF. Characters from U+0080 to U+00FF are stored as their code value,
                // and they do not read back as the same text through ASCII decoding.
                newData[counter] = Convert.ToByte(val);
                counter++;

                // Copying stops after 20 characters (counter goes from 28 to 48), so the name
                // never overwrites the closing slot. A 25-character name keeps only its first 20
                // characters, and unused name bytes stay 0 from array creation.
                if (counter == 48)
                    break;
            }

            Thread.Sleep(1);

            // This closing 0xFF is the last byte that ReadProductInfoData checks when it accepts a
            // frame.
            newData[48] = 255;

            return newData;
        }

        /// <summary>
        /// Writes a list of serial-number strings into a one-column Excel sheet at a path the user
        /// chooses. The flag only changes the sheet name. Cancelling the dialog does nothing and
        /// shows no message. Any failure while building or saving shows a generic error box instead
        /// of throwing.
        /// </summary>
        public static void PrintDispatchData(List<string> data, bool notDispathedDevicesData)
        {
            try
            {
                // Only .xlsx is offered, and DefaultExt adds that extension to a typed name that
                // has none.
                SaveFileDialog windowsDialogBox = new SaveFileDialog();
                windowsDialogBox.Filter = "Excel files|*.xlsx";
                windowsDialogBox.DefaultExt = "xlsx";

                // ShowDialog returns bool?, so comparing with true treats both false and null as a
                // cancel.
                if (windowsDialogBox.ShowDialog() == true)
                {
                    Workbook workBookDeviceInfoData = new Workbook();

                    // The column header and layout are the same for both lists; only the sheet
                    // title changes.
                    string sheetName = "Dispatched Devices";

                    if (notDispathedDevicesData)
                    {
                        sheetName = "Pending Dispatch Devices";
                    }

                    Worksheet workSheetDeviceInfoData = workBookDeviceInfoData.Worksheets.Add(sheetName);
                    workBookDeviceInfoData.SetCurrentFormat(WorkbookFormat.Excel2007);
                    // Changing the normal style's font changes the default for every cell in the
                    // workbook. Height is in twentieths of a point, so 240 means 12 pt.
                    IWorkbookFont arial = workBookDeviceInfoData.Styles.NormalStyle.StyleFormat.Font;
                    arial.Name = "Arial";
                    arial.Height = 240;

                    workSheetDeviceInfoData.Rows[0].Cells[0].Value = "Serial Numbers";
                    // Only the header cell is bold; data cells inherit the normal style.
                    workSheetDeviceInfoData.Rows[0].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                    workSheetDeviceInfoData.Columns[0].Width = 9000;

                    // Row 0 holds the header, so entries start at row 1 in list order. An empty
                    // list saves a sheet that contains only the header.
                    int counter = 1;
                    foreach (var val in data)
                    {
                        workSheetDeviceInfoData.Rows[counter].Cells[0].Value = val;
                        counter++;
                    }

                    // The stream is opened only after the sheet is complete, so an earlier failure
                    // never touches the chosen file.
                    Stream excelFile = windowsDialogBox.OpenFile();
                    workBookDeviceInfoData.Save(excelFile);
                    // The stream is closed right after saving, so the file is released before the
                    // success box appears.
                    excelFile.Close();

                    MessageBox.Show("The data was successfully exported.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch
            {
                // Any exception from the dialog, the workbook or the save ends here, and nothing
                // is rethrown.
                MessageBox.Show("The data was not successfully exported. Please try again!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds a pin-layout sheet as a mirrored table. Column 0 is the output name, 1 the pin
        /// name, 2 and 3 the two pin numbers, 4 the pin name and 5 the output name. Only
        /// hardwareCode 15 gets titles, pin text and borders. Any other code still saves a file
        /// with the headers, widths, colours and centring of rows 0–8, but with no pin data.
        /// Cancelling is silent and errors appear in a message box.
        /// </summary>
        public static void ExportDevicePinLayout(PinIndexTable data, string hardwareName, int hardwareCode)
        {
            try
            {
                SaveFileDialog windowsDialogBox = new SaveFileDialog();
                windowsDialogBox.Filter = "Excel files|*.xlsx";
                windowsDialogBox.DefaultExt = "xlsx";

                if (windowsDialogBox.ShowDialog() == true)
                {
                    Workbook workBookFirmwareGroups = new Workbook();

                    Worksheet workSheetFirmwareGroups = workBookFirmwareGroups.Worksheets.Add("Pin Layouts");
                    workBookFirmwareGroups.SetCurrentFormat(WorkbookFormat.Excel2007);
                    IWorkbookFont arial = workBookFirmwareGroups.Styles.NormalStyle.StyleFormat.Font;
                    arial.Name = "Arial";
                    arial.Height = 240;

                    // Row 1 is the header row. Its two middle cells are merged below and left
                    // without text.
                    workSheetFirmwareGroups.Rows[1].Cells[0].Value = "Output Name";
                    workSheetFirmwareGroups.Rows[1].Cells[1].Value = "Pin Name";
                    workSheetFirmwareGroups.Rows[1].Cells[4].Value = "Pin Name";
                    workSheetFirmwareGroups.Rows[1].Cells[5].Value = "Output Name";

                    workSheetFirmwareGroups.Rows[1].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    workSheetFirmwareGroups.Rows[1].Cells[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    workSheetFirmwareGroups.Rows[1].Cells[4].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    workSheetFirmwareGroups.Rows[1].Cells[5].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    workSheetFirmwareGroups.Rows[0].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    workSheetFirmwareGroups.Rows[0].Cells[5].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                    // The left half is right-aligned and the right half left-aligned, so the text
                    // sits against the pin numbers in the centre. The cell-level Center alignment
                    // set later overrides this for the number cells.
                    workSheetFirmwareGroups.Columns[0].CellFormat.Alignment = HorizontalAlignment.Right;
                    workSheetFirmwareGroups.Columns[1].CellFormat.Alignment = HorizontalAlignment.Right;
                    workSheetFirmwareGroups.Columns[2].CellFormat.Alignment = HorizontalAlignment.Right;
                    workSheetFirmwareGroups.Columns[3].CellFormat.Alignment = HorizontalAlignment.Left;
                    workSheetFirmwareGroups.Columns[4].CellFormat.Alignment = HorizontalAlignment.Left;
                    workSheetFirmwareGroups.Columns[5].CellFormat.Alignment = HorizontalAlignment.Left;

                    // The narrow columns 2 and 3 hold only pin numbers; the outer columns are wide
                    // enough for output names.
                    workSheetFirmwareGroups.Columns[0].Width = 9000;
                    workSheetFirmwareGroups.Columns[1].Width = 5000;
                    workSheetFirmwareGroups.Columns[2].Width = 1000;
                    workSheetFirmwareGroups.Columns[3].Width = 1000;
                    workSheetFirmwareGroups.Columns[4].Width = 5000;
                    workSheetFirmwareGroups.Columns[5].Width = 9000;

                    // Add takes first row, first column, last row and last column. r0 spans row 0,
                    // columns 1–4 (the title). The unnamed region joins the row-1 pin-number
                    // header cells. r1 spans row 2, columns 1–4 (the first connector heading). r0
                    // and r1 receive text only in the hardwareCode 15 branch.
                    WorksheetMergedCellsRegion r0 = workSheetFirmwareGroups.MergedCellsRegions.Add(0, 1, 0, 4);
                    workSheetFirmwareGroups.MergedCellsRegions.Add(1, 2, 1, 3);
                    WorksheetMergedCellsRegion r1 = workSheetFirmwareGroups.MergedCellsRegions.Add(2, 1, 2, 4);

                    // The title cell is also underlined, on top of the bold applied to row 0
                    // above.
                    workSheetFirmwareGroups.Rows[0].Cells[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    workSheetFirmwareGroups.Rows[0].Cells[1].CellFormat.Font.UnderlineStyle = FontUnderlineStyle.Single;
                    workSheetFirmwareGroups.Rows[2].Cells[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

                    // Yellow marks the title and pin-number cells, and orange marks connector
                    // headings.
                    workSheetFirmwareGroups.Rows[0].Cells[1].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[2].Cells[1].CellFormat.Fill = CellFill.CreateSolidFill(Color.Orange);

                    // Rows 3–8 are the first connector's pin rows. Their number cells are
                    // highlighted and centred for every hardware code.
                    workSheetFirmwareGroups.Rows[3].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[3].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[4].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[4].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[5].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[5].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[6].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[6].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[7].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[7].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[8].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                    workSheetFirmwareGroups.Rows[8].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);

                    // The merged pin-number header cells are centred, as are all the
                    // first-connector number cells below.
                    workSheetFirmwareGroups.Rows[1].Cells[1].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[1].Cells[4].CellFormat.Alignment = HorizontalAlignment.Center;

                    workSheetFirmwareGroups.Rows[3].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[3].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[4].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[4].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[5].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[5].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[6].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[6].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[7].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[7].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[8].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                    workSheetFirmwareGroups.Rows[8].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;

                    // Only this code has a layout. Row 0 is the title, 1 the header, 2 the P1
                    // heading, 3–9 the P1 pins, 11 the P2 heading, 12–16 the P2 pins, 18 the
                    // six-way heading and 19–21 its pins.
                    if (hardwareCode == 15)
                    {
                        // Rows 10 and 17 are merged across columns 1–4 and left blank as spacers
                        // between connectors.
                        workSheetFirmwareGroups.MergedCellsRegions.Add(10, 1, 10, 4);
                        WorksheetMergedCellsRegion r10 = workSheetFirmwareGroups.MergedCellsRegions.Add(11, 1, 11, 4);
                        workSheetFirmwareGroups.MergedCellsRegions.Add(17, 1, 17, 4);

                        // The title uses height 360 (18 pt) to stand out against the 12 pt
                        // default.
                        r0.Value = hardwareName + " In/Out Layout";
                        r0.CellFormat.Font.Height = 360;
                        r1.Value = "P1 - 12 Way Input";
                        r10.Value = "P2 - 10 Way Output";

                        // Row 9 is a seventh P1 row. Its number cells are merged into a single
                        // "Internal" cell further down, so only cell 2 needs the fill.
                        workSheetFirmwareGroups.Rows[9].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);

                        // The P2 heading gets the same bold orange styling as the P1 heading on
                        // row 2.
                        workSheetFirmwareGroups.Rows[11].Cells[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                        workSheetFirmwareGroups.Rows[11].Cells[1].CellFormat.Fill = CellFill.CreateSolidFill(Color.Orange);

                        workSheetFirmwareGroups.Rows[12].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[12].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[13].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[13].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[14].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[14].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[15].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[15].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[16].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[16].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);

                        workSheetFirmwareGroups.Rows[12].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[12].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[13].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[13].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[14].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[14].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[15].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[15].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[16].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[16].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;

                        WorksheetMergedCellsRegion r21 = workSheetFirmwareGroups.MergedCellsRegions.Add(18, 1, 18, 4);
                        r21.Value = "6 Way USB/Input";

                        workSheetFirmwareGroups.Rows[18].Cells[1].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                        workSheetFirmwareGroups.Rows[18].Cells[1].CellFormat.Fill = CellFill.CreateSolidFill(Color.Orange);

                        workSheetFirmwareGroups.Rows[19].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[19].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[20].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[20].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[21].Cells[2].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);
                        workSheetFirmwareGroups.Rows[21].Cells[3].CellFormat.Fill = CellFill.CreateSolidFill(Color.Yellow);

                        // The title and connector headings are centred only for this hardware
                        // code.
                        workSheetFirmwareGroups.Rows[0].Cells[1].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[2].Cells[1].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[11].Cells[1].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[18].Cells[1].CellFormat.Alignment = HorizontalAlignment.Center;

                        // Thin borders go on every cell of rows 0–21 and columns 0–5, so the grid
                        // covers exactly the rows this layout uses.
                        for (int i = 0; i < 22; i++)
                        {
                            for (int k = 0; k < 6; k++)
                            {
                                workSheetFirmwareGroups.Rows[i].Cells[k].CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
                                workSheetFirmwareGroups.Rows[i].Cells[k].CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
                                workSheetFirmwareGroups.Rows[i].Cells[k].CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
                                workSheetFirmwareGroups.Rows[i].Cells[k].CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
                            }
                        }

                        workSheetFirmwareGroups.Rows[19].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[19].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[20].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[20].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[21].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[21].Cells[3].CellFormat.Alignment = HorizontalAlignment.Center;

                        // Each pin row reads left to right as name, pin number, paired pin number,
                        // name. For example, row 3 pairs pin 7 "Water Temp" with pin 1 "Air Temp".
                        workSheetFirmwareGroups.Rows[3].Cells[1].Value = "Water Temp";
                        workSheetFirmwareGroups.Rows[3].Cells[2].Value = "7";
                        workSheetFirmwareGroups.Rows[3].Cells[3].Value = "1";
                        workSheetFirmwareGroups.Rows[3].Cells[4].Value = "Air Temp";

                        workSheetFirmwareGroups.Rows[4].Cells[1].Value = "Lambda";
                        workSheetFirmwareGroups.Rows[4].Cells[2].Value = "8";
                        workSheetFirmwareGroups.Rows[4].Cells[3].Value = "2";
                        workSheetFirmwareGroups.Rows[4].Cells[4].Value = "TPS";

                        workSheetFirmwareGroups.Rows[5].Cells[1].Value = ".+5 Volt Out";
                        workSheetFirmwareGroups.Rows[5].Cells[2].Value = "9";
                        workSheetFirmwareGroups.Rows[5].Cells[3].Value = "3";
                        workSheetFirmwareGroups.Rows[5].Cells[4].Value = "MAP";

                        workSheetFirmwareGroups.Rows[6].Cells[1].Value = ".+12 Volt Ign";
                        workSheetFirmwareGroups.Rows[6].Cells[2].Value = "10";
                        workSheetFirmwareGroups.Rows[6].Cells[3].Value = "4";
                        workSheetFirmwareGroups.Rows[6].Cells[4].Value = "GND";

                        workSheetFirmwareGroups.Rows[7].Cells[1].Value = "TDC Sensor";
                        workSheetFirmwareGroups.Rows[7].Cells[2].Value = "11";
                        workSheetFirmwareGroups.Rows[7].Cells[3].Value = "5";
                        workSheetFirmwareGroups.Rows[7].Cells[4].Value = "TDC Power";

                        workSheetFirmwareGroups.Rows[8].Cells[1].Value = "Crank Sensor";
                        workSheetFirmwareGroups.Rows[8].Cells[2].Value = "12";
                        workSheetFirmwareGroups.Rows[8].Cells[3].Value = "6";
                        workSheetFirmwareGroups.Rows[8].Cells[4].Value = "Crank Power";

                        // Row 9 has no left-side pin; only its right side names a sensor.
                        workSheetFirmwareGroups.Rows[9].Cells[1].Value = "";

                        // Merging columns 2–3 on row 9 shows a single "Internal" label where other
                        // rows show two pin numbers.
                        WorksheetMergedCellsRegion r26 = workSheetFirmwareGroups.MergedCellsRegions.Add(9, 2, 9, 3);
                        r26.Value = "Internal";
                        workSheetFirmwareGroups.Rows[9].Cells[2].CellFormat.Alignment = HorizontalAlignment.Center;
                        workSheetFirmwareGroups.Rows[9].Cells[4].Value = "Altitude Sensor";

                        // The outer output-name cells come from the PinIndexTable passed in, while
                        // the pin labels and numbers beside them are fixed text. The right output
                        // cell on row 15 is set to an empty string.
                        workSheetFirmwareGroups.Rows[12].Cells[0].Value = data.ComboOutput1;
                        workSheetFirmwareGroups.Rows[12].Cells[1].Value = "LV Positive 1";
                        workSheetFirmwareGroups.Rows[12].Cells[2].Value = "6";
                        workSheetFirmwareGroups.Rows[12].Cells[3].Value = "1";
                        workSheetFirmwareGroups.Rows[12].Cells[4].Value = "LV Positive 2";
                        workSheetFirmwareGroups.Rows[12].Cells[5].Value = data.ComboOutput2;

                        workSheetFirmwareGroups.Rows[13].Cells[0].Value = data.ComboOutput3;
                        workSheetFirmwareGroups.Rows[13].Cells[1].Value = "";
                        workSheetFirmwareGroups.Rows[13].Cells[2].Value = "7";
                        workSheetFirmwareGroups.Rows[13].Cells[3].Value = "2";
                        workSheetFirmwareGroups.Rows[13].Cells[4].Value = "MV Negative 4";
                        workSheetFirmwareGroups.Rows[13].Cells[5].Value = data.ComboOutput4;

                        workSheetFirmwareGroups.Rows[14].Cells[0].Value = data.CoilNegative5;
                        workSheetFirmwareGroups.Rows[14].Cells[1].Value = "MV Negative 5";
                        workSheetFirmwareGroups.Rows[14].Cells[2].Value = "8";
                        workSheetFirmwareGroups.Rows[14].Cells[3].Value = "3";
                        workSheetFirmwareGroups.Rows[14].Cells[4].Value = "MV Negative 6";
                        workSheetFirmwareGroups.Rows[14].Cells[5].Value = data.CoilNegative6;

                        workSheetFirmwareGroups.Rows[15].Cells[0].Value = data.Negative3;
                        workSheetFirmwareGroups.Rows[15].Cells[1].Value = "LV Negative 3";
                        workSheetFirmwareGroups.Rows[15].Cells[2].Value = "9";
                        workSheetFirmwareGroups.Rows[15].Cells[3].Value = "4";
                        workSheetFirmwareGroups.Rows[15].Cells[4].Value = "LV Negative Relay";
                        workSheetFirmwareGroups.Rows[15].Cells[5].Value = "";

                        workSheetFirmwareGroups.Rows[16].Cells[0].Value = data.Negative2;
                        workSheetFirmwareGroups.Rows[16].Cells[1].Value = "LV Negative 2";
                        workSheetFirmwareGroups.Rows[16].Cells[2].Value = "10";
                        workSheetFirmwareGroups.Rows[16].Cells[3].Value = "5";
                        workSheetFirmwareGroups.Rows[16].Cells[4].Value = "LV Negative 1";
                        workSheetFirmwareGroups.Rows[16].Cells[5].Value = data.Negative1;

                        // The six-way connector rows have no output columns; only the pin labels
                        // and numbers are filled.
                        workSheetFirmwareGroups.Rows[19].Cells[1].Value = "Tuning POT";
                        workSheetFirmwareGroups.Rows[19].Cells[2].Value = "4";
                        workSheetFirmwareGroups.Rows[19].Cells[3].Value = "1";
                        workSheetFirmwareGroups.Rows[19].Cells[4].Value = "Dual Map Switch";

                        workSheetFirmwareGroups.Rows[20].Cells[1].Value = "Receive";
                        workSheetFirmwareGroups.Rows[20].Cells[2].Value = "5";
                        workSheetFirmwareGroups.Rows[20].Cells[3].Value = "2";
                        workSheetFirmwareGroups.Rows[20].Cells[4].Value = "Transmit ";

                        workSheetFirmwareGroups.Rows[21].Cells[1].Value = ".+5 Volt Out ";
                        workSheetFirmwareGroups.Rows[21].Cells[2].Value = "6";
                        workSheetFirmwareGroups.Rows[21].Cells[3].Value = "3";
                        workSheetFirmwareGroups.Rows[21].Cells[4].Value = "GND ";
                    }

                    // The file is opened only after the whole layout is built, so a failure
                    // earlier leaves the chosen file untouched.
                    Stream excelFile = windowsDialogBox.OpenFile();
                    workBookFirmwareGroups.Save(excelFile);
                    excelFile.Close();

                    MessageBox.Show("The data was successfully exported.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch
            {
                MessageBox.Show("The data was not successfully exported. Please try again!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fetches a device's portal record with a GET to listDeviceDetails/{serial}/{board
        /// serial}/{hardware release type}, then deserializes the JSON body into a Device. It
        /// returns null on any exception or on a status other than 200. GetResponse throws for
        /// error statuses, so those are handled by the catch.
        /// </summary>
        public static Device GetPortalDetails(string portalURL, string serialNumber, string boardSerialNo, int hardwareReleaseTypeID, string appAPIKey, string appAuthKey, bool isConnectionThread)
        {
            Device deviceDetails = new Device();

            try
            {
                // serialNumber and boardSerialNo are inserted as path segments without escaping,
                // so spaces or slashes in them change the request path.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(portalURL + "/softwarecontroller/listDeviceDetails/" + serialNumber + "/" + boardSerialNo + "/" + hardwareReleaseTypeID.ToString());
                if (isConnectionThread)
                {
                    // The 2-second cap applies only to calls flagged as coming from the connection
                    // thread. Other calls keep HttpWebRequest's default timeout of 100 seconds.
                    httpWebRequest.Timeout = 2000;
                }
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "GET";
                // appAuthKey is placed after "Basic " unchanged, so it must already be the encoded
                // credential this header expects. apikey is a separate custom header sent with it.
                httpWebRequest.Headers.Add("apikey", appAPIKey);
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Basic " + appAuthKey);

                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Only 200 counts as success; any other status that reaches this point returns
                    // null.
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // The body is decoded with Encoding.Default, not with the charset the
                        // response declares.
                        var encoding = Encoding.Default;
                        using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream(), encoding))
                        {
                            // An empty body or a literal null deserializes to null, and that null
                            // is returned as is.
                            deviceDetails = JsonConvert.DeserializeObject<Device>(sr.ReadToEnd());
                        }
                    }
                    else
                    {
                        deviceDetails = null;
                    }

                    httpResponse.Close();
                }
            }
            catch
            {
                deviceDetails = null;
            }

            return deviceDetails;
        }

        /// <summary>
        /// Posts {deviceID, softwareName, firmwareName} as JSON to logFirmwareLoaded, with the same
        /// apikey and Basic headers as GetPortalDetails. The call blocks until the upload
        /// completes. Every failure is swallowed, including a null deviceDetails, so callers get no
        /// sign that the log was not recorded.
        /// </summary>
        public static void LogLoadedFirmware(string portalURL, string appAPIKey, string appAuthKey, Device deviceDetails, string firmwareFileName, string softwareName)
        {
            try
            {
                using (WebClient wb = new WebClient())
                {
                    // The ExpandoObject's members become JSON properties with exactly these
                    // lower-camel names.
                    dynamic jsonPost = new System.Dynamic.ExpandoObject();

                    jsonPost.deviceID = deviceDetails.DeviceID;
                    jsonPost.softwareName = softwareName;
                    jsonPost.firmwareName = firmwareFileName;
                    // The result is a flat object, for example
                    // {"deviceID":…,"softwareName":…,"firmwareName":…}.
                    string data = JsonConvert.SerializeObject(jsonPost);

                    wb.Headers.Add(HttpRequestHeader.ContentType, "application/json");
                    wb.Headers.Add("apikey", appAPIKey);
                    wb.Headers.Add(HttpRequestHeader.Authorization, "Basic " + appAuthKey);
                    // UploadString waits for the server's reply, and the reply text is discarded.
                    wb.UploadString(portalURL + "/softwarecontroller/logFirmwareLoaded", "POST", data);
                }
            }
            catch
            {
                //intentionally skip
            }
        }

        /// <summary>
        /// Posts only the device ID to blockFirmwareLoad. It uses the same headers as
        /// LogLoadedFirmware, ignores the reply, and swallows every error the same way.
        /// </summary>
        public static void BlockFirmwareLoad(string portalURL, string appAPIKey, string appAuthKey, Device deviceDetails)
        {
            try
            {
                using (WebClient wb = new WebClient())
                {
                    dynamic jsonPost = new System.Dynamic.ExpandoObject();

                    jsonPost.deviceID = deviceDetails.DeviceID;
                    string data = JsonConvert.SerializeObject(jsonPost);

                    wb.Headers.Add(HttpRequestHeader.ContentType, "application/json");
                    wb.Headers.Add("apikey", appAPIKey);
                    wb.Headers.Add(HttpRequestHeader.Authorization, "Basic " + appAuthKey);
                    wb.UploadString(portalURL + "/softwarecontroller/blockFirmwareLoad", "POST", data);
                }
            }
            catch
            {
                //intentionally skip
            }
        }

        /// <summary>
        /// Builds a 257-byte block. Byte 0 is 249, and a 17-byte record is placed at an offset
        /// derived from the last device-serial byte; every other byte stays 0. Three record bytes
        /// are random, three are derived from them, and the rest are fields shifted by the same
        /// value incVal and wrapped into 0–255. The fields come from the portal Device (credits,
        /// locks, customer code, flags, board serial, hardware status), not from productInfo. Any
        /// exception returns null.
        /// </summary>
        public static byte[] BuildClassification(Device connectedDeviceDetails, Product productInfo, bool forceZeroCredits = false)
        {
            try
            {
                // Bytes that are not written below stay 0, so only index 0 and the 17-byte record
                // carry data.
                byte[] classificationData = new byte[257];

                classificationData[0] = 249;

                // incVal is DeviceSerialNumber0 reduced to 0–99 by removing one hundreds step: 153
                // gives 53, 207 gives 7, 255 gives 55 and 42 stays 42.
                int incVal = productInfo.DeviceSerialNumber0;

                if (productInfo.DeviceSerialNumber0 > 199)
                {
                    incVal = productInfo.DeviceSerialNumber0 - 200;
                }
                else if (productInfo.DeviceSerialNumber0 > 99)
                {
                    incVal = productInfo.DeviceSerialNumber0 - 100;
                }

                // The record starts at incVal*2+1, so it begins between index 1 (incVal 0) and 199
                // (incVal 99). Being 17 bytes long, it ends by index 215, inside the array.
                // Example: serial byte 153 gives incVal 53, start 107 and a record at 107–123.
                int stratPosition = (incVal * 2) + 1;

                // CreateProductByteArray throws for out-of-range Product fields or a null firmware
                // name, which sends this method to its catch and returns null.
                byte[] productByteArray = CreateProductByteArray(productInfo);

                Random random = new Random();
                // Next(1, 255) excludes its upper bound, so each random value is in 1–254.
                int one = random.Next(1, 255);
                int two = random.Next(1, 255);
                int three = random.Next(1, 255);

                // Offsets 0–2 hold the three random values. Offsets 3–5 are derived from them and
                // incVal, so the record differs on every call, even for the same device.
                classificationData[stratPosition] = Convert.ToByte(one);
                classificationData[stratPosition + 1] = Convert.ToByte(two);
                classificationData[stratPosition + 2] = Convert.ToByte(three);

                // Each sum or difference is wrapped into a byte by adding or subtracting 256 once.
                // With incVal 53 and one 200: 53−200 = −147, and +256 gives 109. A single
                // correction covers only −256 to 511; anything outside that still fails
                // Convert.ToByte and ends in the catch.
                if ((incVal - one) > 255)
                {
                    classificationData[stratPosition + 3] = Convert.ToByte((incVal - one) - 256);
                }
                else if ((incVal - one) < 0)
                {
                    classificationData[stratPosition + 3] = Convert.ToByte((incVal - one) + 256);
                }
                else
                {
                    classificationData[stratPosition + 3] = Convert.ToByte((incVal - one));
                }

                // This slot subtracts in the opposite order, two − incVal. For example, two 20 and
                // incVal 53 give −33, stored as 223.
                if ((two - incVal) > 255)
                {
                    classificationData[stratPosition + 4] = Convert.ToByte((two - incVal) - 256);
                }
                else if ((two - incVal) < 0)
                {
                    classificationData[stratPosition + 4] = Convert.ToByte((two - incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 4] = Convert.ToByte((two - incVal));
                }

                if ((incVal - three) > 255)
                {
                    classificationData[stratPosition + 5] = Convert.ToByte((incVal - three) - 256);
                }
                else if ((incVal - three) < 0)
                {
                    classificationData[stratPosition + 5] = Convert.ToByte((incVal - three) + 256);
                }
                else
                {
                    classificationData[stratPosition + 5] = Convert.ToByte((incVal - three));
                }

                // The zero is written into the Device object passed in, so the caller's instance
                // still has Credits = 0 after the call.
                if (forceZeroCredits)
                {
                    connectedDeviceDetails.Credits = 0;
                }

                // Credits plus incVal, wrapped: credits 230 and incVal 53 give 283, stored as 27.
                if ((connectedDeviceDetails.Credits + incVal) > 255)
                {
                    classificationData[stratPosition + 6] = Convert.ToByte((connectedDeviceDetails.Credits + incVal) - 256);
                }
                else if ((connectedDeviceDetails.Credits + incVal) < 0)
                {
                    classificationData[stratPosition + 6] = Convert.ToByte((connectedDeviceDetails.Credits + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 6] = Convert.ToByte((connectedDeviceDetails.Credits + incVal));
                }

                // The firmware type and number locks at offsets 7 and 8 are shifted and wrapped in
                // the same way.
                if ((connectedDeviceDetails.FirmwareTypeLocked + incVal) > 255)
                {
                    classificationData[stratPosition + 7] = Convert.ToByte((connectedDeviceDetails.FirmwareTypeLocked + incVal) - 256);
                }
                else if ((connectedDeviceDetails.FirmwareTypeLocked + incVal) < 0)
                {
                    classificationData[stratPosition + 7] = Convert.ToByte((connectedDeviceDetails.FirmwareTypeLocked + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 7] = Convert.ToByte((connectedDeviceDetails.FirmwareTypeLocked + incVal));
                }

                if ((connectedDeviceDetails.FirmwareNumberLocked + incVal) > 255)
                {
                    classificationData[stratPosition + 8] = Convert.ToByte((connectedDeviceDetails.FirmwareNumberLocked + incVal) - 256);
                }
                else if ((connectedDeviceDetails.FirmwareNumberLocked + incVal) < 0)
                {
                    classificationData[stratPosition + 8] = Convert.ToByte((connectedDeviceDetails.FirmwareNumberLocked + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 8] = Convert.ToByte((connectedDeviceDetails.FirmwareNumberLocked + incVal));
                }

                // Offset 9 holds incVal itself, unshifted.
                classificationData[stratPosition + 9] = Convert.ToByte(incVal);

                // The customer code comes from the Device's DeviceType; a null DeviceType throws
                // and the method returns null.
                if ((connectedDeviceDetails.DeviceType.CustomerCode + incVal) > 255)
                {
                    classificationData[stratPosition + 10] = Convert.ToByte((connectedDeviceDetails.DeviceType.CustomerCode + incVal) - 256);
                }
                else if ((connectedDeviceDetails.DeviceType.CustomerCode + incVal) < 0)
                {
                    classificationData[stratPosition + 10] = Convert.ToByte((connectedDeviceDetails.DeviceType.CustomerCode + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 10] = Convert.ToByte((connectedDeviceDetails.DeviceType.CustomerCode + incVal));
                }

                // SetBit positions are zero-based, so MustHaveInternet, AndroidEnabled and
                // RacePack land on bit 2 (4), bit 3 (8) and bit 4 (16). Bit 0 stays 0. With the
                // first and third flags set the byte is 20, and 20 + incVal is then wrapped like
                // the other fields.
                byte customerSetupData = 0;
                customerSetupData = SetBit(customerSetupData, 1, false);
                customerSetupData = SetBit(customerSetupData, 2, connectedDeviceDetails.MustHaveInternet);
                customerSetupData = SetBit(customerSetupData, 3, connectedDeviceDetails.AndroidEnabled);
                customerSetupData = SetBit(customerSetupData, 4, connectedDeviceDetails.RacePack);
                customerSetupData = SetBit(customerSetupData, 5, false);
                customerSetupData = SetBit(customerSetupData, 6, false);
                customerSetupData = SetBit(customerSetupData, 7, false);
                // Position 8 lies outside a byte: 1 << 8 is 256, its complement cast to byte is
                // 0xFF, so this AND leaves the value unchanged.
                customerSetupData = SetBit(customerSetupData, 8, false);

                if ((customerSetupData + incVal) > 255)
                {
                    classificationData[stratPosition + 11] = Convert.ToByte((customerSetupData + incVal) - 256);
                }
                else if ((customerSetupData + incVal) < 0)
                {
                    classificationData[stratPosition + 11] = Convert.ToByte((customerSetupData + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 11] = Convert.ToByte((customerSetupData + incVal));
                }

                // The groups are read at offsets 0, 3, 6 and 9, two characters each, so the text
                // needs at least 11 characters. Shorter text or a non-numeric group throws, and
                // the method returns null. PadLeft(8) changes only strings shorter than 8
                // characters.
                string boardSerialNo = connectedDeviceDetails.BoardSerialNo.ToString().PadLeft(8, '0');

                int boardSerialNo3 = Convert.ToInt32(boardSerialNo.Substring(9, 2));
                int boardSerialNo2 = Convert.ToInt32(boardSerialNo.Substring(6, 2));
                int boardSerialNo1 = Convert.ToInt32(boardSerialNo.Substring(3, 2));
                int boardSerialNo0 = Convert.ToInt32(boardSerialNo.Substring(0, 2));

                // Board groups 0 to 3 go to offsets 12–15 in that order, each shifted by incVal.
                // For example, group "12" with incVal 53 stores 65.
                if ((boardSerialNo0 + incVal) > 255)
                {
                    classificationData[stratPosition + 12] = Convert.ToByte((boardSerialNo0 + incVal) - 256);
                }
                else if ((boardSerialNo0 + incVal) < 0)
                {
                    classificationData[stratPosition + 12] = Convert.ToByte((boardSerialNo0 + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 12] = Convert.ToByte((boardSerialNo0 + incVal));
                }

                if ((boardSerialNo1 + incVal) > 255)
                {
                    classificationData[stratPosition + 13] = Convert.ToByte((boardSerialNo1 + incVal) - 256);
                }
                else if ((boardSerialNo1 + incVal) < 0)
                {
                    classificationData[stratPosition + 13] = Convert.ToByte((boardSerialNo1 + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 13] = Convert.ToByte((boardSerialNo1 + incVal));
                }

                if ((boardSerialNo2 + incVal) > 255)
                {
                    classificationData[stratPosition + 14] = Convert.ToByte((boardSerialNo2 + incVal) - 256);
                }
                else if ((boardSerialNo1 + incVal) < 0)
                {
                    classificationData[stratPosition + 14] = Convert.ToByte((boardSerialNo2 + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 14] = Convert.ToByte((boardSerialNo2 + incVal));
                }

                if ((boardSerialNo3 + incVal) > 255)
                {
                    classificationData[stratPosition + 15] = Convert.ToByte((boardSerialNo3 + incVal) - 256);
                }
                else if ((boardSerialNo1 + incVal) < 0)
                {
                    classificationData[stratPosition + 15] = Convert.ToByte((boardSerialNo3 + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 15] = Convert.ToByte((boardSerialNo3 + incVal));
                }

                // The hardware status ID from the Device's status type goes last, at offset 16,
                // shifted like the rest.
                if ((connectedDeviceDetails.DeviceStatusType.HardwareStatusID + incVal) > 255)
                {
                    classificationData[stratPosition + 16] = Convert.ToByte((connectedDeviceDetails.DeviceStatusType.HardwareStatusID + incVal) - 256);
                }
                else if ((connectedDeviceDetails.DeviceStatusType.HardwareStatusID + incVal) < 0)
                {
                    classificationData[stratPosition + 16] = Convert.ToByte((connectedDeviceDetails.DeviceStatusType.HardwareStatusID + incVal) + 256);
                }
                else
                {
                    classificationData[stratPosition + 16] = Convert.ToByte((connectedDeviceDetails.DeviceStatusType.HardwareStatusID + incVal));
                }

                return classificationData;
            }
            catch
            {
                // Any failure above, including null arguments, returns null instead of a partial
                // block.
                return null;
            }
        }

        /// <summary>
        /// Extension on byte that tests a zero-based bit. GetBit(20, 2) is true because 20 has bit
        /// 2 (value 4) set. A bitNumber of 8 produces the mask 256, which never overlaps a byte, so
        /// it reads false.
        /// </summary>
        public static bool GetBit(this byte b, int bitNumber)
        {
            return (b & (1 << bitNumber)) != 0;
        }

        /// <summary>
        /// Returns a new byte with zero-based bit pos set or cleared. The argument is a value type,
        /// so the caller's variable is not changed. Example: SetBit(0, 2, true) gives 4, and
        /// SetBit(20, 4, false) gives 4.
        /// </summary>
        public static byte SetBit(byte useByte, int pos, bool value)
        {
            byte result = useByte;
            if (value) // set to 1
                result |= (byte)(1 << pos);
            else // set to 0
                result &= (byte)(~(1 << pos));
            return result;
        }

        #endregion

        #region Portal

        /// <summary>
        /// True only when the two codes are equal and lie in 1–4. Equal codes outside that range,
        /// such as 5 and 5, give false, and 0 for either argument always gives false.
        /// </summary>
        public static bool IsDeviceAllowedForCustomerCode(int deviceCustomerCode, int customerCode)
        {
            bool isAllowed = false;

            switch (customerCode)
            {
                case 1:
                    if (deviceCustomerCode == 1)
                    {
                        isAllowed = true;
                    }
                    break;
                case 2:
                    if (deviceCustomerCode == 2)
                    {
                        isAllowed = true;
                    }
                    break;
                case 3:
                    if (deviceCustomerCode == 3)
                    {
                        isAllowed = true;
                    }
                    break;
                case 4:
                    if (deviceCustomerCode == 4)
                    {
                        isAllowed = true;
                    }
                    break;
                default:
                    break;
            }

            return isAllowed;
        }

        /// <summary>
        /// Chooses a bundled image for an Image control by customer code first, then by hardware
        /// release ID; for some hardware, product release IDs 16 and 17 pick an alternate image.
        /// The paths are relative pack URIs into the TuningLibrary.BL assembly, so the image files
        /// must be compiled in as resources with these exact names. softwareTypeID matters only for
        /// customer code 4. Because the method sets an Image's Source, it must run on that
        /// control's UI thread.
        /// </summary>
        public static void SetDeviceImage(int customerCode, int hardwareReleaseID, Image devicePictureBox, Int16 productReleaseID, int softwareTypeID = 0)
        {
            // Customer codes 2 and 3 have their own hardware tables, each with a logo as fallback.
            // Every other code, including 1 and 0, uses the default table.
            switch (customerCode)
            {
                case 2:
                    switch (hardwareReleaseID)
                    {
                        case 3: //SFI-01
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/SFI01OldTimerECU.png", UriKind.Relative));
                            break;
                        case 7: //EASY-1A
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/EASY1ADreamMachineECU.png", UriKind.Relative));
                            break;
                        case 9: //SAT-1B
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/SAT1BRingMasterECU.png", UriKind.Relative));
                            break;
                        case 15: //EZ41-D
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/EZ41DSmallECU.png", UriKind.Relative));
                            break;
                        case 16: //CAL-1A
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/CAL1ASmartGuyECU.png", UriKind.Relative));
                            break;
                        case 19: //EZ51-A
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/EZ51AMediumTCU.png", UriKind.Relative));
                            break;
                        case 23: //EZ61-B
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/EZ61BSpinningECU.png", UriKind.Relative));
                            break;
                        case 24: //EZ42
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/EZ42BTheBadger.png", UriKind.Relative));
                            break;
                        default:
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/EvvoLinLogo.png", UriKind.Relative));
                            break;
                    }
                    break;
                case 3:
                    switch (hardwareReleaseID)
                    {
                        case 2: //Titan
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Titan.png", UriKind.Relative));
                            break;
                        case 3: //Venus
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Venus.png", UriKind.Relative));
                            break;
                        case 4: //Mercury
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Mercury.png", UriKind.Relative));
                            break;
                        case 5: //Pluto
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Pluto.png", UriKind.Relative));
                            break;
                        case 6: //Mercury
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Mercury2.png", UriKind.Relative));
                            break;
                        case 7: //Talvatra
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Talvatra.png", UriKind.Relative));
                            break;
                        case 8: //Hyperspace
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/HyperspaceLogo.png", UriKind.Relative));
                            break;
                        case 9: //Saturn
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Saturn.jpg", UriKind.Relative));
                            break;
                        case 10: //Pluto2
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Pluto2.png", UriKind.Relative));
                            break;
                        case 11: //Orion
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Orion.png", UriKind.Relative));
                            break;
                        case 12: //Orbit
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Orbit.png", UriKind.Relative));
                            break;
                        case 13: //Orion2
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Orion2.png", UriKind.Relative));
                            break;
                        case 15: //Venus3
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Venus3.png", UriKind.Relative));
                            break;
                        // Hardware 16 and 28 share one image. Hardware 8, 18 and unknown IDs all
                        // fall back to the same logo.
                        case 16:
                        case 28:
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Callisto.png", UriKind.Relative));
                            break;
                        case 17: //Mercury3
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Mercury3.png", UriKind.Relative));
                            break;
                        case 18:
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/HyperspaceLogo.png", UriKind.Relative));
                            break;
                        case 20: //EZ51A
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/TCU.png", UriKind.Relative));
                            break;
                        case 21: //Neptune
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Neptune.png", UriKind.Relative));
                            break;
                        case 22: //Neptune2
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Neptune2.png", UriKind.Relative));
                            break;
                        case 24: //Nebula
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Nebula.png", UriKind.Relative));
                            break;
                        case 25: //Orion21
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Orion21.png", UriKind.Relative));
                            break;
                        case 26: //Mercury31
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Mercury31.png", UriKind.Relative));
                            break;
                        default:
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/HyperspaceLogo.png", UriKind.Relative));
                            break;
                    }
                    break;
                case 4:
                    // For customer code 4 only softwareTypeID matters; the hardware and product
                    // release IDs are ignored.
                    if (softwareTypeID == 1)
                    {
                        devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/OpenSourceDeviceECULogo.png", UriKind.Relative));
                    }
                    else
                    {
                        devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/OpenSourceDeviceDMLogo.png", UriKind.Relative));
                    }
                    break;
                default:
                    // In the default table, hardware 15 and 24 share one pair of images and 16 has
                    // its own pair. Each pair shows the alternate image when productReleaseID is
                    // 16 or 17. Hardware 17, 18, 19 and unknown IDs all get the same logo.
                    switch (hardwareReleaseID)
                    {
                        case 15: //EZ41
                            if (productReleaseID == 16
                                || productReleaseID == 17)
                            {
                                devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Melbeno4Racing.png", UriKind.Relative));
                            }
                            else
                            {
                                devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Melbeno4.png", UriKind.Relative));
                            }
                            break;
                        case 16: //Cal1A
                            if (productReleaseID == 16
                                || productReleaseID == 17)
                            {
                                devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Melbeno6Racing.png", UriKind.Relative));
                            }
                            else
                            {
                                devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Melbeno6.png", UriKind.Relative));
                            }
                            break;
                        case 18: //EZ42
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/TalvaTraLogo.png", UriKind.Relative));
                            break;
                        case 19: //EZ51-A
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/TalvaTraLogo.png", UriKind.Relative));
                            break;
                        case 17:
                            devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/TalvaTraLogo.png", UriKind.Relative));
                            break;
                        default:
                            // Hardware 24 is checked inside default rather than as its own case,
                            // with the same result.
                            if (hardwareReleaseID == 24)
                            {
                                if (productReleaseID == 16
                                || productReleaseID == 17)
                                {
                                    devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Melbeno4Racing.png", UriKind.Relative));
                                }
                                else
                                {
                                    devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/Melbeno4.png", UriKind.Relative));
                                }
                            }
                            else
                            {
                                devicePictureBox.Source = new BitmapImage(new Uri("/TuningLibrary.BL;component/Resources/TalvaTraLogo.png", UriKind.Relative));
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a brand logo for customer codes 1–4 as an absolute pack URI. It returns null for
        /// any other code or if loading throws. For code 4, softwareTypeID 1 selects a different
        /// logo.
        /// </summary>
        public static ImageSource GetTunerImage(int customerCode, int softwareTypeID = 0)
        {
            ImageSource image = null;

            try
            {
                switch (customerCode)
                {
                    case 1:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/TalvaTraLogo.png", UriKind.Absolute));
                        break;
                    case 2:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/EvvoLinLogo.png", UriKind.Absolute));
                        break;
                    case 3:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/HyperspaceLogo.png", UriKind.Absolute));
                        break;
                    case 4:
                        if (softwareTypeID == 1)
                        {
                            image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/OpenSourceECULogo.png", UriKind.Absolute));
                        }
                        else
                        {
                            image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/OpenSourceDMLogo.png", UriKind.Absolute));
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                image = null;
            }

            return image;
        }

        /// <summary>
        /// Uses the same code-to-brand mapping as GetTunerImage but loads .ico resources and has no
        /// software-type variant. Unknown codes and load failures give null.
        /// </summary>
        public static BitmapImage GetTunerIcon(int customerCode)
        {
            BitmapImage image = null;

            try
            {
                switch (customerCode)
                {
                    case 1:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/TalvaTraIcon.ico", UriKind.Absolute));
                        break;
                    case 2:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/EvvoLinIcon.ico", UriKind.Absolute));
                        break;
                    case 3:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/HyperspaceIcon.ico", UriKind.Absolute));
                        break;
                    case 4:
                        image = new BitmapImage(new Uri("pack://application:,,,/TuningLibrary.BL;component/Resources/OpenSourceIcon.ico", UriKind.Absolute));
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                image = null;
            }

            return image;
        }

        /// <summary>
        /// Finds the desktop app a device needs and launches it, or offers a download if none is
        /// installed. Each product release type maps to a sibling folder of this app's folder: 1
        /// ECU, 2 TCU, 3 Cam Control, 4 ETC, 6 Boost Control, and 7–10 Device Manager. The .exe
        /// files whose path contains "&lt;tunerName&gt; &lt;kind&gt; V&lt;version&gt;" are scanned
        /// and the highest trailing version is chosen. OpenApplication then takes over, and it ends
        /// this process when it hands off. Types 5, 0 and above 10 return false.
        /// </summary>
        public static bool OpenCorrectApplication(string tunerName, int productReleaseTypeID, string connectedDeviceRequiredVersion, SolidColorBrush progressbarColor)
        {
            bool wasOpen = false;

            try
            {
                List<string> exeFiles = new List<string>();
                string matchFile = "";
                // BaseDirectory ends with a separator, so removing its last character makes
                // GetParent return the folder that contains this app's folder. For example,
                // C:\Apps\Tool\ becomes C:\Apps\Tool, its parent is C:\Apps, and adding \ECU gives
                // C:\Apps\ECU.
                string root = AppDomain.CurrentDomain.BaseDirectory.ToString();

                switch (productReleaseTypeID)
                {
                    case 1: //ECU
                        // Every case repeats the same steps with its own folder and kind text.
                        // Besides the strings, the cases differ only in whether matchFile starts
                        // from an initial guess.
                        root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\ECU";

                        // A folder that does not exist goes straight to the download offer.
                        if (root != null && root != "" && Directory.Exists(root))
                        {
                            exeFiles = Directory.GetFiles(root, "*.exe").ToList();
                            // Starts from the last file that contains the base name, so if no
                            // suffix parses as a number this branch still opens that file.
                            matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " ECU V" + connectedDeviceRequiredVersion));

                            double maxVersion = 0.0;

                            foreach (var item in exeFiles)
                            {
                                if (item.Contains(tunerName + " ECU V" + connectedDeviceRequiredVersion))
                                {
                                    // The text after the base name has its spaces and dots removed
                                    // and is parsed as a number. With tunerName "X", version "2"
                                    // and files "X ECU V2.1.exe" and "X ECU V2.3.exe", the
                                    // suffixes are "1" and "3", maxVersion becomes 3, and the
                                    // match is the last file containing "X ECU V2.3". A suffix
                                    // like ".1.5" collapses to 15. A file with no suffix gives "",
                                    // which does not parse.
                                    string versionRest = Path.GetFileName(item).Replace(".exe", "").Replace((tunerName + " ECU V" + connectedDeviceRequiredVersion), "").Replace(" ", "").Replace(".", "");

                                    double result = 0.0;
                                    if (double.TryParse(versionRest, out result))
                                    {
                                        if (maxVersion < result)
                                        {
                                            maxVersion = result;
                                        }

                                        // The match is recomputed after each parsed file, always
                                        // from the running maximum, so the final value reflects
                                        // the highest suffix found.
                                        matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " ECU V" + connectedDeviceRequiredVersion + "." + maxVersion.ToString()));
                                    }
                                }
                            }

                            // A null or blank match means nothing is installed for this version,
                            // so the user is offered a download.
                            if (matchFile != null && matchFile.Trim() != "")
                            {
                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, "ECU");
                            }
                            else
                            {
                                // The folder exists but holds no usable exe, so the method falls
                                // through to the download offer.
                                wasOpen = InitiateDownloadProcessChecks(tunerName + " ECU V" + connectedDeviceRequiredVersion, "ECU", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                            }
                        }
                        else
                        {
                            wasOpen = InitiateDownloadProcessChecks(tunerName + " ECU V" + connectedDeviceRequiredVersion, "ECU", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                        }
                        break;
                    case 2: //TCU
                        root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\TCU";

                        if (root != null && root != "" && Directory.Exists(root))
                        {
                            exeFiles = Directory.GetFiles(root, "*.exe").ToList();

                            // Unlike the ECU branch, matchFile is set only when a suffix parses.
                            // So a file named exactly "… TCU V<version>.exe" leads to the download
                            // offer.
                            exeFiles = exeFiles.Where(s => s.Contains(tunerName + " TCU V" + connectedDeviceRequiredVersion)).ToList();

                            double maxVersion = 0.0;

                            foreach (var item in exeFiles)
                            {
                                if (item.Contains(tunerName + " TCU V" + connectedDeviceRequiredVersion))
                                {
                                    string versionRest = Path.GetFileName(item).Replace(".exe", "").Replace((tunerName + " TCU V" + connectedDeviceRequiredVersion), "").Replace(" ", "").Replace(".", "");

                                    double result = 0.0;
                                    if (double.TryParse(versionRest, out result))
                                    {
                                        if (maxVersion < result)
                                        {
                                            maxVersion = result;
                                        }

                                        matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " TCU V" + connectedDeviceRequiredVersion + "." + maxVersion.ToString()));
                                    }
                                }
                            }

                            if (matchFile != null && matchFile.Trim() != "")
                            {
                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, "TCU");
                            }
                            else
                            {
                                wasOpen = InitiateDownloadProcessChecks(tunerName + " TCU V" + connectedDeviceRequiredVersion, "TCU", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                            }
                        }
                        else
                        {
                            wasOpen = InitiateDownloadProcessChecks(tunerName + " TCU V" + connectedDeviceRequiredVersion, "TCU", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                        }
                        break;
                    case 3: //CC                    
                        // Cam Control, ETC and Boost Control repeat the TCU steps with their own
                        // folder and kind text.
                        root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\Cam Control";

                        if (root != null && root != "" && Directory.Exists(root))
                        {
                            exeFiles = Directory.GetFiles(root, "*.exe").ToList();

                            exeFiles = exeFiles.Where(s => s.Contains(tunerName + " Cam Control V" + connectedDeviceRequiredVersion)).ToList();

                            double maxVersion = 0.0;

                            foreach (var item in exeFiles)
                            {
                                if (item.Contains(tunerName + " Cam Control V" + connectedDeviceRequiredVersion))
                                {
                                    string versionRest = Path.GetFileName(item).Replace(".exe", "").Replace((tunerName + " Cam Control V" + connectedDeviceRequiredVersion), "").Replace(" ", "").Replace(".", "");

                                    double result = 0.0;
                                    if (double.TryParse(versionRest, out result))
                                    {
                                        if (maxVersion < result)
                                        {
                                            maxVersion = result;
                                        }

                                        matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " Cam Control V" + connectedDeviceRequiredVersion + "." + maxVersion.ToString()));
                                    }
                                }
                            }

                            if (matchFile != null && matchFile.Trim() != "")
                            {
                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, "Cam Control");
                            }
                            else
                            {
                                wasOpen = InitiateDownloadProcessChecks(tunerName + " Cam Control V" + connectedDeviceRequiredVersion, "Cam Control", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                            }
                        }
                        else
                        {
                            wasOpen = InitiateDownloadProcessChecks(tunerName + " Cam Control V" + connectedDeviceRequiredVersion, "Cam Control", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                        }
                        break;
                    case 4: //ETC
                        root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\ETC";

                        if (root != null && root != "" && Directory.Exists(root))
                        {
                            exeFiles = Directory.GetFiles(root, "*.exe").ToList();

                            exeFiles = exeFiles.Where(s => s.Contains(tunerName + " ETC V" + connectedDeviceRequiredVersion)).ToList();

                            double maxVersion = 0.0;

                            foreach (var item in exeFiles)
                            {
                                if (item.Contains(tunerName + " ETC V" + connectedDeviceRequiredVersion))
                                {
                                    string versionRest = Path.GetFileName(item).Replace(".exe", "").Replace((tunerName + " ETC V" + connectedDeviceRequiredVersion), "").Replace(" ", "").Replace(".", "");

                                    double result = 0.0;
                                    if (double.TryParse(versionRest, out result))
                                    {
                                        if (maxVersion < result)
                                        {
                                            maxVersion = result;
                                        }

                                        matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " ETC V" + connectedDeviceRequiredVersion + "." + maxVersion.ToString()));
                                    }
                                }
                            }

                            if (matchFile != null && matchFile.Trim() != "")
                            {
                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, "ETC");
                            }
                            else
                            {
                                wasOpen = InitiateDownloadProcessChecks(tunerName + " ETC V" + connectedDeviceRequiredVersion, "ETC", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                            }
                        }
                        else
                        {
                            wasOpen = InitiateDownloadProcessChecks(tunerName + " ETC V" + connectedDeviceRequiredVersion, "ETC", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                        }
                        break;
                    case 6: //BC
                        root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\Boost Control";

                        if (root != null && root != "" && Directory.Exists(root))
                        {
                            exeFiles = Directory.GetFiles(root, "*.exe").ToList();

                            exeFiles = exeFiles.Where(s => s.Contains(tunerName + " Boost Control V" + connectedDeviceRequiredVersion)).ToList();

                            double maxVersion = 0.0;

                            foreach (var item in exeFiles)
                            {
                                if (item.Contains(tunerName + " Boost Control V" + connectedDeviceRequiredVersion))
                                {
                                    string versionRest = Path.GetFileName(item).Replace(".exe", "").Replace((tunerName + " Boost Control V" + connectedDeviceRequiredVersion), "").Replace(" ", "").Replace(".", "");

                                    double result = 0.0;
                                    if (double.TryParse(versionRest, out result))
                                    {
                                        if (maxVersion < result)
                                        {
                                            maxVersion = result;
                                        }

                                        matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " Boost Control V" + connectedDeviceRequiredVersion + "." + maxVersion.ToString()));
                                    }
                                }
                            }

                            if (matchFile != null && matchFile.Trim() != "")
                            {
                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, "Boost Control");
                            }
                            else
                            {
                                wasOpen = InitiateDownloadProcessChecks(tunerName + " Boost Control V" + connectedDeviceRequiredVersion, "Boost Control", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                            }
                        }
                        else
                        {
                            wasOpen = InitiateDownloadProcessChecks(tunerName + " Boost Control V" + connectedDeviceRequiredVersion, "Boost Control", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                        }
                        break;
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        // Release types 7 to 10 all use the Device Manager folder. Like the ECU
                        // branch, they start from the last base-name match.
                        root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\Device Manager";

                        if (root != null && root != "" && Directory.Exists(root))
                        {
                            exeFiles = Directory.GetFiles(root, "*.exe").ToList();
                            matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " Device Manager V" + connectedDeviceRequiredVersion));

                            double maxVersion = 0.0;

                            foreach (var item in exeFiles)
                            {
                                if (item.Contains(tunerName + " Device Manager V" + connectedDeviceRequiredVersion))
                                {
                                    string versionRest = Path.GetFileName(item).Replace(".exe", "").Replace((tunerName + " Device Manager V" + connectedDeviceRequiredVersion), "").Replace(" ", "").Replace(".", "");

                                    double result = 0.0;
                                    if (double.TryParse(versionRest, out result))
                                    {
                                        if (maxVersion < result)
                                        {
                                            maxVersion = result;
                                        }

                                        matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " Device Manager V" + connectedDeviceRequiredVersion + "." + maxVersion.ToString()));
                                    }
                                }
                            }

                            if (matchFile != null && matchFile.Trim() != "")
                            {
                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, "Device Manager");
                            }
                            else
                            {
                                wasOpen = InitiateDownloadProcessChecks(tunerName + " Device Manager V" + connectedDeviceRequiredVersion, "Device Manager", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                            }
                        }
                        else
                        {
                            wasOpen = InitiateDownloadProcessChecks(tunerName + " Device Manager V" + connectedDeviceRequiredVersion, "Device Manager", tunerName, connectedDeviceRequiredVersion, progressbarColor);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                // The full exception text, including the stack trace, is shown to the user, and
                // the method then returns false.
                MessageBox.Show(exp.ToString());
            }

            return wasOpen;
        }

        /// <summary>
        /// Reports whether a running process name contains name. It returns 0 when none does, 1
        /// when one does but its name does not contain latestVersion without ".exe", 2 when it
        /// does, and −1 when enumeration or the check throws. runningExeName gets the process name,
        /// without extension, when one is found, and "" otherwise. Example: name "X ECU V2" and
        /// latestVersion "X ECU V2.3.exe" give 1 if "X ECU V2.1" is running and 2 if "X ECU V2.3"
        /// is running.
        /// </summary>
        public static int IsProcessOpen(string name, string latestVersion, out string runningExeName)
        {
            int result = 0;

            runningExeName = "";

            try
            {
                // The match is a case-sensitive substring test on ProcessName, and when several
                // match, the last one in enumeration order is used.
                var process = Process.GetProcesses().ToList().LastOrDefault(s => { return s.ProcessName.Contains(name); });
                if (process != null)
                {
                    runningExeName = process.ProcessName;

                    result = 1;

                    // When a process was found, a null latestVersion throws here and the result
                    // becomes −1.
                    if (process.ProcessName.Contains(latestVersion.Replace(".exe", "")))
                    {
                        result = 2;
                    }
                }
            }
            catch
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Downloads an HTML directory listing and extracts folder or file names from its links
        /// with regular expressions. In folder mode each entry is returned as "/name", which is why
        /// callers test for "/" + tunerName; in file mode the bare file name is returned. Both are
        /// URL-unescaped. No matches give an empty list, while any download, match or substring
        /// failure gives null.
        /// </summary>
        public static List<string> ListDirectoryFolders(string url, bool dir)
        {
            List<string> resultList = new List<string>();

            try
            {
                // GetResponse throws for an error status, so that case ends in the catch with a
                // null result.
                using (HttpWebResponse response = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(url)).GetResponse())
                using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                {
                    string html = stream.ReadToEnd();

                    Regex reg = null;
                    if (dir)
                    {
                        // A folder link is any anchor that follows the text "dir"
                        // (case-insensitive). An optional http: or https: prefix is skipped and
                        // the rest of the href is captured.
                        reg = new Regex("dir.*?<a href=\"(http:|https:)?(?<dir>.*?)\"", RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        // A file link is an anchor directly preceded by a digit and a space; other
                        // anchors are ignored.
                        reg = new Regex("[0-9] <a href=\"(http:|https:)?(?<file>.*?)\"", RegexOptions.IgnoreCase);
                    }

                    MatchCollection matches = reg.Matches(html);
                    if (matches.Count > 0)
                    {
                        foreach (Match match in matches)
                        {
                            if (match.Success)
                            {
                                if (dir)
                                {
                                    string dv = match.Groups["dir"].ToString();
                                    // Drops the href's last character and keeps everything from
                                    // the last '/' on. "/a/b/Foo%20Bar/" becomes "/a/b/Foo%20Bar",
                                    // then "/Foo%20Bar", then "/Foo Bar" after unescaping. An href
                                    // with no '/' left throws, and the whole call returns null.
                                    dv = dv.Substring(0, dv.Length - 1);
                                    int p = dv.LastIndexOf('/');
                                    string dr = dv.Substring(p, dv.Length - p);
                                    resultList.Add(System.Uri.UnescapeDataString(dr));
                                }
                                else
                                {
                                    // File mode works on the whole match text, which ends with the
                                    // closing quote. From `5 <a href="/a/Foo/X%20ECU%20V2.3.zip"`
                                    // it takes everything after the last '/' except the final
                                    // character, giving "X%20ECU%20V2.3.zip", which unescapes to
                                    // "X ECU V2.3.zip".
                                    string dv = match.Value;
                                    int p = dv.LastIndexOf('/');
                                    string dr = dv.Substring(p + 1, dv.Length - (p + 2));
                                    resultList.Add(System.Uri.UnescapeDataString(dr));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                resultList = null;
            }

            return resultList;
        }

        /// <summary>
        /// Offers to fetch a missing app from the portal's brand listing, downloads it through
        /// DownloadDialog into the matching sibling folder, and opens it. The listing URL is opened
        /// first only to check that it can be reached, so an unreachable portal returns false
        /// without a prompt. After the user agrees, the method needs a "/tunerName" folder, at
        /// least one .zip inside it, and a .zip whose name contains requiredApplicationName.
        /// Failing any of these steps shows error codes 1, 2, 3 or 4. Declining or cancelling
        /// returns false.
        /// </summary>
        public static bool InitiateDownloadProcessChecks(string requiredApplicationName, string requiredApplicaitonDir, string tunerName, string connectedDeviceRequiredVersion, SolidColorBrush progressbarColor)
        {
            bool wasOpen = false;

            try
            {
                // The listing root is fixed here. Tuner folders sit directly under it, with the
                // zips inside them.
                string url = "https://portal.example/Portal/brand/";

                using (WebClient wc = new WebClient())
                {
                    // The stream is opened but never read; it only has to succeed before the user
                    // is asked.
                    using (var stream = wc.OpenRead(url))
                    {
                        // The prompt is owned by the main window, so it stays in front of that
                        // window.
                        var mess = MessageBox.Show(Application.Current.MainWindow, "The connected device requires the " + requiredApplicationName + " application. Do you want to download it from the web?", "Download Confrimation", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (mess == MessageBoxResult.Yes)
                        {
                            string root = AppDomain.CurrentDomain.BaseDirectory.ToString();

                            var result = ListDirectoryFolders(url, true);
                            if (result != null && result.Count > 0)
                            {
                                if (result.Contains("/" + tunerName))
                                {
                                    var files = ListDirectoryFolders(url + tunerName + "/", false);
                                    // Only .zip names are kept. A null file listing throws here,
                                    // and the method returns false with no message.
                                    files = files.FindAll(x => x.Contains(".zip"));
                                    if (files != null && files.Count > 0)
                                    {
                                        // The last matching zip in listing order is taken as the
                                        // latest, so the choice follows the server's order, not a
                                        // version comparison.
                                        string latestVersion = files.LastOrDefault(s => s.Contains(requiredApplicationName));
                                        if (latestVersion != null && latestVersion.Trim() != "")
                                        {
                                            // The target folder is the sibling of this app's
                                            // folder named after the app kind. It is created if
                                            // missing so the download has somewhere to go.
                                            root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\" + requiredApplicaitonDir;

                                            if (root != null && root != "" && !Directory.Exists(root))
                                            {
                                                Directory.CreateDirectory(root);
                                            }

                                            // DownloadDialog gets the full zip URL, the zip name
                                            // (passed twice), the target folder name and the
                                            // progress-bar colour.
                                            DownloadDialog downloadDialogBox = new DownloadDialog(url + tunerName + "/" + latestVersion, latestVersion, requiredApplicaitonDir, latestVersion, progressbarColor);

                                            // Only a true dialog result allows the launch that
                                            // follows.
                                            if (downloadDialogBox.ShowDialog() == true)
                                            {
                                                root = AppDomain.CurrentDomain.BaseDirectory.ToString();
                                                root = Directory.GetParent(root.Remove(root.Length - 1, 1))?.ToString() + "\\" + requiredApplicaitonDir;

                                                // Rescans the folder after the download and takes
                                                // the last exe containing "<tuner> <kind>
                                                // V<version>", with no highest-suffix search. If
                                                // none matches, matchFile is null and
                                                // OpenApplication ends up returning false.
                                                var exeFiles = Directory.GetFiles(root, "*.exe").ToList();
                                                var matchFile = exeFiles.LastOrDefault(s => s.Contains(tunerName + " " + requiredApplicaitonDir + " V" + connectedDeviceRequiredVersion));

                                                wasOpen = OpenApplication(tunerName, connectedDeviceRequiredVersion, matchFile, requiredApplicaitonDir);
                                            }
                                        }
                                        else
                                        {
                                            // Code 4: zips exist, but none contains the required
                                            // application name.
                                            MessageBox.Show(Application.Current.MainWindow, "The required application is not available for download. Please contact your manufacturer!" + Environment.NewLine + Environment.NewLine + "Error code: 4", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        }
                                    }
                                    else
                                    {
                                        // Code 3: the tuner folder holds no .zip files.
                                        MessageBox.Show(Application.Current.MainWindow, "The required application is not available for download. Please contact your manufacturer!" + Environment.NewLine + Environment.NewLine + "Error code: 3", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    }
                                }
                                else
                                {
                                    // Code 2: the listing loaded but has no folder named after the
                                    // tuner.
                                    MessageBox.Show(Application.Current.MainWindow, "The required application is not available for download. Please contact your manufacturer!" + Environment.NewLine + Environment.NewLine + "Error code: 2", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                            }
                            else
                            {
                                // Code 1: the folder listing failed or came back empty.
                                MessageBox.Show(Application.Current.MainWindow, "The required application is not available for download. Please contact your manufacturer!" + Environment.NewLine + Environment.NewLine + "Error code: 1", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                wasOpen = false;
            }

            return wasOpen;
        }

        /// <summary>
        /// Decides what to do with a found executable, based on whether its app family is already
        /// running. If nothing is running, it asks to launch match; on Yes it starts it and exits
        /// this process. If an older version or the exact version is already running, it tells the
        /// user and exits. Environment.Exit(0) ends the process, so in those branches the method
        /// never returns. Callers get false back after a No, an error or a −1 status.
        /// </summary>
        public static bool OpenApplication(string tunerName, string connectedDeviceRequiredVersion, string match, string requiredApplication)
        {
            bool wasOpen = false;

            string runningExeName = "";

            try
            {
                // The family name "<tuner> <kind> V<version>" is matched against running
                // processes, and match's file name is the exact version to compare against.
                // GetFileName keeps only the text after any path separator in the name.
                switch (IsProcessOpen(Path.GetFileName(Path.GetFileName(tunerName + " " + requiredApplication + " V" + connectedDeviceRequiredVersion)), Path.GetFileName(match), out runningExeName))
                {
                    case 0:
                        // The prompt warns that this app will close, because a Yes ends it right
                        // after Process.Start.
                        var mess = MessageBox.Show(Application.Current.MainWindow, "The connected device requires the " + Path.GetFileNameWithoutExtension(match) + " application. Do you want to open the application? Please note that the currenct application will close automatically!", "Auto Open Action", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (mess == MessageBoxResult.Yes)
                        {
                            Process.Start(match);

                            wasOpen = true;

                            Environment.Exit(0);
                        }
                        break;
                    case 1:
                        // Status 1: a different version of the family is running. The user is
                        // told, and this app exits without starting anything.
                        MessageBox.Show(runningExeName + " is already running but it is not the latest version. Please open the latest version (" + Path.GetFileNameWithoutExtension(match) + ") or continue with the older version. This application will now close!", "Already Running", MessageBoxButton.OK, MessageBoxImage.Warning);

                        wasOpen = true;

                        Environment.Exit(0);
                        break;
                    case 2:
                        // Status 2: the exact version is already running, so this app simply
                        // exits.
                        MessageBox.Show("The required application is already running. This application will now close!", "Already Running", MessageBoxButton.OK, MessageBoxImage.Information);

                        wasOpen = true;

                        Environment.Exit(0);
                        break;
                    // A −1 from IsProcessOpen (an error during the check) lands here, so nothing
                    // is launched.
                    default:
                        wasOpen = false;
                        break;
                }
            }
            catch
            {
                wasOpen = false;
            }

            return wasOpen;
        }

        #endregion
    }
}
