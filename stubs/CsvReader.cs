// Stand-in for LumenWorks' CsvReader: only the members that src/ calls, with the parsing handed to CsvHelper.
using System;
using System.Globalization;
using System.IO;

using CsvHelper;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    public enum MissingFieldAction
    {
        ParseError,
        ReplaceByEmpty
    }

    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly bool hasHeaders;
        private CsvParser parser;
        private string[] record;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            this.reader = reader;
            this.hasHeaders = hasHeaders;
        }

        public bool SkipEmptyLines { get; set; } = true;

        public MissingFieldAction MissingFieldAction { get; set; } = MissingFieldAction.ParseError;

        /// <summary>
        /// Set by the first record, headers included.
        /// </summary>
        public int FieldCount { get; private set; }

        public string this[int field]
        {
            // An index past the current record gives an empty string in this stub; LumenWorks
            // throws ArgumentOutOfRangeException for an index at or past FieldCount.
            get { return field < record.Length ? record[field] : string.Empty; }
        }

        public bool ReadNextRecord()
        {
            if (parser == null)
            {
                // The parser is made on the first read, so that the settings made after construction hold.
                parser = new CsvParser(reader, new CsvConfiguration(CultureInfo.InvariantCulture)
                {
                    Delimiter = ",",
                    IgnoreBlankLines = SkipEmptyLines
                });
                if (hasHeaders && !Read())
                {
                    return false;
                }
            }
            return Read();
        }

        private bool Read()
        {
            if (!parser.Read())
            {
                return false;
            }
            record = parser.Record;
            if (FieldCount == 0)
            {
                FieldCount = record.Length;
            }
            else if (record.Length < FieldCount && MissingFieldAction != MissingFieldAction.ReplaceByEmpty)
            {
                // A short record throws InvalidDataException in this stub, where LumenWorks throws
                // its MissingFieldCsvException.
                throw new InvalidDataException("Record " + parser.Row + " has " + record.Length + " fields; " + FieldCount + " expected.");
            }
            return true;
        }

        public void Dispose()
        {
            if (parser != null)
            {
                parser.Dispose();
            }
            reader.Dispose();
        }
    }
}
