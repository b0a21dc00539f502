using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using System.util;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;

namespace TorroZa.Logic.HTML
{
    /// <summary>
    /// Erstellt aus HTML ein PDF mit Dokumentinfos, Kopf- und Fußzeile und linkem Rand der Basisklasse.
    /// </summary>
    public class HTMLDocuments : Documents
    {
        public string HTML { get; set; }

        /// <summary>
        /// Ordner, gegen den relative Bildpfade aufgelöst werden.
        /// </summary>
        public string RootPath { get; set; }

        public void CreatePDFFile(string file)
        {
            // HtmlWorker kennt kein CSS: Kopf, Styles und Skripte fallen weg
            string html = Regex.Replace(HTML, @"<(head|style|script)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);

            NullValueDictionary<string, object> interfaceProps = new NullValueDictionary<string, object>();
            interfaceProps["img_provider"] = new ImageProvider(RootPath);

            using (MemoryStream stream = new MemoryStream())
            {
                // Ränder in cm, iText rechnet in Punkt
                Document document = new Document(PageSize.A4, CmToPoint(BorderLeft), CmToPoint(BorderRight), CmToPoint(BorderTop), CmToPoint(BorderBottom));
                PdfWriter.GetInstance(document, stream);
                document.Open();

                // jeder Seitenumbruch-Kommentar beginnt eine neue Seite
                string[] pages = html.Split(new[] { PageBreakComment }, StringSplitOptions.None);
                for (int i = 0; i < pages.Length; i++)
                {
                    if (i > 0)
                    {
                        document.NewPage();
                    }
                    foreach (IElement element in HtmlWorker.ParseToList(new StringReader(pages[i]), new StyleSheet(), interfaceProps))
                    {
                        // zu breite Bilder im Seitenverhältnis auf die Spaltenbreite verkleinern
                        Image image = element as Image;
                        float column = document.Right - document.Left;
                        if (image != null && image.ScaledWidth > column)
                        {
                            image.ScaleAbsolute(column, image.ScaledHeight * column / image.ScaledWidth);
                        }
                        document.Add(element);
                    }
                }
                document.Close();

                documentOriginal = new PdfFormatProvider().Import(new MemoryStream(stream.ToArray()));
            }

            DrawFooterHeaderLeftMarginInfosToPDF();
            SetDocumentInfos();

            using (Stream output = File.Create(file))
            {
                new PdfFormatProvider().Export(PDFDocument, output);
            }
        }

        private float CmToPoint(double cm)
        {
            return (float)(cm * 72 / 2.54);
        }

        private class ImageProvider : IImageProvider
        {
            private readonly string _rootPath;

            public ImageProvider(string rootPath)
            {
                _rootPath = rootPath;
            }

            public Image GetImage(string src, INullValueDictionary<string, string> h, ChainedProperties cprops, IDocListener doc)
            {
                // ohne align setzt HtmlWorker das Bild als Zeichen mit der Zeilenhöhe in die Zeile (über die Zeile davor,
                // zu breite fallen weg): so steht es als eigener Block, nur in Link, Liste und Tabelle bleibt es in der Zeile
                if (h["align"] == null && !cprops.Chain.Any(c => c.Tag == "a" || c.Tag == "li" || c.Tag == "td" || c.Tag == "th"))
                {
                    h["align"] = "left";
                }
                return Image.GetInstance(Path.Combine(_rootPath, src));
            }
        }
    }
}
