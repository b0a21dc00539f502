/*
 * Checks how existing PDFs are stamped and how HTML becomes PDF, reading the results back with the
 * pdftotext and pdftohtml command-line tools, which must be found on the path. The inputs are made
 * with iTextSharp, and a stamped Documents is written out with the Telerik PdfFormatProvider. Page
 * counts are read with iTextSharp's PdfReader. xUnit makes a new instance for every test, so each
 * test gets its own temporary folder: the constructor creates it and Dispose deletes it with its
 * contents, and the fixed names in.pdf and out.pdf never collide.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using TorroZa.Logic;
using TorroZa.Logic.HTML;
using TorroZa.Properties;
using Xunit;

namespace TorroZa.Tests
{
    public class DocumentsTests : IDisposable
    {
        /// <summary>
        /// A Guid name keeps the folders of separate instances and leftover runs apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DocumentsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Writes a two-page A4 PDF with one paragraph per page; SetPageSize applies from the next
        /// page on, so calling it before NewPage turns only page 2 to landscape.
        /// </summary>
        private string MakeTwoPagePdf(bool rotateSecond = false)
        {
            string file = Path.Combine(_dir, "in.pdf");
            using (Stream stream = File.Create(file))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new Paragraph("Body one"));
                if (rotateSecond) document.SetPageSize(PageSize.A4.Rotate());
                document.NewPage();
                document.Add(new Paragraph("Body two"));
                document.Close();
            }
            return file;
        }

        /// <summary>
        /// Draws the header, footer, left margin and watermark, sets the document information, and
        /// only then exports PDFDocument to out.pdf, so the file holds everything both calls added.
        /// </summary>
        private string Stamp(Documents doc)
        {
            string file = Path.Combine(_dir, "out.pdf");
            doc.DrawFooterHeaderLeftMarginInfosToPDF();
            doc.SetDocumentInfos();
            using (Stream output = File.Create(file))
            {
                new PdfFormatProvider().Export(doc.PDFDocument, output);
            }
            return file;
        }

        // pdftohtml -xml: page size, text lines and images with their place (top, left, width, height; y down)
        private static XmlDocument PdfXml(string file, int page)
        {
            // With XmlResolver null, no DTD named in the tool's output is fetched while loading.
            XmlDocument xml = new XmlDocument { XmlResolver = null };
            // With zoom 1, the coordinates stay in PDF points, so an A4 page is 842 high.
            xml.LoadXml(PdfText(file, page, "-xml -stdout -zoom 1", "pdftohtml"));
            return xml;
        }

        private static int Value(XmlDocument xml, string path)
        {
            // SelectSingleNode gives null when nothing matches, so a missing text or image ends
            // the test with an exception rather than a zero.
            return int.Parse(xml.SelectSingleNode(path).Value);
        }

        private static string PdfText(string file, int page, string options = "-raw", string tool = "pdftotext")
        {
            // Setting -f and -l to the same page limits the output to that page, and the trailing
            // - sends it to standard output.
            ProcessStartInfo info = new ProcessStartInfo(tool, $"{options} -f {page} -l {page} \"{file}\" -")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(file)
            };
            using (Process process = Process.Start(info))
            {
                // Standard output is read to the end before WaitForExit, so a large output cannot
                // fill the pipe and stall the tool.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        [Fact]
        public void StampedPagesShowReplacedPlaceholdersAndWatermark()
        {
            // The title, file name, page number and page count placeholders all go through
            // replacement; the file name comes from the input path, in.pdf.
            Documents doc = new Documents(MakeTwoPagePdf());
            doc.DocInfos.Title = "Report";
            doc.Header.TextRight = Resources.PlaceholderTitle + " / " + Resources.PlaceholderFilename;
            doc.Footer.TextMiddle = "Page " + Resources.PlaceholderPageNumber + " of " + Resources.PlaceholderPageNumbers;
            doc.Footer.TextRight = "Foot";
            doc.LeftBorderOptions.Text = "Side";
            doc.LeftBorderOptions.PrintFoldMarks = DINType.A4TypeB;
            doc.WatermarkShareware = "Shareware";

            string file = Stamp(doc);

            // Both pages are checked so the number is counted per page: 1 of 2, then 2 of 2.
            for (int page = 1; page <= 2; page++)
            {
                string text = PdfText(file, page);
                Assert.Contains("Report / in.pdf", text);
                Assert.Contains($"Page {page} of 2", text);
                Assert.Contains("Side", text);
                // The watermark is searched for with all whitespace removed, so it is found even
                // if extraction splits its letters into separate pieces.
                Assert.Contains("Shareware", string.Concat(text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
            }

            // the right header ends where the right footer does, at the right border
            XmlDocument xml = PdfXml(file, 1);
            int headerEnd = Value(xml, "//text[.='Report / in.pdf']/@left") + Value(xml, "//text[.='Report / in.pdf']/@width");
            int footerEnd = Value(xml, "//text[.='Foot']/@left") + Value(xml, "//text[.='Foot']/@width");
            // Left plus width is the right edge of a line; the header and footer edges may differ
            // by at most 2 points.
            Assert.InRange(headerEnd - footerEnd, -2, 2);
        }

        [Fact]
        public void RotatedPageStaysLandscapeAndReadsLeftToRight()
        {
            // Only page 2 was rotated on input, so that is the page read back.
            XmlDocument xml = PdfXml(Stamp(new Documents(MakeTwoPagePdf(true))), 2);

            // landscape as the input shows it, its text across the page, not turned sideways
            Assert.InRange(Value(xml, "//page/@width"), Value(xml, "//page/@height") + 1, 10000);
            Assert.InRange(Value(xml, "//text[.='Body two']/@width"), Value(xml, "//text[.='Body two']/@height") + 1, 10000);
        }

        [Fact]
        public void EmptyHeaderAddsNoText()
        {
            string input = MakeTwoPagePdf();
            string file = Stamp(new Documents(input));

            // With no header, footer, margin text or watermark set, stamping must leave the text
            // of page 1 exactly as it was.
            Assert.Equal(PdfText(input, 1), PdfText(file, 1));
        }

        [Fact]
        public void PageSettingsSurviveXml()
        {
            Documents doc = new Documents();
            doc.BorderLeft = 3.5;
            doc.BorderBottom = 1;
            doc.DocInfos.Author = "Anna";
            doc.Header.TextLeft = "Head";
            doc.Footer.TextRight = "Foot";
            // Judging by the asserts below, the constructor's arguments map to Text,
            // PrintPuncherMark and PrintFoldMarks.
            doc.LeftBorderOptions = new LeftBorderOptions("Side", true, DINType.A4TypeA);
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("root");
            xml.AppendChild(root);

            Documents read = new Documents();
            // AddDocPropToXML returns the node it wrote, and ReadDocPropFromXML reads the settings
            // back from that node.
            read.ReadDocPropFromXML(doc.AddDocPropToXML(xml, root));

            Assert.Equal(3.5, read.BorderLeft);
            Assert.Equal(1, read.BorderBottom);
            Assert.Equal("Anna", read.DocInfos.Author);
            Assert.Equal("Head", read.Header.TextLeft);
            Assert.Equal("Foot", read.Footer.TextRight);
            Assert.Equal("Side", read.LeftBorderOptions.Text);
            Assert.True(read.LeftBorderOptions.PrintPuncherMark);
            Assert.Equal(DINType.A4TypeA, read.LeftBorderOptions.PrintFoldMarks);
        }

        [Fact]
        public void HtmlPageBreakGivesTwoPages()
        {
            string file = Path.Combine(_dir, "html.pdf");
            HTMLDocuments doc = new HTMLDocuments();
            // PageBreakComment in the HTML splits the output into pages, here two.
            doc.HTML = "<html><head><style>p { color: red; }</style></head><body><p>First part</p>"
                + Documents.PageBreakComment + "<p>Second part</p></body></html>";
            // RootPath is the folder where relative resources, such as the images in the next
            // test, are looked up.
            doc.RootPath = _dir;
            doc.DocInfos.Filename = file;
            doc.Footer.TextLeft = Resources.PlaceholderPageNumber + "/" + Resources.PlaceholderPageNumbers;

            doc.CreatePDFFile(file);

            Assert.Equal(2, new PdfReader(file).NumberOfPages);
            Assert.Contains("First part", PdfText(file, 1));
            Assert.Contains("1/2", PdfText(file, 1));
            Assert.Contains("Second part", PdfText(file, 2));
            Assert.Contains("2/2", PdfText(file, 2));
            // The style block is applied, not printed, so its rule text must not appear as page
            // text.
            Assert.DoesNotContain("color", PdfText(file, 1));
        }

        [Fact]
        public void HtmlImagesFitTheColumnInBlocksOfTheirOwn()
        {
            string file = Path.Combine(_dir, "images.pdf");
            // Two blank bitmaps: a wide one at 9:1 (900 by 100) and a small one at 2:1 (300 by
            // 150).
            new System.Drawing.Bitmap(900, 100).Save(Path.Combine(_dir, "wide.png"), ImageFormat.Png);
            new System.Drawing.Bitmap(300, 150).Save(Path.Combine(_dir, "small.png"), ImageFormat.Png);
            HTMLDocuments doc = new HTMLDocuments();
            doc.HTML = "<p>First paragraph</p><p><img src=\"wide.png\"></p><p><img src=\"small.png\"></p><p>Second paragraph</p>";
            doc.RootPath = _dir;

            doc.CreatePDFFile(file);

            XmlDocument xml = PdfXml(file, 1);
            Assert.Equal(2, xml.SelectNodes("//image").Count);
            // the wide one within the column (right border 2 cm) at 9:1, the small one between the paragraphs
            Assert.InRange(Value(xml, "//image[1]/@left") + Value(xml, "//image[1]/@width"), 0, Value(xml, "//page/@width") - 56);
            // Integer division of width by height must stay between 8 and 10, so scaling the image
            // to the column keeps its 9:1 shape.
            Assert.InRange(Value(xml, "//image[1]/@width") / Value(xml, "//image[1]/@height"), 8, 10);
            Assert.InRange(Value(xml, "//image[2]/@top"), Value(xml, "//text[1]/@top") + Value(xml, "//text[1]/@height"), 842);
            Assert.InRange(Value(xml, "//text[2]/@top"), Value(xml, "//image[2]/@top") + Value(xml, "//image[2]/@height"), 842);
        }
    }
}
