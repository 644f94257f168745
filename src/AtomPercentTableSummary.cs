/*
 * Fills a Word table template from CSV text through the create, fill and save sequence of
 * WordDocCreator. The first six lines of the CSV are skipped, and each remaining record becomes
 * one table row. Fields 0 to 9 go to the template's first table and fields 10 to 19 to its second.
 * The first record decides whether the second table is kept. Rows are appended only from the third
 * record on, so the template's tables need two rows ready.
 */
using System;


using Word = Microsoft.Office.Interop.Word;


namespace Helpers
{
    class AtomPercentTableSummary : WordDocCreator
    {
        public AtomPercentTableSummary()
        {
            // Only a file name; CreateDocument resolves it against the application's startup
            // folder.
            templateFile = "Atom Percent Table Summary.dotx";
        }

        protected override bool FillDocWithData(string csvData)
        {

            object oMissing = System.Reflection.Missing.Value;
            const int elementColumns = 10;
            int rowIndex = 0;
            const int num_tables = 2;

            int pos = 0;
            // Remove extraneous data
            const int breakAfterLine = 6;
            // Skips the first six lines. If the data has fewer newlines, pos is set to -1.
            for (int i = 0; i < breakAfterLine; ++i)
            {
                pos = csvData.IndexOf("\n", pos) + 1;
                if (pos <= 0) { pos = -1; break; }
            }
            if (pos < 0)
            {
                // Thrown rather than returned as false, but Create's finally block still quits
                // Word before the exception leaves it.
                throw new Exception("Unexpected end of data.");
            }
            
            LumenWorks.Framework.IO.Csv.CsvReader csv = new LumenWorks.Framework.IO.Csv.CsvReader(new System.IO.StringReader(csvData.Substring(pos)), false);

            Word.Table[] tables = new Word.Table[num_tables];
            for (int i = 0; i < num_tables; ++i)
            {
                // Word collections are 1-based, so template tables 1 and 2 land in array slots 0
                // and 1.
                tables[i] = oWordDoc.Tables[i + 1];
            }

            while (csv.ReadNextRecord())
            {
                if(rowIndex == 0)
                { 
                    // Delete unused table if not needed.
                    if (csv.FieldCount <= elementColumns)
                    {
                        // Decided from the first record only. A later record wider than ten fields
                        // then meets the null slot, and that exception ends the fill with false.
                        oWordDoc.Tables[2].Delete();
                        oWordDoc.Repaginate();
                        tables[1] = null;
                    }
                    else
                    {
                        int remainder = csv.FieldCount % elementColumns;
                    }
                }

                // Add a row to each table.
                if (rowIndex > 1)
                {
                    for(int i = 0; i < num_tables; ++i)
                    {
                        if (tables[i] != null)
                        {
                            tables[i].Rows.Add(ref oMissing);
                        }
                    }
                }

                for (int i = 0; i < csv.FieldCount; ++i)
                {
                    string value = csv[i];

                    // Example: field 13 maps to table index 1, cell column 4. Fields past 19 index
                    // beyond the two-slot array, and the catch below turns that into a false
                    // result.
                    int table_index = i / elementColumns;
                    int cell_index = i % elementColumns;

                    try
                    {

                        tables[table_index].Cell(rowIndex + 1, cell_index + 1).Range.Text = value;
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show("SetCellText: " + e.Message);
                        return false;
                    }

                }

                ++rowIndex;
            }
            return true;
        }
    }
}
