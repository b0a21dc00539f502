/*
 * Tests GeneratePreview for Markdown and HTML pages, and ExportSelectedNodeToPDF. Select selects a
 * node and then replaces the editor text, which the tests pass to GeneratePreview. Macros written
 * as HTML comments (date, nodename, sitename, toc, sitemap) must be replaced in the output. The
 * PDF is read back with pdftotext, which must be on PATH: once as plain text, and once with word
 * boxes to measure the left margin.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using InformationManagerLogic;
using InformationManagerLogic.Model;
using TestShared;
using Xunit;

namespace ProjectLogicTests
{
    /// <summary>
    /// The preview of the selected page and its PDF export.
    /// </summary>
    public class PreviewTests : IDisposable
    {
        private readonly TestProject _project = new TestProject();
        private readonly ProjectLogic _logic = ProjectLogic.Instance;

        public void Dispose()
        {
            _project.Dispose();
        }

        private void Select(string path, string text)
        {
            DirectoryNode node = TestProject.Node(path);
            _logic.SelectNode(ref node);
            // Overwrites whatever text the node loaded with the text under test.
            _project.Text = text;
        }

        [Fact]
        public void MarkdownPreviewRunsBothMacroPassesAndCopiesThePageFiles()
        {
            Select("Getting started", "# Start\n\nOn <!--date--> in <!--nodename--> of <!--sitename-->.\n\n<!--toc-->\n");
            string image = Path.Combine(_project.Folder, "shot.png");
            File.WriteAllText(image, "png");
            // Puts shot.png into the selected page's folder, so the preview has to copy it.
            _logic.AddFile(image, false);

            // Returns the path of the HTML file; the page files and _support are copied into the
            // same folder.
            string preview = _logic.GeneratePreview(_project.Text, NodeSettings.EditorType.Markdown);

            string html = File.ReadAllText(preview);
            string folder = Path.GetDirectoryName(preview);
            Assert.Contains("<h1>Start</h1>", html);
            // The date is day.month.year with two-digit day and month, formatted with the
            // invariant culture.
            Assert.Contains("On " + DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) + " in Getting started of My website.", html);
            // The toc macro links to the child pages with relative paths.
            Assert.Contains("<a href=\"Details/index.html\">Details</a>", html);
            Assert.Contains("<link rel=\"stylesheet\" href=\"_support/css/bootstrap.min.css\">", html);
            Assert.True(File.Exists(Path.Combine(folder, "_support", "css", "bootstrap.min.css")));
            Assert.Equal("png", File.ReadAllText(Path.Combine(folder, "shot.png")));
            // The page's index.md source is not copied into the preview.
            Assert.False(File.Exists(Path.Combine(folder, "index.md")));
        }

        [Fact]
        public void HtmlPreviewRestoresEscapedMacrosAndRunsThem()
        {
            // The HTML editor escapes a typed macro as &lt;!--…--&gt;, and the preview turns it
            // back into a comment before replacing it.
            Select("Reference", "<h1>Reference</h1><p>&lt;!--date--&gt; <!--sitename--></p><!--sitemap-->");

            string html = File.ReadAllText(_logic.GeneratePreview(_project.Text, NodeSettings.EditorType.Html));

            Assert.Contains("<p>" + DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) + " My website</p>", html);
            // The sitemap is built from Reference's folder, so its links go up one level with
            // "../".
            Assert.Contains("<li><a href=\"../Getting_started/Details/index.html\">Details</a></li>", html);
            Assert.DoesNotContain("<!--", html);
        }

        private static string PdfToText(string pdf, string option)
        {
            // The final "-" makes pdftotext write to standard output, which is read before
            // WaitForExit.
            ProcessStartInfo info = new ProcessStartInfo("pdftotext", option + " \"" + pdf + "\" -");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        [Fact]
        public void PdfExportPrintsThePreviewWithPageSettingsAndWatermark()
        {
            ProjectData data = _logic.ProjectData;
            data.Document.Header.TextLeft = "Manual header";
            data.Document.Footer.TextRight = "Manual footer";
            data.Document.BorderLeft = 5;
            Select("Getting started", "# Start\n\nPage of <!--sitename-->.\n");
            string pdf = Path.Combine(_project.Folder, "page.pdf");

            _logic.ExportSelectedNodeToPDF(pdf);

            // Whitespace is removed from both sides, so line and word breaks in the extracted text
            // can't affect the match.
            string text = Regex.Replace(PdfToText(pdf, "-raw"), @"\s", "");
            Assert.Contains("Start", text);
            Assert.Contains("PageofMywebsite.", text);
            Assert.Contains("Manualheader", text);
            Assert.Contains("Manualfooter", text);
            Assert.Contains(LogicRes.PDFSharewareHint.Replace(" ", ""), text);
            // The left margin, 5 cm, is where the page's first word begins.
            Match start = Regex.Match(PdfToText(pdf, "-bbox"), "<word xMin=\"([0-9.]+)\"[^>]*>Start</word>");
            // -bbox gives xMin in points, and 5 cm is 5 × 72 / 2.54 ≈ 141.7 pt, which is why the
            // range is 141 to 143.
            Assert.InRange(double.Parse(start.Groups[1].Value, CultureInfo.InvariantCulture), 141, 143);
        }
    }
}
