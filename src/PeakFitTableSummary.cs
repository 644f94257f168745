/*
 * Builds a formatted Excel summary from CSV text by overriding the fill step of ExcelDocCreator.
 * The fill writes every record into the first worksheet, then FormatWorksheet styles it. Row 1
 * holds group headers from column 4 on, rows 2 and 3 get a dark header style, columns 1 to 3 are
 * outlined separately, and rows from 4 down are banded. GetRange and GetElementColumns read the
 * oWorksheet and colCount fields, so they only work during FormatWorksheet.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;

using LumenWorks.Framework.IO.Csv;

using Excel = Microsoft.Office.Interop.Excel;
using System.Drawing;


namespace Helpers
{
    class PeakFitTableSummary : ExcelDocCreator
    {

        /// <summary>
        /// Set by FillDocWithData and read by every formatting helper; its wrapper is released once
        /// formatting ends.
        /// </summary>
        private Excel.Worksheet oWorksheet;
        /// <summary>
        /// Copied in FormatWorksheet before GetElementColumns uses it as the last column.
        /// </summary>
        private int colCount;

        public PeakFitTableSummary()
        {
        }

        protected override bool FillDocWithData(string csvData)
        {
            int rowIndex = 0;

            try
            {
                using (CsvReader csv = new CsvReader(new System.IO.StringReader(csvData), false))
                {
                    Excel.Sheets oSheets = oWorkbook.Worksheets;
                    oWorksheet = (Excel.Worksheet)oSheets.get_Item(1);

                    Marshal.ReleaseComObject(oSheets);
                    oSheets = null;

                    while (csv.ReadNextRecord())
                    {
                        for (int i = 0; i < csv.FieldCount; ++i)
                        {
                            string value = csv[i];

                            Excel.Range range = oWorksheet.Cells;
                            range[rowIndex + 1, i + 1] = value;

                            Marshal.ReleaseComObject(range);
                        }
                        ++rowIndex;
                    }

                    // After the loop, rowIndex is the number of rows written and FieldCount is the
                    // record width.
                    FormatWorksheet(rowIndex, csv.FieldCount);

                    Marshal.ReleaseComObject(oWorksheet);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }

        private int XLColor(Color color)
        {
            // Interior.Color takes an OLE color value, which ColorTranslator.ToOle produces from a
            // .NET Color.
            return System.Drawing.ColorTranslator.ToOle(color);
        }

        /// <summary>
        /// Assumes 1-based indexing and inclusive ranges.
        /// </summary>
        private Excel.Range GetRange(int cell1Row, int cell1Column, int cell2Row, int cell2Column)
        {
            Excel.Range range = oWorksheet.Cells;
            object cell;
            cell = range[cell1Row, cell1Column];
            object cell2 = range[cell2Row, cell2Column];
            // The corner cells are released once the spanning range exists; the caller must
            // release the returned range.
            Excel.Range retRange = oWorksheet.get_Range(cell, cell2);
            Marshal.ReleaseComObject(cell);
            Marshal.ReleaseComObject(cell2);

            Marshal.ReleaseComObject(range);
            return retRange;
        }

        private void SetColor(Excel.Range range, Color color)
        {
            Excel.Interior RangeInterior = range.Interior;
            RangeInterior.Color = XLColor(color);
            Marshal.ReleaseComObject(RangeInterior);
        }

        private void FormatWorksheet(int rowCount, int nColCount)
        {
            colCount = nColCount;
            Excel.Range columns = oWorksheet.Columns;
            columns.AutoFit();
            Marshal.ReleaseComObject(columns);

            // Column headers
            Excel.Range range = GetRange(1, 4, 1, colCount);
            // Covers row 1 from column 4 to the last column, so row 1 of columns 1 to 3 stays
            // unfilled.
            range.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            SetColor(range, Color.LightGray);
            Marshal.ReleaseComObject(range);

            // Whole table
            range = GetRange(2, 1, rowCount, colCount);
            range.BorderAround(Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThick,
                Excel.XlColorIndex.xlColorIndexAutomatic, oMissing);
            range.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            Marshal.ReleaseComObject(range);

            // Rows from 3 down get a thin grid and beige fill, and later steps repaint some of
            // these rows.
            range = GetRange(3, 1, rowCount, colCount);
            range.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
            range.Borders.Weight = Excel.XlBorderWeight.xlThin;
            SetColor(range, Color.Beige);
            Marshal.ReleaseComObject(range);

            // Columns 1, 2 and 3 each get their own thick outline from row 2 to the last row.
            for (int i = 1; i < 4; ++i)
            {
                range = GetRange(2, i, rowCount, i);
                range.BorderAround(Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThick,
                    Excel.XlColorIndex.xlColorIndexAutomatic, oMissing);
                Marshal.ReleaseComObject(range);
            }

            // i addresses sheet row i + 1, with offset k = i - 3. Odd k makes rows 5, 7, 9 italic,
            // and odd k / 2 paints rows 6, 7, 10, 11 navajo white. This gives beige and navajo
            // bands two rows tall.
            for (int i = 3; i < rowCount; ++i)
            {
                range = GetRange(i + 1, 1, i + 1, colCount);
                if ((i - 3) % 2 == 1) range.Font.Italic = true;
                if ((i - 3) / 2 % 2 == 1) SetColor(range, Color.NavajoWhite);
                Marshal.ReleaseComObject(range);
            }

            // Runs after the beige fill, so rows 2 and 3 end up dark gray.
            for (int i = 2; i < 4; ++i)
            {
                range = GetRange(i, 1, i, colCount);
                range.BorderAround(Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThick,
                    Excel.XlColorIndex.xlColorIndexAutomatic, oMissing);
                SetColor(range, Color.DarkGray);
                Marshal.ReleaseComObject(range);
            }


            int start;
            int end;
            int n = 0;

            // Headers at columns 4 and 7 with 9 columns give groups 4–6 and 7–9, and n = 2 returns
            // -1. Each group is outlined over all rows, and its row 1 and row 2 cells are merged.
            while (true)
            {
                GetElementColumns(n, out start, out end);
                if (start == -1) break;
                range = GetRange(1, start, rowCount, end);
                range.BorderAround(Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThick,
                    Excel.XlColorIndex.xlColorIndexAutomatic, oMissing);
                Marshal.ReleaseComObject(range);

                range = GetRange(1, start, 1, end);
                range.Merge(oMissing);
                Marshal.ReleaseComObject(range);

                range = GetRange(2, start, 2, end);
                range.Merge(oMissing);
                Marshal.ReleaseComObject(range);

                ++n;
            }
        }

        /// <summary>
        /// Counts non-empty row-1 cells from column 4 on; the index-th one starts the group. The
        /// group ends just before the next non-empty header, or at colCount. Both outputs stay -1
        /// when there are fewer headers. Row 1 is rescanned on every call.
        /// </summary>
        private void GetElementColumns(int index, out int start, out int end)
        {
            start = -1;
            end = -1;

            int i;
            int fixedCols = 4;
            int elementCount = -1;

            for (i = fixedCols; i < colCount + 1; ++i)
            {
                object val = ((Excel.Range)oWorksheet.Cells[1, i]).get_Value(oMissing);
                if (val != null && val.ToString().Length > 0)
                {
                    ++elementCount;
                    if (elementCount == index) start = i;
                }
            }

            if (start > -1)
            {
                for (i = start + 1; i < colCount + 1; ++i)
                {
                    object val = ((Excel.Range)oWorksheet.Cells[1, i]).get_Value(oMissing);
                    if (val != null && val.ToString().Length > 0)
                    {
                        end = i - 1;
                        break;
                    }
                }
                if (end == -1)
                {
                    end = colCount;
                }
            }
        }
    }
}
