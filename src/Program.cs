/*
 * Reads the PDF named on the command line, runs a table-extraction strategy over its first page,
 * and writes every detected table as CSV rows to a file beside the input. Tables are appended one
 * after another with no blank line between them.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using PdfExtractionStrategies;

namespace TableExtractionFromPDF
{
    class Program
    {
        public static void ExtractTables(string filename)
        {
            using (PdfReader pdfReader = new PdfReader(filename))
            {
                PdfExtractionStrategies.TableExtractionStrategy tableExtractionStrategy = new PdfExtractionStrategies.TableExtractionStrategy(0, true, true);
                PdfReaderContentParser pdfReaderContentParser = new PdfReaderContentParser(pdfReader);
                // Page numbers start at 1, so only the first page is scanned.
                pdfReaderContentParser.ProcessContent<PdfExtractionStrategies.TableExtractionStrategy>(1, tableExtractionStrategy);

                StringBuilder stringBuilder = new StringBuilder();
                foreach (var tbl in tableExtractionStrategy.GetTables())
                {
                    for (int r = 0; r < tbl.Rows; r++)
                    {
                        for (int c = 0; c < tbl.Cols; c++)
                        {
                            // Cells are stored row by row: with Cols = 3, row 1 column 2 is index
                            // 5.
                            var cell = tbl.Children[r * tbl.Cols + c];
                            string str = cell.Text.Replace("\n", " ").Trim();
                            // A field containing a comma or quote is wrapped in quotes with inner
                            // quotes doubled, so a"b becomes "a""b".
                            stringBuilder.Append(str.IndexOfAny(new[] { ',', '"' }) < 0 ? str : '"' + str.Replace("\"", "\"\"") + '"');
                            // The last column ends the row with CRLF instead of a comma, so each
                            // row has Cols - 1 separators.
                            if (c != tbl.Cols - 1)
                                stringBuilder.Append(',');
                            else
                                stringBuilder.Append("\r\n");
                        }
                    }
                }
                // report.pdf becomes report.CSV, and an existing file is overwritten.
                File.WriteAllText(Path.ChangeExtension(filename, ".CSV"), stringBuilder.ToString());
            }
        }

        static void Main(string[] args)
        {
            // With no argument, args[0] throws IndexOutOfRangeException.
            ExtractTables(args[0]);
        }
    }
}
