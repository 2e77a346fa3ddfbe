// Stand-in for the Infragistics Excel document library (Infragistics.Documents.Excel), which is
// not served on NuGet: the cell format, its font and fill, and their values, with only the
// members TuningLibrary.BL calls. ClosedXML holds the style.
using System.Drawing;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public enum ExcelDefaultableBoolean
    {
        Default,
        True,
        False
    }

    public enum FontUnderlineStyle
    {
        None,
        Single
    }

    public enum HorizontalCellAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Only None and Thin exist here, and only Thin writes a line. The library's enumeration also
    /// has thicker, dashed, dotted and double styles.
    /// </summary>
    public enum CellBorderLineStyle
    {
        None,
        Thin
    }

    public class CellFill
    {
        private CellFill(Color color)
        {
            this.Color = color;
        }

        internal Color Color { get; private set; }

        public static CellFill CreateSolidFill(Color color)
        {
            return new CellFill(color);
        }
    }

    public interface IWorkbookFont
    {
        string Name { set; }

        /// <summary>
        /// In twentieths of a point.
        /// </summary>
        int Height { set; }

        ExcelDefaultableBoolean Bold { set; }

        FontUnderlineStyle UnderlineStyle { set; }
    }

    /// <summary>
    /// The format of a cell, a column, a merged region or the normal style. It writes every style
    /// it is given.
    /// </summary>
    public class WorksheetCellFormat
    {
        private readonly IXLStyle[] styles;

        internal WorksheetCellFormat(params IXLStyle[] styles)
        {
            this.styles = styles;
        }

        /// <summary>
        /// Each read makes a new write-only wrapper over the same styles, so nothing set through it
        /// can be read back. In the library, the font's properties can also be read.
        /// </summary>
        public IWorkbookFont Font
        {
            get { return new WorkbookFont(this.styles); }
        }

        public CellFill Fill
        {
            set
            {
                foreach (IXLStyle style in this.styles)
                {
                    style.Fill.SetBackgroundColor(XLColor.FromColor(value.Color));
                }
            }
        }

        public HorizontalCellAlignment Alignment
        {
            set
            {
                XLAlignmentHorizontalValues horizontal = value == HorizontalCellAlignment.Left ? XLAlignmentHorizontalValues.Left
                    : value == HorizontalCellAlignment.Center ? XLAlignmentHorizontalValues.Center
                    : value == HorizontalCellAlignment.Right ? XLAlignmentHorizontalValues.Right
                    : XLAlignmentHorizontalValues.General;

                foreach (IXLStyle style in this.styles)
                {
                    style.Alignment.Horizontal = horizontal;
                }
            }
        }

        public CellBorderLineStyle LeftBorderStyle
        {
            set { this.SetBorder(value, (border, line) => border.LeftBorder = line); }
        }

        public CellBorderLineStyle RightBorderStyle
        {
            set { this.SetBorder(value, (border, line) => border.RightBorder = line); }
        }

        public CellBorderLineStyle TopBorderStyle
        {
            set { this.SetBorder(value, (border, line) => border.TopBorder = line); }
        }

        public CellBorderLineStyle BottomBorderStyle
        {
            set { this.SetBorder(value, (border, line) => border.BottomBorder = line); }
        }

        private void SetBorder(CellBorderLineStyle value, System.Action<IXLBorder, XLBorderStyleValues> set)
        {
            foreach (IXLStyle style in this.styles)
            {
                set(style.Border, value == CellBorderLineStyle.Thin ? XLBorderStyleValues.Thin : XLBorderStyleValues.None);
            }
        }

        private class WorkbookFont : IWorkbookFont
        {
            private readonly IXLStyle[] styles;

            public WorkbookFont(IXLStyle[] styles)
            {
                this.styles = styles;
            }

            public string Name
            {
                set
                {
                    foreach (IXLStyle style in this.styles)
                    {
                        style.Font.FontName = value;
                    }
                }
            }

            public int Height
            {
                set
                {
                    foreach (IXLStyle style in this.styles)
                    {
                        style.Font.FontSize = value / 20.0;
                    }
                }
            }

            public ExcelDefaultableBoolean Bold
            {
                set
                {
                    foreach (IXLStyle style in this.styles)
                    {
                        // ExcelDefaultableBoolean.Default is written as not bold here. In the
                        // library, Default leaves the value to the parent or default style.
                        style.Font.Bold = value == ExcelDefaultableBoolean.True;
                    }
                }
            }

            public FontUnderlineStyle UnderlineStyle
            {
                set
                {
                    foreach (IXLStyle style in this.styles)
                    {
                        style.Font.Underline = value == FontUnderlineStyle.Single ? XLFontUnderlineValues.Single : XLFontUnderlineValues.None;
                    }
                }
            }
        }
    }
}
