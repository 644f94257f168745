// Stand-in for Microsoft.Office.Interop.Excel: the types and members that src/ calls, declared only. Under Mono,
// Marshal.ReleaseComObject, which src/ calls on every Excel object, throws for anything that is not a real COM
// object, so no stand-in object can carry the Excel jobs; ApplicationClass fails as COM activation does on a
// machine without Excel.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlExclusive
    }

    public enum XlHAlign
    {
        xlHAlignCenter
    }

    public enum XlLineStyle
    {
        xlContinuous
    }

    public enum XlBorderWeight
    {
        xlThin,
        xlThick
    }

    public enum XlColorIndex
    {
        xlColorIndexAutomatic
    }

    public interface Application
    {
        bool Visible { set; }

        Workbooks Workbooks { get; }

        void Quit();
    }

    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            throw new COMException("Microsoft Excel is not installed on this machine.");
        }

        public bool Visible
        {
            set { throw new NotSupportedException(); }
        }

        public Workbooks Workbooks
        {
            get { throw new NotSupportedException(); }
        }

        public void Quit()
        {
            throw new NotSupportedException();
        }
    }

    public interface Workbooks
    {
        Workbook Add(object Template);
    }

    public interface Workbook
    {
        Sheets Worksheets { get; }

        void Close(object SaveChanges, object Unused1, object Unused2);

        void SaveAs(object Filename, object Unused1, object Unused2, object Unused3, object Unused4, object Unused5,
            XlSaveAsAccessMode AccessMode, object Unused6, object Unused7, object Unused8, object Unused9, object Unused10);
    }

    public interface Sheets
    {
        object get_Item(object Index);
    }

    public interface Worksheet
    {
        Range Cells { get; }

        Range Columns { get; }

        Range get_Range(object Cell1, object Cell2);
    }

    public interface Range
    {
        object this[object RowIndex, object ColumnIndex] { get; set; }

        object HorizontalAlignment { set; }

        Interior Interior { get; }

        Borders Borders { get; }

        Font Font { get; }

        object AutoFit();

        object BorderAround(object LineStyle, XlBorderWeight Weight, XlColorIndex ColorIndex, object Color);

        object Merge(object Unused);

        object get_Value(object Unused);
    }

    public interface Interior
    {
        object Color { set; }
    }

    public interface Borders
    {
        object LineStyle { set; }

        object Weight { set; }
    }

    public interface Font
    {
        object Italic { set; }
    }
}
