/*
 * Collects every reported word and turns them into at most one table. Words are grouped into lines
 * by baseline, and close words within a line are merged into pieces. The line with the most pieces
 * sets the columns, and each line fills a row by matching piece centres to those columns.
 */
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf.parser;

namespace PdfExtractionStrategies
{
    public class TableCell
    {
        public string Text = "";
    }

    public class Table
    {
        public int Rows, Cols;
        public List<TableCell> Children;
    }

    public class TableExtractionStrategy(int tolerance, bool joinWrappedLines, bool skipTextLines) : IRenderListener
    {
        List<TextRenderInfo> words = [];

        public void RenderText(TextRenderInfo renderInfo)
        {
            words.Add(renderInfo);
        }

        public List<Table> GetTables()
        {
            // Lines from the top down; a gap under the font size joins words into a piece.
            List<List<TextRenderInfo>> lines = [];
            double top = double.MaxValue;
            // A new line starts when a word sits more than tolerance below the current line's
            // first baseline, so with tolerance 2, baselines 700, 699 and 697 give two lines.
            foreach (var word in words.OrderByDescending(w => w.Baseline))
            {
                if (top - word.Baseline > tolerance)
                {
                    lines.Add([]);
                    top = word.Baseline;
                }
                lines[^1].Add(word);
            }
            var pieceLines = lines.Select(line =>
            {
                List<TextRenderInfo> pieces = [];
                foreach (var word in line.OrderBy(w => w.Left))
                {
                    if (pieces.Count > 0 && word.Left - pieces[^1].Right < word.FontSize)
                    {
                        pieces[^1].Text += " " + word.Text;
                        pieces[^1].Right = word.Right;
                    }
                    else
                        pieces.Add(new TextRenderInfo { Text = word.Text, Left = word.Left, Right = word.Right });
                }
                return pieces;
            }).ToList();
            // The line with the most pieces gives the columns.
            var columns = pieceLines.MaxBy(pieces => pieces.Count);
            List<TableCell[]> rows = [];
            foreach (var pieces in pieceLines)
            {
                // A line whose first piece begins right of the first column's right edge continues
                // the previous row, and its text is added on a new line in each cell.
                bool wrapped = joinWrappedLines && rows.Count > 0 && pieces[0].Left > columns[0].Right;
                if (!wrapped && skipTextLines && pieces.Count == 1)
                    continue;
                if (!wrapped)
                    rows.Add(columns.Select(c => new TableCell()).ToArray());
                foreach (var piece in pieces)
                {
                    // The index counts the columns after the first whose left edge lies left of
                    // the piece's centre, so with column lefts 0, 100 and 200, a piece centred at
                    // 150 goes to cell 1.
                    var cell = rows[^1][columns.Skip(1).Count(c => c.Left < (piece.Left + piece.Right) / 2)];
                    cell.Text = cell.Text == "" ? piece.Text : cell.Text + (wrapped ? "\n" : " ") + piece.Text;
                }
            }
            return rows.Count == 0 ? [] : [new Table { Rows = rows.Count, Cols = columns.Count, Children = [.. rows.SelectMany(r => r)] }];
        }
    }
}
