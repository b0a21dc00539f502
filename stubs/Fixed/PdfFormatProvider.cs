// Stands in for Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.PdfFormatProvider:
// a small working replacement written from the callers in TorroZa. Import reads a PDF with
// iTextSharp's PdfReader (page size as shown, with /Rotate); Export writes each page (the imported
// page below, turned back by its /Rotate, then the drawings).
using System;
using System.IO;
using System.Windows;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    public class PdfFormatProvider
    {
        // PDF points per 1/96 inch
        private const double PointsPerUnit = 0.75;

        /// <summary>
        /// Unlike Telerik's provider, which parses page content into elements, this stub keeps only
        /// each page's size, its source reader and its page number. Export then copies that source
        /// page whole beneath the drawings.
        /// </summary>
        public RadFixedDocument Import(Stream input)
        {
            MemoryStream memory = new MemoryStream();
            input.CopyTo(memory);
            PdfReader reader = new PdfReader(memory.ToArray());

            RadFixedDocument document = new RadFixedDocument();
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                Rectangle size = reader.GetPageSizeWithRotation(i);
                document.Pages.Add(new RadFixedPage { Size = new Size(size.Width / PointsPerUnit, size.Height / PointsPerUnit), Source = reader, SourcePage = i });
            }
            return document;
        }

        public void Export(RadFixedDocument document, Stream output)
        {
            Document pdf = new Document();
            PdfWriter writer = PdfWriter.GetInstance(pdf, output);
            writer.CloseStream = false;
            if (document.DocumentInfo.Title != null) pdf.AddTitle(document.DocumentInfo.Title);
            if (document.DocumentInfo.Author != null) pdf.AddAuthor(document.DocumentInfo.Author);
            if (document.DocumentInfo.Description != null) pdf.AddSubject(document.DocumentInfo.Description);

            foreach (RadFixedPage page in document.Pages)
            {
                float height = (float)(page.Size.Height * PointsPerUnit);
                pdf.SetPageSize(new Rectangle((float)(page.Size.Width * PointsPerUnit), height));
                if (pdf.IsOpen()) pdf.NewPage(); else pdf.Open();
                writer.PageEmpty = false;

                PdfContentByte cb = writer.DirectContent;
                if (page.Source != null)
                {
                    int rotation = page.Source.GetPageRotation(page.SourcePage);
                    float cos = (float)Math.Round(Math.Cos(rotation * Math.PI / 180)), sin = (float)Math.Round(Math.Sin(rotation * Math.PI / 180));
                    cb.AddTemplate(writer.GetImportedPage(page.Source, page.SourcePage), cos, -sin, sin, cos, rotation >= 180 ? pdf.PageSize.Width : 0, rotation == 90 || rotation == 180 ? height : 0);
                }
                // page units: 1/96 inch, y down from the top edge
                cb.SaveState();
                cb.ConcatCtm((float)PointsPerUnit, 0, 0, (float)-PointsPerUnit, 0, height);
                foreach (var draw in page.Content)
                {
                    cb.SaveState();
                    draw(cb);
                    cb.RestoreState();
                }
                cb.RestoreState();
            }
            pdf.Close();
        }
    }
}
