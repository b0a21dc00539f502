/*
 * Unit tests of what the page editors produce: EditorLogic's Markdown or HTML for links, images,
 * abbreviations and closing letters, HtmlCleaner's removal of empty lines and spans, and
 * EditorHtmlDocument's split of a page into head and body. HtmlImporterTests imports an HTML file
 * into a node of a TestProject and checks which images are copied into the page's folder.
 */
using System;
using System.IO;
using InformationManagerLogic;
using InformationManagerLogic.HtmlEditor;
using InformationManagerLogic.Model;
using TestShared;
using Xunit;

namespace LogicJobs.Tests
{
    /// <summary>
    /// What the page editors insert and how they take HTML in.
    /// </summary>
    public class EditorTests
    {
        private readonly EditorLogic _logic = new EditorLogic();

        [Fact]
        public void LinksAreMarkdownUnlessTheyNeedHtml()
        {
            // A link stays Markdown while the flag is false and the fifth argument is empty or
            // blank. An empty text falls back to the URL.
            Assert.Equal("[Home](index.html \"Start\")", _logic.GenerateLink("Home", "index.html", "Start", false, ""));
            Assert.Equal("[a.html](a.html \"\")", _logic.GenerateLink("", "a.html", "", false, " "));
            // The flag true gives an HTML link with target="_blank", and a non-blank fifth
            // argument goes into rel. Both of these need HTML.
            Assert.Equal("<a href=\"https://x.org\" target=\"_blank\">https://x.org</a>",
                _logic.GenerateLink("", "https://x.org", "", true, ""));
            Assert.Equal("<a href=\"b.html\" title=\"B\" rel=\"nofollow\">Bee</a>",
                _logic.GenerateLink("Bee", "b.html", "B", false, "nofollow"));
        }

        [Fact]
        public void ImagesGetAFigureOnlyWithACaption()
        {
            // Without a caption the image is Markdown, and with one it becomes a figure. In the
            // HTML form a blank alt text is left out.
            Assert.Equal("![Logo](logo.png \"Our logo\")", _logic.GenerateImage("logo.png", "Logo", "Our logo"));
            Assert.Equal("<figure role=\"group\"><img src=\"logo.png\" alt=\"Logo\"><figcaption>Fig. 1</figcaption></figure>",
                _logic.GenerateImage("logo.png", "Logo", "", "Fig. 1"));
            Assert.Equal("<img src=\"logo.png\" title=\"T\">", _logic.GenerateImageHTML("logo.png", " ", "T"));
        }

        [Fact]
        public void AbbreviationsAndClosingLetters()
        {
            Assert.Equal("<abbr title=\"HyperText Markup Language\">HTML</abbr>",
                _logic.GenerateAbbreviation("HTML", "HyperText Markup Language"));
            Assert.Equal(")", _logic.GetClosingLetter("("));
            Assert.Equal("]", _logic.GetClosingLetter("[", ")"));
            Assert.Equal("\"", _logic.GetClosingLetter("\"", " "));
            // Before a word nothing is closed, nor is a letter without a partner.
            Assert.Null(_logic.GetClosingLetter("(", "a"));
            Assert.Null(_logic.GetClosingLetter("<"));
        }

        [Fact]
        public void HtmlCleanerRemovesEmptyLinesAndSpans()
        {
            // Spans without attributes are unwrapped, while the span with a class stays. The
            // whitespace-only line and even the empty line inside pre are dropped, and
            // CleanWithSpans unwraps every span.
            string html = "<p><span>plain</span> <span class=\"x\">styled</span></p>\n   \n<pre>a\n\nb</pre>";

            Assert.Equal("<p>plain <span class=\"x\">styled</span></p>\n<pre>a\nb</pre>", new HtmlCleaner().Clean(html));
            Assert.Equal("<p>plain styled</p>\n<pre>a\nb</pre>", new HtmlCleaner().CleanWithSpans(html));
        }

        [Fact]
        public void EditorHtmlDocumentEditsTheBodyAndKeepsTheHead()
        {
            var doc = new EditorHtmlDocument("<html><head><title>T</title></head><BODY>\n<p>old</p>\n</BODY></html>");
            Assert.Equal("<p>old</p>", doc.Body);

            doc.Body = "<p>new</p>";
            string nl = Environment.NewLine;
            // The opening BODY keeps its case, but the closing tags are written in lower case.
            // Environment.NewLine is used because the result's line breaks depend on the platform.
            Assert.Equal("<html><head><title>T</title></head><BODY>" + nl + nl + "<p>new</p>" + nl + "</body>" + nl + "</html>",
                doc.GetHTMLDocument());

            // Text without a body tag is taken whole as the body.
            doc.SetHTML("<p>no body</p>");
            Assert.Equal("<p>no body</p>", doc.Body);

            // A page built from an empty document round-trips its body and its default head.
            var created = new EditorHtmlDocument { Body = "<p>new page</p>" };
            doc = new EditorHtmlDocument(created.GetHTMLDocument());
            Assert.Equal("<p>new page</p>", doc.Body);
            Assert.Equal(created.Head, doc.Head);
        }
    }

    public class HtmlImporterTests : IDisposable
    {
        private readonly TestProject _project = new TestProject();

        public void Dispose()
        {
            _project.Dispose();
        }

        [Fact]
        public void LoadDocumentTakesTheBodyAndCopiesItsImagesIntoThePage()
        {
            // The source folder sits inside the project, with secret.png one folder above it.
            string source = Path.Combine(_project.Folder, "import", "docs");
            Directory.CreateDirectory(Path.Combine(source, "img"));
            File.WriteAllText(Path.Combine(source, "img", "pic.png"), "png");
            File.WriteAllText(Path.Combine(source, "..", "secret.png"), "secret");
            File.WriteAllText(Path.Combine(source, "page.html"),
                "<html><head><title>Old</title></head><body class=\"b\">\n<h1>Imported</h1><img src=\"img/pic.png\"><img src=\"../secret.png\">\n</body></html>");
            DirectoryNode node = TestProject.Node("Reference");

            string body = new HtmlImporter().LoadDocument(Path.Combine(source, "page.html"), node);

            // The body's surrounding newlines are dropped and the img path inside the source
            // folder is cut to its file name. The "../" path is left as it is, and its file is not
            // copied.
            Assert.Equal("<h1>Imported</h1><img src=\"pic.png\"><img src=\"../secret.png\">", body);
            string page = TreeHelper.GetFullPathForNode(node);
            Assert.Equal("png", File.ReadAllText(Path.Combine(page, "pic.png")));
            Assert.False(File.Exists(Path.Combine(page, "secret.png")));
        }
    }
}
