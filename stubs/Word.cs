// Stand-in for Microsoft.Office.Interop.Word: only the members that src/ calls. There is no Word behind it;
// it does Word's part on the files with DocumentFormat.OpenXml: a document is made from the template,
// its tables are filled, and it is saved as a .docx.
using System.Linq;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Documents Documents { get; }

        void Quit(ref object SaveChanges, ref object Unused1, ref object Unused2);
    }

    public interface Application : _Application
    {
    }

    public class ApplicationClass : Application
    {
        public Documents Documents { get; } = new Documents();

        public void Quit(ref object SaveChanges, ref object Unused1, ref object Unused2)
        {
            // No Word process to end: each document is closed on its own.
        }
    }

    public class Documents
    {
        /// <summary>
        /// Opens the template file; throws when it can't be opened, as Word does.
        /// </summary>
        public Document Add(ref object Template, ref object Unused1, ref object Unused2, ref object Visible)
        {
            return new DocumentClass(WordprocessingDocument.CreateFromTemplate((string)Template));
        }
    }

    public interface Document
    {
        Tables Tables { get; }

        void Repaginate();

        void Close(ref object SaveChanges, ref object Unused1, ref object Unused2);

        void SaveAs(ref object FileName, ref object Unused1, ref object Unused2, ref object Unused3, ref object Unused4,
            ref object Unused5, ref object Unused6, ref object Unused7, ref object Unused8, ref object Unused9,
            ref object Unused10, ref object Unused11, ref object Unused12, ref object Unused13, ref object Unused14,
            ref object Unused15);
    }

    public class DocumentClass : Document
    {
        private readonly WordprocessingDocument package;

        public DocumentClass()
        {
        }

        internal DocumentClass(WordprocessingDocument package)
        {
            this.package = package;
        }

        public Tables Tables
        {
            get { return new Tables(package.MainDocumentPart.Document.Body); }
        }

        public void Repaginate()
        {
            // Pages are laid out by whatever program shows the file.
        }

        public void Close(ref object SaveChanges, ref object Unused1, ref object Unused2)
        {
            if (package != null)
            {
                package.Dispose();
            }
        }

        public void SaveAs(ref object FileName, ref object Unused1, ref object Unused2, ref object Unused3, ref object Unused4,
            ref object Unused5, ref object Unused6, ref object Unused7, ref object Unused8, ref object Unused9,
            ref object Unused10, ref object Unused11, ref object Unused12, ref object Unused13, ref object Unused14,
            ref object Unused15)
        {
            package.Clone((string)FileName).Dispose();
        }
    }

    /// <summary>
    /// The document's tables, 1-based as in Word.
    /// </summary>
    public class Tables
    {
        private readonly W.Body body;

        internal Tables(W.Body body)
        {
            this.body = body;
        }

        public Table this[int index]
        {
            get { return new Table(body.Elements<W.Table>().ElementAt(index - 1)); }
        }
    }

    public class Table
    {
        private readonly W.Table table;

        internal Table(W.Table table)
        {
            this.table = table;
        }

        public Rows Rows
        {
            get { return new Rows(table); }
        }

        /// <summary>
        /// Row and column are 1-based, as in Word.
        /// </summary>
        public Cell Cell(int Row, int Column)
        {
            return new Cell(table.Elements<W.TableRow>().ElementAt(Row - 1).Elements<W.TableCell>().ElementAt(Column - 1));
        }

        public void Delete()
        {
            table.Remove();
        }
    }

    public class Rows
    {
        private readonly W.Table table;

        internal Rows(W.Table table)
        {
            this.table = table;
        }

        /// <summary>
        /// Adds a row at the end, shaped as the last row, with empty cells.
        /// </summary>
        public void Add(ref object Unused)
        {
            W.TableRow row = (W.TableRow)table.Elements<W.TableRow>().Last().CloneNode(true);
            foreach (W.Paragraph paragraph in row.Descendants<W.Paragraph>())
            {
                paragraph.RemoveAllChildren<W.Run>();
            }
            table.AppendChild(row);
        }
    }

    public class Cell
    {
        private readonly W.TableCell cell;

        internal Cell(W.TableCell cell)
        {
            this.cell = cell;
        }

        public Range Range
        {
            get { return new Range(cell); }
        }
    }

    public class Range
    {
        private readonly W.TableCell cell;

        internal Range(W.TableCell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// The cell keeps its first paragraph, and its formatting, holding the new text alone.
        /// </summary>
        public string Text
        {
            set
            {
                W.Paragraph paragraph = cell.Elements<W.Paragraph>().First();
                foreach (W.Paragraph other in cell.Elements<W.Paragraph>().Skip(1).ToList())
                {
                    other.Remove();
                }
                paragraph.RemoveAllChildren<W.Run>();
                paragraph.AppendChild(new W.Run(new W.Text(value) { Space = SpaceProcessingModeValues.Preserve }));
            }
        }
    }
}
