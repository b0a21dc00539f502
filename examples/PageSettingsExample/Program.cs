using System;
using System.IO;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using TorroZa.Logic;
using TorroZa.Logic.HTML;
using TorroZa.Properties;

namespace PageSettingsExample
{
    /// <summary>
    /// PageSettingsExample in.pdf|in.html out.pdf: stamps a PDF, or turns an HTML file (images beside
    /// it, a new page at each page-break comment) into a PDF, with header, footer, left border,
    /// fold marks and the shareware watermark.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            bool html = args[0].EndsWith(".html", StringComparison.OrdinalIgnoreCase);
            Documents doc = html
                ? new HTMLDocuments { HTML = File.ReadAllText(args[0]), RootPath = Path.GetDirectoryName(Path.GetFullPath(args[0])) }
                : new Documents(args[0]);

            doc.DocInfos.Title = "Page settings example";
            doc.DocInfos.Author = "Example";
            doc.Header.TextLeft = Resources.PlaceholderTitle;
            doc.Header.TextRight = Resources.PlaceholderAuthor;
            doc.Footer.TextMiddle = "Page " + Resources.PlaceholderPageNumber + " of " + Resources.PlaceholderPageNumbers;
            doc.LeftBorderOptions.Text = "Left border: " + Resources.PlaceholderFilename;
            doc.LeftBorderOptions.PrintPuncherMark = true;
            doc.LeftBorderOptions.PrintFoldMarks = DINType.A4TypeA;
            doc.WatermarkShareware = "Shareware";

            if (html)
            {
                doc.DocInfos.Filename = args[1];
                ((HTMLDocuments)doc).CreatePDFFile(args[1]);
            }
            else
            {
                doc.DrawFooterHeaderLeftMarginInfosToPDF();
                doc.SetDocumentInfos();
                using (Stream output = File.Create(args[1]))
                {
                    new PdfFormatProvider().Export(doc.PDFDocument, output);
                }
            }
            Console.WriteLine(args[1]);
        }
    }
}
