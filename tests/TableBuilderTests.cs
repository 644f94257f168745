/*
 * Drives AtomPercentTableSummaryFromCSV with made-up CSV text and reads the saved .docx back
 * through OpenXml as plain cell texts per row per table. The cases check how fields are split
 * between the two tables, that rows are added past the second record, that the second table goes
 * when no record has more than ten fields, and that text ending inside the preamble throws without
 * writing a file.
 */
using System;
using System.IO;
using System.Linq;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

using Helpers;

namespace Helpers.Tests
{
    public class TableBuilderTests
    {
        /// <summary>
        /// Six lines before the first record, two of them empty; the tests expect the builder to
        /// skip all of them.
        /// </summary>
        private const string Preamble = "Sample,S1\nDate,2026-01-01\nOperator,A\n\nUnits,at%\n\n";

        private static string Record(string first, int fieldCount)
        {
            // Makes a record whose cells name their own place, so Record("r2", 3) gives
            // "r2,r2.2,r2.3" plus a newline.
            return first + string.Concat(Enumerable.Range(2, fieldCount - 1).Select(i => "," + first + "." + i)) + "\n";
        }

        private static string[][][] SaveAndRead(string csv)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
            ITableBuilder builder = new TableBuilder();
            builder.AtomPercentTableSummaryFromCSV(csv, path);
            using (WordprocessingDocument doc = WordprocessingDocument.Open(path, false))
            {
                // Each table becomes rows of cell texts, so tables[t][r][c] is table t, row r,
                // cell c, all 0-based.
                return doc.MainDocumentPart.Document.Body.Elements<Table>()
                    .Select(t => t.Elements<TableRow>().Select(r => r.Elements<TableCell>().Select(c => c.InnerText).ToArray()).ToArray())
                    .ToArray();
            }
        }

        [Fact]
        public void AtomPercentSummaryFillsBothTablesAndAddsRowsFromTheThirdRecord()
        {
            string[][][] tables = SaveAndRead(Preamble + Record("El", 13) + Record("r2", 13) + Record("r3", 13) + Record("r4", 13));

            Assert.Equal(2, tables.Length);
            Assert.All(tables, t => Assert.Equal(4, t.Length));
            Assert.Equal("El", tables[0][0][0]);
            // Cell 9 of row 1 holds field 10 of the second record, so the first table takes fields
            // 1 to 10.
            Assert.Equal("r2.10", tables[0][1][9]);
            // Field 11 goes to the first cell of the second table, and field 13 lands in its third
            // cell, leaving the fourth empty.
            Assert.Equal("r3.11", tables[1][2][0]);
            Assert.Equal("r4.13", tables[1][3][2]);
            Assert.Equal("", tables[1][3][3]);
        }

        [Fact]
        public void AtomPercentSummaryRemovesTheSecondTableForTenFieldsOrFewer()
        {
            string[][][] tables = SaveAndRead(Preamble + Record("El", 10) + Record("r2", 10));

            Assert.Single(tables);
            // Two records give two rows, so rows are added only from the third record on.
            Assert.Equal(2, tables[0].Length);
            Assert.Equal("r2.10", tables[0][1][9]);
        }

        [Fact]
        public void AtomPercentSummaryThrowsOnTextShorterThanItsPreamble()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
            ITableBuilder builder = new TableBuilder();

            // Assert.Throws needs the exact type, so a subclass of Exception would fail this test.
            Exception e = Assert.Throws<Exception>(() => builder.AtomPercentTableSummaryFromCSV("Sample,S1\nEl,C\n1,2", path));

            Assert.Equal("Unexpected end of data.", e.Message);
            Assert.False(File.Exists(path));
        }
    }
}
