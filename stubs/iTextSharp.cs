// Stand-in for iTextSharp: only the members this program calls; PdfPig reads the PDF.
using System;
using UglyToad.PdfPig;

namespace iTextSharp.text.pdf
{
    public class PdfReader(string filename) : IDisposable
    {
        public PdfDocument Document = PdfDocument.Open(filename);

        public void Dispose()
        {
            Document.Dispose();
        }
    }
}

namespace iTextSharp.text.pdf.parser
{
    public interface IRenderListener
    {
        void RenderText(TextRenderInfo renderInfo);
    }

    public class TextRenderInfo
    {
        public string Text;
        public double Left, Right, Baseline, FontSize;
    }

    public class PdfReaderContentParser(PdfReader reader)
    {
        public void ProcessContent<E>(int pageNumber, E listener) where E : IRenderListener
        {
            // Calls once per PdfPig word, with that word's first-letter baseline and size;
            // iTextSharp reports text chunks as drawn.
            foreach (var word in reader.Document.GetPage(pageNumber).GetWords())
            {
                var letter = word.Letters[0];
                listener.RenderText(new TextRenderInfo { Text = word.Text, Left = word.BoundingBox.Left, Right = word.BoundingBox.Right, Baseline = letter.StartBaseLine.Y, FontSize = letter.PointSize });
            }
        }
    }
}
