// Stands in for Telerik.Windows.Documents.Fixed.Model (RadFixedDocument, RadFixedPage, document info):
// a small working replacement written from the callers in TorroZa, handing on to iTextSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using iTextSharp.text.pdf;

namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        public List<RadFixedPage> Pages { get; } = new List<RadFixedPage>();

        public RadFixedDocumentInfo DocumentInfo { get; } = new RadFixedDocumentInfo();

        public RadFixedDocument Clone()
        {
            RadFixedDocument clone = new RadFixedDocument();
            clone.Pages.AddRange(Pages.Select(p => p.Clone()));
            clone.DocumentInfo.Author = DocumentInfo.Author;
            clone.DocumentInfo.Title = DocumentInfo.Title;
            clone.DocumentInfo.Description = DocumentInfo.Description;
            return clone;
        }
    }

    public class RadFixedDocumentInfo
    {
        public string Author { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }

    public class RadFixedPage
    {
        // Size in 1/96 inch; a new page is A4.
        public Size Size { get; set; } = new Size(793.7, 1122.5);

        // Imported page (reader and 1-based number) drawn below the content, or none.
        internal PdfReader Source;
        internal int SourcePage;

        // Drawing operations in page units, y down from the top edge.
        internal List<Action<PdfContentByte>> Content = new List<Action<PdfContentByte>>();

        internal RadFixedPage Clone()
        {
            return new RadFixedPage { Size = Size, Source = Source, SourcePage = SourcePage, Content = new List<Action<PdfContentByte>>(Content) };
        }
    }
}
