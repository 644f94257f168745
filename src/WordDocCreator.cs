/*
 * Base for building a Word document from CSV. Create starts Word, opens a new document from a
 * template in the application's startup folder, has the subclass fill it, then saves and quits.
 * Subclasses set templateFile and override FillDocWithData, writing into the shared oWordDoc
 * field.
 */
using System;
using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;

namespace Helpers
{
    class WordDocCreator
    {
        private Word.Application oWord;
        
        protected Word.Document oWordDoc;

        /// <summary>
        /// A file name only; CreateDocument prefixes the startup folder path.
        /// </summary>
        protected string templateFile = "";

        public WordDocCreator() 
        {
        }

        public virtual bool Create(string csvData, String filePath)
        {
            // Short-circuits, so a failed fill never saves; this base version always fails at the
            // fill step.
            try
            {
                return CreateDocument() && FillDocWithData(csvData) && SaveDocument(filePath);
            }
            finally
            {
                // Quits Word when the fill failed or threw; the other paths have run Cleanup already.
                if (oWord != null)
                    Cleanup();
            }
        }

        protected virtual void Cleanup()
        {
            object oMissing = System.Reflection.Missing.Value;
            object oFalse = false;

            // Closed with SaveChanges false; the Quit below also passes false, so unsaved changes
            // are discarded.
            if (oWordDoc != null)
                oWordDoc.Close(ref oFalse, ref oMissing, ref oMissing);

            // The cast to _Application selects the Quit method, since the interop Application type
            // also declares an event of that name.
            if (oWord != null)
            {
                ((Word._Application)oWord).Quit(ref oFalse, ref oMissing, ref oMissing);
                oWord = null;
            }
        }

        protected virtual bool CreateDocument()
        {
            object oMissing = System.Reflection.Missing.Value;
            object oTrue = true;

            try
            {
                oWord = new Word.ApplicationClass();

                oWordDoc = new Word.DocumentClass();

                String templatePath = templateFile;
                // Example: "Atom Percent Table Summary.dotx" resolves to that file inside the
                // folder holding the executable.
                templatePath = Application.StartupPath + "\\" + templatePath;
                object template = templatePath;

                // The fourth argument, true, makes the new document visible; the template argument
                // is the full path built above.
                oWordDoc = oWord.Documents.Add(ref template, ref oMissing, ref oMissing, ref oTrue);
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
            // Returning false makes Create skip saving and quit Word in its finally block.
            return false;
        }

        protected virtual bool SaveDocument(string path)
        {
            object oPath = path;
            object oMissing = System.Reflection.Missing.Value;
            bool retValue = true;

            try
            {

                oWordDoc.SaveAs(ref oPath, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing);

            }
            catch (Exception ex)
            {
                MessageBox.Show("SaveDocument: " + ex.Message);
                retValue = false;
            }
            finally
            {
                // Quits Word whether or not the save succeeded, leaving oWord null for Create's
                // finally check.
                Cleanup();
            }
            return retValue;
        }
    }
}
