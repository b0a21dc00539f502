/*
 * Integration tests that load a TestProject and export it to HTML and CHM, and that start
 * HelpCreatorExporter.exe under mono. ProjectLogic.Instance is shared by all tests, which is why
 * the assembly turns off parallel test runs. The class is its own ITaskTarget, so an exporter
 * started with Start reports through Done, which stores the message and sets the event the test
 * waits on. Dispose removes the project and the export folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using InformationManagerLogic;
using InformationManagerLogic.CHM;
using InformationManagerLogic.Export;
using InformationManagerLogic.Model;
using InformationManagerLogic.Tasks;
using TestShared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InformationManagerLogic.Tests
{
    /// <summary>
    /// The exporter's jobs as its Main joins them: LoadProject, the node settings, then the
    /// HTML or CHM exporter.
    /// </summary>
    public class ExportTests : ITaskTarget, IDisposable
    {
        private readonly TestProject _project = new TestProject();
        /// <summary>
        /// The "N" format gives a GUID without hyphens, so every test instance gets its own export
        /// folder.
        /// </summary>
        private readonly string _target = Path.Combine(Path.GetTempPath(), "export_" + Guid.NewGuid().ToString("N"));
        private readonly ManualResetEventSlim _done = new ManualResetEventSlim();
        private string _doneMessage;

        void ITaskTarget.Done(object result, string message)
        {
            // The message is stored before Set, so a thread released by Wait reads the value from
            // this call.
            _doneMessage = message;
            _done.Set();
        }

        public void Dispose()
        {
            _project.Dispose();
            if (Directory.Exists(_target))
            {
                Directory.Delete(_target, true);
            }
        }

        private void LoadAsMainDoes()
        {
            // The order matters: the node settings are read from the children of the project just
            // loaded, and the language is set before any export text is made.
            ProjectLogic.Instance.LoadProject(_project.ProjectFile);
            HelpCreatorExporter.Utils.LoadNodeSettings(ProjectLogic.Instance.ProjectData.Root.Children);
            AppSettings.Lang = "en";
            Directory.CreateDirectory(_target);
        }

        /// <summary>
        /// "Getting started" (folder name with a space) includes part.html and holds the menu macro
        /// and the draft child "Draft note"; "Draft" gets the child "Draft child".
        /// </summary>
        private string AddDraftChildrenAndInclude()
        {
            // Nodes are found by their titles.
            string start = TreeHelper.GetFullPathForNode(TestProject.Node("Getting started"));
            File.WriteAllText(Path.Combine(start, "part.html"), "<p>Included part.</p>");
            // Appends the include macro for part.html and the internal menubar macro to the page's
            // Markdown.
            File.AppendAllText(Path.Combine(start, "index.md"), "\n<!--include--part.html--/include-->\n\n<!--internalmenubarnav-->\n");
            _project.AddPage(TestProject.Node("Draft"), "Draft child", NodeSettings.EditorType.Markdown, "# Draft child\n");
            // Two drafts to check: a child under "Draft" and a child that is itself marked as a
            // draft. Both must stay out of every export.
            _project.AddPage(TestProject.Node("Getting started"), "Draft note", NodeSettings.EditorType.Markdown, "# Note\n").NodeSettings.SetDraft(true);
            // Saved to disk because LoadAsMainDoes reloads the project from its file, and changes
            // that were not saved would be lost.
            ProjectLogic.Instance.SaveProject();
            ProjectLogic.Instance.UnselectNode();
            return start;
        }

        private string Page(string path)
        {
            // Each page is exported as a folder that holds an index.html.
            return File.ReadAllText(Path.Combine(_target, path, "index.html"));
        }

        [Fact]
        public void HtmlExportWritesEveryPageWithTemplateNavigationAndSearch()
        {
            string start = AddDraftChildrenAndInclude();
            // A .webp written beside its image earlier reaches the new export folder.
            File.WriteAllText(Path.Combine(start, "pic.png"), "png");
            File.WriteAllText(Path.Combine(start, "pic.webp"), "webp");
            File.WriteAllText(Path.Combine(start, "R&D.png"), "png");
            File.WriteAllText(Path.Combine(start, "R&D.webp"), "webp");
            // An ampersand in both the image name and its alt text tests the escaping in the
            // sitemap.
            File.AppendAllText(Path.Combine(start, "index.md"), "\n<img src=\"R&D.png\" alt=\"Tom & Jerry\" />\n");
            LoadAsMainDoes();
            GeneralSettings settings = ProjectLogic.Instance.ProjectData.GeneralSettings;
            settings.WebPImage = true;
            settings.Sitemap = true;
            settings.ImageSitemap = true;
            // UrlProject gives the sitemap its absolute URLs, as the final assert shows.
            settings.UrlProject = "http://example.org/";
            new HtmlExporter(true, true, ProjectLogic.Instance.ProjectData, _target).DoExport();

            // The folder name "Getting started" becomes "Getting_started" in the export.
            string details = Page("Getting_started/Details");
            Assert.Contains("navbar-brand", details);
            Assert.Contains("<h1>Details</h1>", details);
            Assert.Contains("This is Details.", details);
            Assert.Contains("<h2>Install</h2>", Page("Getting_started"));
            Assert.Contains("<h1>Reference</h1>", Page("Reference"));
            // Once the menubar markers are removed, no HTML comment may be left, so every macro
            // was replaced.
            Assert.DoesNotContain("<!--", details.Replace("<!--menubarstart-->", "").Replace("<!--menubarend-->", ""));

            // Every link of the navigation macros points at an exported page.
            foreach (Match link in Regex.Matches(details, "href ?= ?\"([^\"#]+)\""))
            {
                string file = Path.GetFullPath(Path.Combine(_target, "Getting_started", "Details", link.Groups[1].Value.Trim()));
                Assert.True(File.Exists(file), link.Value);
            }

            string note = LogicRes.KeyLogic_CreatedWithHelpCreator;
            // The created-with note appears on the root page only.
            Assert.Contains(note, File.ReadAllText(Path.Combine(_target, "index.html")));
            Assert.DoesNotContain(note, details);

            string search = File.ReadAllText(Path.Combine(_target, "search.js"));
            // search.js lists paths relative to the export root and never the absolute temporary
            // path.
            Assert.Contains("\"filename\": \"Getting_started/Details/index.html\"", search);
            Assert.DoesNotContain(_target, search);

            // Leaving out the "Draft" folder also removes its child "Draft child".
            Assert.False(Directory.Exists(Path.Combine(_target, "Draft")));
            Assert.DoesNotContain("Draft", details);
            Assert.DoesNotContain("Draft", Page("Getting_started"));
            Assert.Contains("<p>Included part.</p>", Page("Getting_started"));
            // The internal menu closes what it opens.
            Assert.Equal(Regex.Matches(Page("Getting_started"), "<div").Count, Regex.Matches(Page("Getting_started"), "</div>").Count);
            Assert.True(File.Exists(Path.Combine(_target, "Getting_started", "pic.webp")));

            // The sitemap stays XML with an ampersand in a file name and an alt text.
            XmlDocument sitemap = new XmlDocument();
            // Load throws on malformed XML, so an unescaped ampersand would fail here. InnerText
            // joins the location and the caption with their entities decoded.
            sitemap.Load(Path.Combine(_target, "sitemap.xml"));
            Assert.Contains("http://example.org/Getting_started/R&D.pngTom & Jerry", sitemap.InnerText);
        }

        [Fact]
        public void ChmExportWritesHelpProjectAndCompilesIt()
        {
            AddDraftChildrenAndInclude();
            LoadAsMainDoes();
            AppSettings.HelpCompilerPath = HhcStandIn();
            string chm = Path.Combine(_target, "help.chm");
            new CHMExporter(true, true, ProjectLogic.Instance.ProjectData, chm).DoExport();

            // The exporter writes its help project files into this fixed folder under the
            // temporary path.
            string folder = Path.Combine(Path.GetTempPath(), "im_chm_export");
            Assert.Contains("Title=Test manual", File.ReadAllText(Path.Combine(folder, "chm_project.hhp")));
            string toc = File.ReadAllText(Path.Combine(folder, "toc.hhc"));
            Assert.Contains("value=\"Getting_started/Details/index.html\"", toc);
            Assert.DoesNotContain("Draft", toc);
            string index = File.ReadAllText(Path.Combine(folder, "index.hhk"));
            Assert.Contains("value=\"Reference\"", index);
            Assert.DoesNotContain("Draft", index);
            Assert.Contains("IDH_10=Getting_started/index.html", File.ReadAllText(Path.Combine(folder, "alias.h")));
            Assert.Contains("#define IDH_20 20;", File.ReadAllText(Path.Combine(folder, "map.h")));
            Assert.True(new FileInfo(chm).Length > 0);

            // The settings preview fills the breadcrumb macro's tag.
            string preview = File.ReadAllText(new ChmSettingsPreviewGenerator().GeneratePreview("<!--breadcrumb-->"));
            Assert.Contains("class=\"breadcrumb\"", preview);

            // Started as the main window starts it, a failed export reports its error, not success.
            AppSettings.HelpCompilerPath = Path.Combine(folder, "toc.hhc");
            new CHMExporter(true, true, ProjectLogic.Instance.ProjectData, chm) { Target = this }.Start();
            // Start returns at once, and the result comes only through Done. Waiting up to 60
            // seconds keeps a lost callback from blocking the run.
            Assert.True(_done.Wait(TimeSpan.FromSeconds(60)), "no Done");
            Assert.NotEqual(LogicRes.Exporter_ExportSuccess, _doneMessage);
        }

        /// <summary>
        /// stubs/hhc/hhc, found upwards from the test's folder.
        /// </summary>
        private static string HhcStandIn()
        {
            // Walks up from the test's base folder until stubs/hhc/hhc turns up. It throws once
            // the root has been passed.
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string hhc = Path.Combine(dir.FullName, "stubs", "hhc", "hhc");
                if (File.Exists(hhc))
                {
                    return hhc;
                }
            }
            throw new FileNotFoundException("stubs/hhc/hhc");
        }

        private static string RunExporter(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HelpCreatorExporter.exe");
            // The arguments are joined with spaces, so a caller must quote any path that holds
            // spaces, as the second call below does.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                // Standard output is read to its end before WaitForExit, so a full pipe buffer
                // cannot block the child process while the test waits on it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ExporterProcessExplainsWrongCalls()
        {
            // Two arguments without an export type give the usage text.
            Assert.Contains("Usage HTML export", RunExporter("a.prj", "out"));
            Assert.Contains("Could not find project file: " + Path.Combine(_target, "missing.prj"),
                RunExporter("\"" + Path.Combine(_target, "missing.prj") + "\"", "out", "html"));
        }
    }
}
