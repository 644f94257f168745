/*
 * Writes CSV text into a new hidden Excel workbook and saves it, with one CSV record per worksheet
 * row. Create runs CreateDocument, FillDocWithData and SaveDocument in that order under an en-US
 * thread culture. Subclasses override the fill step and share the oWorkbook and oMissing fields.
 * Cleanup quits Excel whether SaveDocument ran, the fill failed, or CreateDocument failed after
 * Excel started.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;

using LumenWorks.Framework.IO.Csv;

using Excel = Microsoft.Office.Interop.Excel;

namespace Helpers
{
    class ExcelDocCreator
    {
        private Excel.Application oExcel;

        protected Excel.Workbook oWorkbook;

        /// <summary>
        /// Passed for omitted optional COM arguments, both here and in subclasses.
        /// </summary>
        protected object oMissing = System.Reflection.Missing.Value;

        public ExcelDocCreator()
        {
        }

        public virtual bool Create(string csvData, string filePath)
        {
            // I need the culture to be en-US because of the CsvReader.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            bool retValue = false;
            // Each step runs only if the one before succeeded, so a failed fill skips saving, and
            // Excel is then closed here.
            if (CreateDocument() == true)
            {
                if (FillDocWithData(csvData) == true)
                {
                    retValue = SaveDocument(filePath);
                }
                else
                {
                    Cleanup();
                }
            }

            // Revert back to the original culture
            Thread.CurrentThread.CurrentCulture = originalCulture;

            // Runs after Cleanup, so COM wrappers that were never released explicitly can be
            // collected once Excel has quit.
            GC.Collect();

            return retValue;
        }

        protected virtual void Cleanup()
        {
            object oMissing = System.Reflection.Missing.Value;

            if (oWorkbook != null)
            {
                // Closed with all optional arguments omitted, and its wrapper is released before
                // Excel itself quits.
                oWorkbook.Close(oMissing, oMissing, oMissing);
                Marshal.ReleaseComObject(oWorkbook);
            }

            if (oExcel != null)
            {
                oExcel.Quit();
                Marshal.ReleaseComObject(oExcel);
                // Nulled so that a second Cleanup call skips the quit.
                oExcel = null;
            }
        }

        protected virtual bool CreateDocument()
        {
            object oMissing = System.Reflection.Missing.Value;

            try
            {

                oExcel = new Excel.ApplicationClass();

                oExcel.Visible = false;

                Excel.Workbooks workbooks = oExcel.Workbooks;

                oWorkbook = workbooks.Add(oMissing);

                // The Workbooks collection is needed only to add the workbook, so its wrapper is
                // released at once.
                Marshal.ReleaseComObject(workbooks);
                workbooks = null;
            }
            catch (Exception ex)
            {
                Cleanup();

                MessageBox.Show(ex.Message);

                return false;
            }
            return true;

        }

        protected virtual bool FillDocWithData(string csvData)
        {
            int rowIndex = 0;
            Excel.Worksheet oWs = null;

            try
            {
                // hasHeaders is false, so the first CSV line is written as data into row 1.
                using (CsvReader csv = new CsvReader(new StringReader(csvData), false))
                {
                    // Blank lines are kept as records and short records are padded with empty
                    // fields. Each CSV line therefore maps to one sheet row, and every field read
                    // returns a value.
                    csv.SkipEmptyLines = false;
                    csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

                    Excel.Sheets oSheets = oWorkbook.Worksheets;
                    oWs = (Excel.Worksheet)oSheets.get_Item(1);

                    Marshal.ReleaseComObject(oSheets);


                    while (csv.ReadNextRecord())
                    {
                        for (int i = 0; i < csv.FieldCount; ++i)
                        {
                            string value = csv[i];

                            Excel.Range range = oWs.Cells;
                            // Excel rows and columns are 1-based, so field 2 of record 0 lands in
                            // row 1, column 3.
                            range[rowIndex + 1, i + 1] = value ?? string.Empty;

                            Marshal.ReleaseComObject(range);
                        }
                        ++rowIndex;
                    }

                    Excel.Range columns = oWs.Columns;
                    columns.AutoFit();
                    Marshal.ReleaseComObject(columns);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            finally
            {
                // Released in finally, so the worksheet wrapper is freed even when a cell write
                // throws.
                if (oWs != null) Marshal.ReleaseComObject(oWs);
            }
            return true;

        }

        protected virtual bool SaveDocument(string path)
        {
            object oPath = path;
            object oMissing = System.Reflection.Missing.Value;
            bool retValue = true;

            try
            {

                // Only the path and exclusive access mode are given; the file format and the other
                // settings fall back to Excel's defaults.
                oWorkbook.SaveAs(oPath, oMissing, oMissing, oMissing,
                                    oMissing, oMissing, Excel.XlSaveAsAccessMode.xlExclusive,
                                    oMissing, oMissing, oMissing, oMissing, oMissing);

            }
            catch (Exception ex)
            {
                MessageBox.Show("SaveDocument: " + ex.Message);
                retValue = false;
            }
            finally
            {
                // Quits Excel whether or not the save succeeded, so nothing after this may use
                // oWorkbook.
                Cleanup();
            }
            return retValue;
        }
    }
}
