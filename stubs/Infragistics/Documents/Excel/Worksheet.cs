// Stand-in for the Infragistics Excel document library (Infragistics.Documents.Excel), which is
// not served on NuGet: a worksheet's rows, cells, columns and merged regions, with only the
// members TuningLibrary.BL calls. Indexes count from 0; ClosedXML's count from 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public class Worksheet
    {
        internal Worksheet(IXLWorksheet worksheet)
        {
            this.Rows = new WorksheetRowCollection(worksheet);
            this.Columns = new WorksheetColumnCollection(worksheet);
            this.MergedCellsRegions = new WorksheetMergedCellsRegionCollection(worksheet);
        }

        public WorksheetRowCollection Rows { get; private set; }

        public WorksheetColumnCollection Columns { get; private set; }

        public WorksheetMergedCellsRegionCollection MergedCellsRegions { get; private set; }
    }

    /// <summary>
    /// Indexing reaches any row; enumerating gives only the rows that hold something, in order.
    /// </summary>
    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly IXLWorksheet worksheet;

        internal WorksheetRowCollection(IXLWorksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public WorksheetRow this[int index]
        {
            get { return new WorksheetRow(this.worksheet.Row(index + 1)); }
        }

        public IEnumerator<WorksheetRow> GetEnumerator()
        {
            return this.worksheet.RowsUsed().Select(r => new WorksheetRow(r)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class WorksheetRow
    {
        internal WorksheetRow(IXLRow row)
        {
            this.Cells = new WorksheetCellCollection(row);
        }

        public WorksheetCellCollection Cells { get; private set; }
    }

    /// <summary>
    /// Indexing reaches any cell of the row; enumerating gives only the cells that hold
    /// something, in order.
    /// </summary>
    public class WorksheetCellCollection : IEnumerable<WorksheetCell>
    {
        private readonly IXLRow row;

        internal WorksheetCellCollection(IXLRow row)
        {
            this.row = row;
        }

        public WorksheetCell this[int index]
        {
            get { return new WorksheetCell(this.row.Cell(index + 1)); }
        }

        public IEnumerator<WorksheetCell> GetEnumerator()
        {
            return this.row.CellsUsed().Select(c => new WorksheetCell(c)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class WorksheetCell
    {
        private readonly IXLCell cell;

        internal WorksheetCell(IXLCell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// Null for an empty cell, else the string, double, bool or DateTime it holds.
        /// </summary>
        public object Value
        {
            get { return CellValues.ToObject(this.cell.Value); }
            set { this.cell.Value = XLCellValue.FromObject(value); }
        }

        public WorksheetCellFormat CellFormat
        {
            get { return new WorksheetCellFormat(this.cell.Style); }
        }
    }

    public class WorksheetColumnCollection
    {
        private readonly IXLWorksheet worksheet;

        internal WorksheetColumnCollection(IXLWorksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public WorksheetColumn this[int index]
        {
            get { return new WorksheetColumn(this.worksheet.Column(index + 1)); }
        }
    }

    public class WorksheetColumn
    {
        private readonly IXLColumn column;

        internal WorksheetColumn(IXLColumn column)
        {
            this.column = column;
        }

        /// <summary>
        /// In 256ths of the width of a character of the normal font.
        /// </summary>
        public int Width
        {
            set { this.column.Width = value / 256.0; }
        }

        public WorksheetCellFormat CellFormat
        {
            get { return new WorksheetCellFormat(this.column.Style); }
        }
    }

    public class WorksheetMergedCellsRegionCollection
    {
        private readonly IXLWorksheet worksheet;

        internal WorksheetMergedCellsRegionCollection(IXLWorksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public WorksheetMergedCellsRegion Add(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            IXLRange range = this.worksheet.Range(firstRow + 1, firstColumn + 1, lastRow + 1, lastColumn + 1);
            range.Merge();

            return new WorksheetMergedCellsRegion(range);
        }
    }

    /// <summary>
    /// A merged region shows the value of its top left cell.
    /// </summary>
    public class WorksheetMergedCellsRegion
    {
        private readonly IXLRange range;

        internal WorksheetMergedCellsRegion(IXLRange range)
        {
            this.range = range;
        }

        public object Value
        {
            set { this.range.FirstCell().Value = XLCellValue.FromObject(value); }
        }

        public WorksheetCellFormat CellFormat
        {
            get { return new WorksheetCellFormat(this.range.Style); }
        }
    }

    internal static class CellValues
    {
        public static object ToObject(XLCellValue value)
        {
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Number:
                    return value.GetNumber();
                case XLDataType.DateTime:
                    return value.GetDateTime();
                default:
                    return value.ToString();
            }
        }
    }
}
