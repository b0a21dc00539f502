/*
 * Drives the shared ProjectLogic singleton through whole project jobs against a fixture project on
 * disk, checking both the files it writes and the model it rebuilds. xUnit makes a new class
 * instance for every test, so each test gets its own TestProject, and Dispose releases it
 * afterwards. Every test works on the same singleton and its ProjectData, so the assembly
 * attribute below turns off parallel runs; two tests running at once would load projects over each
 * other. Judging by the assertions, the fixture project is Manual.prj with top-level folders
 * Getting started (which holds Details), Reference and Draft, in that order.
 */
using System;
using System.IO;
using System.Linq;
using DALogic;
using ICSharpCode.SharpZipLib.Zip;
using InformationManagerLogic;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.HelpExport;
using InformationManagerLogic.Model;
using TestShared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectLogicTests
{
    /// <summary>
    /// The project jobs of the main window: new, save and load, refresh, archive and help export.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        private readonly TestProject _project = new TestProject();
        /// <summary>
        /// Every test shares this one object, and its ProjectData is whichever project was loaded
        /// last.
        /// </summary>
        private readonly ProjectLogic _logic = ProjectLogic.Instance;

        public void Dispose()
        {
            _project.Dispose();
        }

        [Fact]
        public void NewProjectCreatesFolderTemplateAndPlaceholders()
        {
            string file = Path.Combine(_project.Folder, "second", "Help.prj");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            _logic.NewProject(file);

            // The project does not land beside the given file: for second/Help.prj it gets its own
            // folder, second/Help, named after the file, with Help.prj inside it.
            string folder = Path.Combine(_project.Folder, "second", "Help");
            string app = FileSystem.GetApplicationPath();
            Assert.Equal(Path.Combine(folder, "Help.prj"), _logic.ProjectData.ProjectFileName);
            Assert.True(File.Exists(Path.Combine(folder, "Help.prj")));
            // The meta defaults and the first HTML template both come from the application folder,
            // and their copies must match them text for text.
            Assert.Equal(File.ReadAllText(Path.Combine(app, "res", "default_meta.xml")), File.ReadAllText(Path.Combine(folder, "_meta.xml")));
            Assert.Equal(File.ReadAllText(Path.Combine(app, "html_template", "1", "template.html")), File.ReadAllText(Path.Combine(folder, "_internal", "template.html")));
            // The template is also read into the model, not just copied, so its content shows up
            // in Design.Template.
            Assert.Contains("navbar", _logic.ProjectData.Design.Template);
            // A new project starts with exactly these three placeholders, in this order, and with
            // an empty tree.
            Assert.Equal(new[] { "sitename", "author", "description" }, _logic.ProjectData.Design.Placeholders.Select(p => p.Id));
            Assert.Equal("My website", _logic.ProjectData.Design.Placeholders[0].Content);
            Assert.Empty(_logic.ProjectData.Root.Children);
        }

        [Fact]
        public void SaveAndLoadKeepSettingsTreeAndUserData()
        {
            // One value is set in every settings group that is saved, so a group left out of
            // saving or loading shows up as a failed assertion below.
            ProjectData data = _logic.ProjectData;
            data.GeneralSettings.UrlProject = "https://example.org/help";
            data.StandardEditorType = NodeSettings.EditorType.Markdown;
            data.Design.Placeholders[0].Content = "Manual site";
            data.Design.CSS = "body { color: red; }";
            data.FTPSettings.Server = "ftp.example.org";
            data.MetaSettings.Date = new DateTime(2024, 5, 6, 7, 8, 9);
            data.Document.BorderLeft = 3.5;
            data.Document.Footer.TextRight = "Foot";
            data.HelpExporterData.Title = "Viewer";
            data.ChmExportData.StartPage = "Reference/index.html";
            data.ExportPath = "/tmp/site";

            DirectoryNode reference = TestProject.Node("Reference");
            // Moving Reference to index 0 turns the order Getting started, Reference, Draft into
            // Reference, Getting started, Draft, which differs from the folder names sorted, so
            // the reload has to keep the saved order.
            _logic.MoveNodeToIndex(reference, 0);
            TestProject.Node("Getting started").Expanded = true;
            // The ids are taken after the move, so ids[0] is the id of Reference.
            string[] ids = data.Root.Children.Select(child => child.Id).ToArray();
            data.SelectedNodeCaret = 12;
            _logic.SaveProject();
            // Saving also adds the project file to the recent list in the application's data
            // folder.
            string recent = Path.Combine(GlobalFunctions.GetAppDataPath("DA-HelpCreator"), "recent.txt");
            Assert.Contains(_project.ProjectFile, File.ReadAllLines(recent));
            _logic.LoadProject(_project.ProjectFile);

            // Data is fetched again after loading so that the checks read the reloaded project.
            data = _logic.ProjectData;
            Assert.Equal("https://example.org/help", data.GeneralSettings.UrlProject);
            Assert.Equal(NodeSettings.EditorType.Markdown, data.StandardEditorType);
            Assert.Equal("Manual site", data.Design.Placeholders[0].Content);
            Assert.Equal("body { color: red; }", data.Design.CSS);
            Assert.Equal("ftp.example.org", data.FTPSettings.Server);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), data.MetaSettings.Date);
            Assert.Equal(3.5, data.Document.BorderLeft);
            Assert.Equal("Foot", data.Document.Footer.TextRight);
            Assert.Equal("Viewer", data.HelpExporterData.Title);
            Assert.Equal("Reference/index.html", data.ChmExportData.StartPage);

            Assert.Equal(new[] { "Reference", "Getting started", "Draft" }, data.Root.Children.Select(child => child.Label));
            // The ids survive the round trip instead of being made anew.
            Assert.Equal(ids, data.Root.Children.Select(child => child.Id));
            Assert.True(TestProject.Node("Getting started").Expanded);
            // The Expanded flag is stored per node: only Getting started was set.
            Assert.False(TestProject.Node("Reference").Expanded);
            Assert.NotNull(TestProject.Node("Getting started/Details"));

            // The saved selection is Reference, the node moved above, and the caret position is
            // stored along with it.
            Assert.Equal(ids[0], data.LastSelectedNodeID);
            Assert.Equal(12, data.SelectedNodeCaret);
            Assert.Equal("/tmp/site", data.ExportPath);
        }

        [Fact]
        public void RefreshProjectMergesFoldersChangedOnDisk()
        {
            DirectoryNode start = TestProject.Node("Getting started");
            start.Expanded = true;
            // One folder is added and one deleted directly on disk, without going through the
            // logic.
            Directory.CreateDirectory(Path.Combine(_logic.ProjectData.ProjectPath, "Appendix"));
            Directory.Delete(Path.Combine(_logic.ProjectData.ProjectPath, "Reference"), true);

            _logic.RefreshProject(true);

            // Known folders keep their place, the deleted Reference drops out, and the new
            // Appendix is appended at the end instead of being sorted in.
            Assert.Equal(new[] { "Getting started", "Draft", "Appendix" }, _logic.ProjectData.Root.Children.Select(child => child.Label));
            // The merge keeps the existing node object, so its Expanded flag and its loaded
            // settings, such as help id 10, stay as they were.
            Assert.Same(start, TestProject.Node("Getting started"));
            Assert.True(start.Expanded);
            Assert.Equal("10", start.NodeSettings.MetaSettings.HelpId);
            Assert.Equal("Details", start.Children.Single().Label);
            // A new node's path is relative to the project folder.
            Assert.Equal("Appendix", TestProject.Node("Appendix").Path);
        }

        [Fact]
        public void ArchiveZipsTheProjectFolderWithPagesThatHaveNoFile()
        {
            // Empty is a page folder with no page file in it, which is the case the archive must
            // not lose.
            _logic.CreateNode(_logic.ProjectData.Root, "Empty");
            string zip = Path.Combine(_project.Folder, "backup.zip");
            _logic.Archive(zip);
            // CreateEmptyDirectories is set for extraction as well, so the directory entry for
            // Empty comes back as a folder.
            new FastZip { CreateEmptyDirectories = true }.ExtractZip(zip, Path.Combine(_project.Folder, "unpacked"), null);

            Assert.True(Directory.Exists(Path.Combine(_project.Folder, "unpacked", "Empty")));

            using (ZipFile file = new ZipFile(zip))
            {
                // Zip entry names use forward slashes and are relative to the project folder, so
                // the project file sits at the top of the archive.
                string[] names = file.Cast<ZipEntry>().Select(entry => entry.Name).ToArray();
                Assert.Contains("Manual.prj", names);
                Assert.Contains("_internal/template.html", names);
                Assert.Contains("Getting started/Details/index.md", names);
                Assert.Contains("Reference/index.html", names);
            }
        }

        [Fact]
        public void HelpExportWritesViewerSettings()
        {
            HelpExporterData help = _logic.ProjectData.HelpExporterData;
            help.Title = "Manual help";
            help.WindowWidth = 900;
            help.StartMaximized = true;
            // The viewer's pages go to content/ first, as the HTML export of the help export does.
            string target = Path.Combine(_project.Folder, "viewer");
            Directory.CreateDirectory(Path.Combine(target, "content"));

            // The exporter takes no settings; it reads them from the shared ProjectData, which is
            // why the test sets them through _logic.
            new HelpExporter().CreateHelpExport(target);

            // The settings come out as an INI file with one [Settings] section; the boolean is
            // written as 1 and the homepage is index.html.
            string[] lines = File.ReadAllLines(Path.Combine(target, "content", "settings.ini"));
            Assert.Equal("[Settings]", lines[0]);
            Assert.Contains("Title=Manual help", lines);
            Assert.Contains("WindowWidth=900", lines);
            Assert.Contains("StartMaximized=1", lines);
            Assert.Contains("Homepage=index.html", lines);
        }
    }
}
