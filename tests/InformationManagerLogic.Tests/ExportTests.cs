using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using InformationManagerLogic;
using InformationManagerLogic.CHM;
using InformationManagerLogic.Export;
using InformationManagerLogic.Model;
using TestShared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InformationManagerLogic.Tests
{
    /// <summary>
    /// The exporter's jobs as its Main joins them: LoadProject, the node settings, then the
    /// HTML or CHM exporter.
    /// </summary>
    public class ExportTests : IDisposable
    {
        private readonly TestProject _project = new TestProject();
        private readonly string _target = Path.Combine(Path.GetTempPath(), "export_" + Guid.NewGuid().ToString("N"));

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
            string start = TreeHelper.GetFullPathForNode(TestProject.Node("Getting started"));
            File.WriteAllText(Path.Combine(start, "part.html"), "<p>Included part.</p>");
            File.AppendAllText(Path.Combine(start, "index.md"), "\n<!--include--part.html--/include-->\n\n<!--internalmenubarnav-->\n");
            _project.AddPage(TestProject.Node("Draft"), "Draft child", NodeSettings.EditorType.Markdown, "# Draft child\n");
            _project.AddPage(TestProject.Node("Getting started"), "Draft note", NodeSettings.EditorType.Markdown, "# Note\n").NodeSettings.SetDraft(true);
            ProjectLogic.Instance.SaveProject();
            ProjectLogic.Instance.UnselectNode();
            return start;
        }

        private string Page(string path)
        {
            return File.ReadAllText(Path.Combine(_target, path, "index.html"));
        }

        [Fact]
        public void HtmlExportWritesEveryPageWithTemplateNavigationAndSearch()
        {
            string start = AddDraftChildrenAndInclude();
            // A .webp written beside its image earlier reaches the new export folder.
            File.WriteAllText(Path.Combine(start, "pic.png"), "png");
            File.WriteAllText(Path.Combine(start, "pic.webp"), "webp");
            LoadAsMainDoes();
            ProjectLogic.Instance.ProjectData.GeneralSettings.WebPImage = true;
            new HtmlExporter(true, true, ProjectLogic.Instance.ProjectData, _target).DoExport();

            string details = Page("Getting_started/Details");
            Assert.Contains("navbar-brand", details);
            Assert.Contains("<h1>Details</h1>", details);
            Assert.Contains("This is Details.", details);
            Assert.Contains("<h2>Install</h2>", Page("Getting_started"));
            Assert.Contains("<h1>Reference</h1>", Page("Reference"));
            Assert.DoesNotContain("<!--", details.Replace("<!--menubarstart-->", "").Replace("<!--menubarend-->", ""));

            // Every link of the navigation macros points at an exported page.
            foreach (Match link in Regex.Matches(details, "href ?= ?\"([^\"#]+)\""))
            {
                string file = Path.GetFullPath(Path.Combine(_target, "Getting_started", "Details", link.Groups[1].Value.Trim()));
                Assert.True(File.Exists(file), link.Value);
            }

            string note = LogicRes.KeyLogic_CreatedWithHelpCreator;
            Assert.Contains(note, File.ReadAllText(Path.Combine(_target, "index.html")));
            Assert.DoesNotContain(note, details);

            string search = File.ReadAllText(Path.Combine(_target, "search.js"));
            Assert.Contains("\"filename\": \"Getting_started/Details/index.html\"", search);
            Assert.DoesNotContain(_target, search);

            Assert.False(Directory.Exists(Path.Combine(_target, "Draft")));
            Assert.DoesNotContain("Draft", details);
            Assert.DoesNotContain("Draft", Page("Getting_started"));
            Assert.Contains("<p>Included part.</p>", Page("Getting_started"));
            Assert.True(File.Exists(Path.Combine(_target, "Getting_started", "pic.webp")));
        }

        [Fact]
        public void ChmExportWritesHelpProjectAndCompilesIt()
        {
            AddDraftChildrenAndInclude();
            LoadAsMainDoes();
            AppSettings.HelpCompilerPath = HhcStandIn();
            string chm = Path.Combine(_target, "help.chm");
            new CHMExporter(true, true, ProjectLogic.Instance.ProjectData, chm).DoExport();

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
        }

        /// <summary>
        /// stubs/hhc/hhc, found upwards from the test's folder.
        /// </summary>
        private static string HhcStandIn()
        {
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
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ExporterProcessExplainsWrongCalls()
        {
            Assert.Contains("Usage HTML export", RunExporter("a.prj", "out"));
            Assert.Contains("Could not find project file: " + Path.Combine(_target, "missing.prj"),
                RunExporter("\"" + Path.Combine(_target, "missing.prj") + "\"", "out", "html"));
        }
    }
}
