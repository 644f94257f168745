/*
 * Checks for exactly three arguments, builds a TableBuilder and an ImageCompressor behind their
 * interfaces, and hands the input and output to the job named by the first argument. The three
 * table jobs get the input file's text, while the image job gets the input path itself. Success is
 * then judged only by whether a file now exists at the output path, and the exit code reports it:
 * 2 for bad arguments, 1 for no output file, 0 when it exists.
 */
using System;
using System.IO;

using Helpers;

namespace Example
{
    /// <summary>
    /// Runs one of the library's jobs the way a COM caller does, through its interfaces:
    /// Example.exe atom|peakfit|excel|image INPUT OUTPUT
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // The job name, input and output are all required, so any other count stops here
            // before anything is built.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: Example.exe atom|peakfit|excel|image INPUT OUTPUT");
                return 2;
            }
            ITableBuilder tableBuilder = new TableBuilder();
            IImageCompressor imageCompressor = new ImageCompressor();
            string input = args[1];
            string output = args[2];
            switch (args[0])
            {
                case "atom":
                    // Only the text reaches the builder, so a missing input file throws here from
                    // File.ReadAllText, ahead of any job work.
                    tableBuilder.AtomPercentTableSummaryFromCSV(File.ReadAllText(input), output);
                    break;
                case "peakfit":
                    tableBuilder.PeakFitSummaryFromCSV(File.ReadAllText(input), output);
                    break;
                case "excel":
                    tableBuilder.SaveAsExcelFile(File.ReadAllText(input), output);
                    break;
                case "image":
                    // The compressor opens the input itself, so the path goes through unchanged.
                    imageCompressor.SaveCompressed(input, output);
                    break;
                default:
                    Console.Error.WriteLine("Unknown job: " + args[0]);
                    return 2;
            }
            // No job's return value is used, so this check is the only success test.
            bool written = File.Exists(output);
            Console.WriteLine(written ? output + " written." : output + " not written.");
            return written ? 0 : 1;
        }
    }
}
