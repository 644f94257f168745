/*
 * Exposes the document builders to COM callers through ITableBuilder. Each call constructs a fresh
 * creator and runs Create with the given CSV text and output path.
 */
using System;
using System.IO;


using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;

using LumenWorks.Framework.IO.Csv;

using System.Runtime.InteropServices;

namespace Helpers
{
    [ComVisible(true)]
    [Guid("76304AF4-26A6-4E06-961F-7732E34524D5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITableBuilder
    {
        void AtomPercentTableSummaryFromCSV(string content, string WordFile);

        void PeakFitSummaryFromCSV(string content, string WordFile);

        void SaveAsExcelFile(string content, string fileName);
    }



    public class TableBuilder : ITableBuilder
    {
        [ComVisible(true)]
        public void PeakFitSummaryFromCSV(string csvData, string filePath)
        {
            // Writes an Excel workbook despite the interface's parameter name. The true or false
            // result of Create is discarded, so COM callers learn of failures only through message
            // boxes.
            new PeakFitTableSummary().Create(csvData, filePath);
        }

        [ComVisible(true)]
        public void AtomPercentTableSummaryFromCSV(string csvData, string filePath)
        {
            new AtomPercentTableSummary().Create(csvData, filePath);
        }

        [ComVisible(true)]
        public void SaveAsExcelFile(string content, string fileName)
        {
            new ExcelDocCreator().Create(content, fileName);
        }
    }
}
