// Stand-in for the Infragistics Excel document library (Infragistics.Documents.Excel), which is
// not served on NuGet: the workbook, its worksheets and its normal style, with only the members
// TuningLibrary.BL calls. ClosedXML reads and writes the xlsx file.
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat
    {
        Excel2007
    }

    public class Workbook
    {
        private readonly XLWorkbook workbook;

        public Workbook()
            : this(new XLWorkbook())
        {
        }

        private Workbook(XLWorkbook workbook)
        {
            this.workbook = workbook;
            this.Worksheets = new WorksheetCollection(workbook);
            this.Styles = new WorkbookStyleCollection(workbook);
        }

        public WorksheetCollection Worksheets { get; private set; }

        public WorkbookStyleCollection Styles { get; private set; }

        /// <summary>
        /// ClosedXML writes only the Excel 2007 (xlsx) format, the one format there is here.
        /// </summary>
        public void SetCurrentFormat(WorkbookFormat format)
        {
        }

        public void Save(Stream stream)
        {
            this.workbook.SaveAs(stream);
        }

        public static Workbook Load(Stream stream)
        {
            return new Workbook(new XLWorkbook(stream));
        }
    }

    public class WorksheetCollection
    {
        private readonly XLWorkbook workbook;

        internal WorksheetCollection(XLWorkbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>
        /// The worksheet at a 0-based index.
        /// </summary>
        public Worksheet this[int index]
        {
            get { return new Worksheet(this.workbook.Worksheet(index + 1)); }
        }

        public Worksheet Add(string name)
        {
            return new Worksheet(this.workbook.Worksheets.Add(name));
        }
    }

    public class WorkbookStyleCollection
    {
        internal WorkbookStyleCollection(XLWorkbook workbook)
        {
            this.NormalStyle = new WorkbookStyle(workbook);
        }

        /// <summary>
        /// The style every cell starts from.
        /// </summary>
        public WorkbookStyle NormalStyle { get; private set; }
    }

    public class WorkbookStyle
    {
        private readonly XLWorkbook workbook;

        internal WorkbookStyle(XLWorkbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>
        /// A change is made to the workbook's default style and to every worksheet it holds, so
        /// that it reaches the cells of worksheets added before it too.
        /// </summary>
        public WorksheetCellFormat StyleFormat
        {
            get { return new WorksheetCellFormat(new[] { this.workbook.Style }.Concat(this.workbook.Worksheets.Select(w => w.Style)).ToArray()); }
        }
    }
}
