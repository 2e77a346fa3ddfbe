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
        string Name { get; set; }

        /// <summary>
        /// In twentieths of a point.
        /// </summary>
        int Height { get; set; }

        ExcelDefaultableBoolean Bold { get; set; }

        FontUnderlineStyle UnderlineStyle { get; set; }
    }

    /// <summary>
    /// The format of a cell, a column, a merged region or the normal style. It reads the first
    /// style it is given and writes them all.
    /// </summary>
    public class WorksheetCellFormat
    {
        private readonly IXLStyle[] styles;

        internal WorksheetCellFormat(params IXLStyle[] styles)
        {
            this.styles = styles;
        }

        public IWorkbookFont Font
        {
            get { return new WorkbookFont(this.styles); }
        }

        public CellFill Fill
        {
            get { return CellFill.CreateSolidFill(this.styles[0].Fill.BackgroundColor.Color); }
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
            get
            {
                switch (this.styles[0].Alignment.Horizontal)
                {
                    case XLAlignmentHorizontalValues.Left:
                        return HorizontalCellAlignment.Left;
                    case XLAlignmentHorizontalValues.Center:
                        return HorizontalCellAlignment.Center;
                    case XLAlignmentHorizontalValues.Right:
                        return HorizontalCellAlignment.Right;
                    default:
                        return HorizontalCellAlignment.General;
                }
            }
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
            get { return ToLineStyle(this.styles[0].Border.LeftBorder); }
            set { this.SetBorder(value, (border, line) => border.LeftBorder = line); }
        }

        public CellBorderLineStyle RightBorderStyle
        {
            get { return ToLineStyle(this.styles[0].Border.RightBorder); }
            set { this.SetBorder(value, (border, line) => border.RightBorder = line); }
        }

        public CellBorderLineStyle TopBorderStyle
        {
            get { return ToLineStyle(this.styles[0].Border.TopBorder); }
            set { this.SetBorder(value, (border, line) => border.TopBorder = line); }
        }

        public CellBorderLineStyle BottomBorderStyle
        {
            get { return ToLineStyle(this.styles[0].Border.BottomBorder); }
            set { this.SetBorder(value, (border, line) => border.BottomBorder = line); }
        }

        private static CellBorderLineStyle ToLineStyle(XLBorderStyleValues line)
        {
            return line == XLBorderStyleValues.Thin ? CellBorderLineStyle.Thin : CellBorderLineStyle.None;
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
                get { return this.styles[0].Font.FontName; }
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
                get { return (int)(this.styles[0].Font.FontSize * 20); }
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
                get { return this.styles[0].Font.Bold ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False; }
                set
                {
                    foreach (IXLStyle style in this.styles)
                    {
                        style.Font.Bold = value == ExcelDefaultableBoolean.True;
                    }
                }
            }

            public FontUnderlineStyle UnderlineStyle
            {
                get { return this.styles[0].Font.Underline == XLFontUnderlineValues.Single ? FontUnderlineStyle.Single : FontUnderlineStyle.None; }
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
