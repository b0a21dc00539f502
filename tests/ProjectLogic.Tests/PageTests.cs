/*
 * Runs ProjectLogic's page jobs on the TestProject tree: creating, selecting, renaming, copying,
 * deleting and moving pages, and adding and opening files. The inner Observer stands in for the
 * editor. It is registered on ProjectData in the constructor and removed in Dispose, keeps the
 * text that comes with NodeSelected, and Select copies that text into _project.Text. Tests then
 * overwrite _project.Text and check that the next save writes it to the page file. After changing
 * folders, most tests call RefreshProject(true), so the tree is rebuilt before TestProject.Node
 * looks a node up. The top level starts as Getting started, Reference, Draft.
 */
using System;
using System.IO;
using System.Linq;
using InformationManagerLogic;
using InformationManagerLogic.Model;
using TestShared;
using Utils.Observer;
using Xunit;

namespace ProjectLogicTests
{
    /// <summary>
    /// The page jobs of the tree and the editor, each followed by the tree refresh the main window
    /// makes when the project's files change.
    /// </summary>
    public class PageTests : IDisposable
    {
        private readonly TestProject _project = new TestProject();
        private readonly ProjectLogic _logic = ProjectLogic.Instance;
        private readonly Observer _observer = new Observer();

        /// <summary>
        /// The main window's view: it takes the page text from the NodeSelected notification.
        /// </summary>
        private class Observer : IObserver
        {
            /// <summary>
            /// The text of the last NodeSelected notification; every other notification type is
            /// ignored.
            /// </summary>
            public string Content;

            public void Notify(Notification info)
            {
                if (info.NotificationType == Notification.Type.NodeSelected)
                {
                    Content = (string)info.Data;
                }
            }
        }

        public PageTests()
        {
            _logic.ProjectData.Register(_observer);
        }

        public void Dispose()
        {
            _logic.ProjectData.UnRegister(_observer);
            _project.Dispose();
        }

        /// <summary>
        /// Builds a path under ProjectPath from the tree labels, with their spaces kept, unlike the
        /// exported site.
        /// </summary>
        private string PageFile(string path, string file)
        {
            return Path.Combine(_logic.ProjectData.ProjectPath, path, file);
        }

        /// <summary>
        /// SelectNode takes the node by ref, and the page text arrives through the observer during
        /// that call.
        /// </summary>
        private void Select(string path)
        {
            DirectoryNode node = TestProject.Node(path);
            _logic.SelectNode(ref node);
            _project.Text = _observer.Content;
        }

        private string[] Labels(string path)
        {
            // An empty path means the root.
            DirectoryNode node = path == "" ? _logic.ProjectData.Root : TestProject.Node(path);
            return node.Children.Select(child => child.Label).ToArray();
        }

        [Fact]
        public void CreateNodeAddsAPageFolder()
        {
            _logic.CreateNode(TestProject.Node("Getting started"), "Upgrade");
            _logic.RefreshProject(true);

            Assert.True(Directory.Exists(PageFile("Getting started", "Upgrade")));
            Assert.Equal(new[] { "Details", "Upgrade" }, Labels("Getting started"));
        }

        [Fact]
        public void SelectNodeSavesThePreviousPageAndLoadsTheNext()
        {
            // Reloads the project from its file, so the selection starts from freshly loaded data.
            _logic.LoadProject(_project.ProjectFile);
            Select("Getting started");
            Assert.StartsWith("# Getting started", _project.Text);
            _project.Text = "# Getting started\n\nChanged.\n";

            // Selecting another page first saves the current one with the edited text, then loads
            // Reference.
            Select("Reference");

            Assert.Equal("# Getting started\n\nChanged.\n", File.ReadAllText(PageFile("Getting started", "index.md")));
            Assert.StartsWith("<html><head></head><body><h1>Reference</h1>", _project.Text);
            DirectoryNode reference = _logic.ProjectData.SelectedNode;
            Assert.Same(TestProject.Node("Reference"), reference);
            Assert.Equal(NodeSettings.EditorType.Html, reference.GetEditorType());
            // The help id is read from the page's meta settings.
            Assert.Equal("20", reference.NodeSettings.MetaSettings.HelpId);
        }

        [Fact]
        public void UnselectNodeSavesThePage()
        {
            Select("Getting started/Details");
            _project.Text = "# Details\n\nNew text.\n";

            _logic.UnselectNode();

            Assert.Null(_logic.ProjectData.SelectedNode);
            Assert.Equal("# Details\n\nNew text.\n", File.ReadAllText(PageFile("Getting started/Details", "index.md")));

            // A page that can't be saved, its folder gone, says so instead of losing the text.
            Select("Getting started/Details");
            Directory.Delete(PageFile("Getting started/Details", ""), true);
            // ThrowsAny also accepts IOException subclasses, such as the error for a missing
            // directory.
            Assert.ThrowsAny<IOException>(() => _logic.UnselectNode());
        }

        [Fact]
        public void RenameNodeMovesTheFolderAndKeepsThePagesPlaceIdAndState()
        {
            _logic.CreateNode(TestProject.Node("Reference"), "Classes");
            _logic.RefreshProject(true);
            DirectoryNode reference = TestProject.Node("Reference");
            // Set before the rename so the test can check it carries over to the renamed node.
            reference.Expanded = true;
            string id = reference.Id, childId = TestProject.Node("Reference/Classes").Id;
            Select("Reference");
            _project.Text = "<html><body><h1>API</h1></body></html>";

            // The rename also saves the selected page, so the edited text ends up in the moved
            // folder's index.html.
            _logic.RenameNode(reference, "API");
            _logic.RefreshProject(true);

            // RenameData records the parent (here the root) and the new label.
            Assert.Equal(_logic.ProjectData.Root.Id, _logic.ProjectData.RenameData.ParentID);
            Assert.Equal("API", _logic.ProjectData.RenameData.NodeLabel);
            Assert.False(Directory.Exists(PageFile("Reference", "")));
            // API stays in Reference's place between Getting started and Draft, and keeps its id
            // and its child's id.
            Assert.Equal(new[] { "Getting started", "API", "Draft" }, Labels(""));
            Assert.Equal(id, TestProject.Node("API").Id);
            Assert.True(TestProject.Node("API").Expanded);
            Assert.Equal(childId, TestProject.Node("API/Classes").Id);
            Assert.Equal("<html><body><h1>API</h1></body></html>", File.ReadAllText(PageFile("API", "index.html")));

            // A name a sibling already has is refused, and the page keeps its folder and place.
            Assert.ThrowsAny<IOException>(() => _logic.RenameNode(TestProject.Node("API"), "Getting started"));
            // After the refused rename, the rebuilt tree still shows the earlier order and id.
            _logic.RefreshProject(true);
            Assert.Equal(new[] { "Getting started", "API", "Draft" }, Labels(""));
            Assert.Equal(id, TestProject.Node("API").Id);
        }

        [Fact]
        public void CopyNodeTakesAFreeNameAndMoveRemovesTheSource()
        {
            // Copying Details into its own parent gives the free name "Details2". The second call,
            // with true, moves Reference under Getting started and removes it from the root.
            _logic.CopyNode(TestProject.Node("Getting started/Details"), TestProject.Node("Getting started"), false);
            _logic.CopyNode(TestProject.Node("Reference"), TestProject.Node("Getting started"), true);
            _logic.RefreshProject(true);

            Assert.Equal(new[] { "Details", "Details2", "Reference" }, Labels("Getting started"));
            Assert.Equal(new[] { "Getting started", "Draft" }, Labels(""));
            Assert.Equal(File.ReadAllText(PageFile("Getting started/Details", "index.md")), File.ReadAllText(PageFile("Getting started/Details2", "index.md")));
            Assert.Contains("<h1>Reference</h1>", File.ReadAllText(PageFile("Getting started/Reference", "index.html")));
        }

        [Fact]
        public void DeleteDirectoryNodeRemovesThePageAndItsChildren()
        {
            // Selects a child of the page about to be deleted, to show that deleting the parent
            // also clears the selection.
            Select("Getting started/Details");

            _logic.DeleteDirectoryNode(TestProject.Node("Getting started"));
            _logic.RefreshProject(true);

            Assert.Null(_logic.ProjectData.SelectedNode);
            Assert.False(Directory.Exists(PageFile("Getting started", "")));
            Assert.Equal(new[] { "Reference", "Draft" }, Labels(""));
        }

        [Fact]
        public void MoveSelectedElementUpAndDownSwapWithTheNeighbour()
        {
            Select("Reference");
            DirectoryNode reference = TestProject.Node("Reference");

            // Moving from index 1 to 0 returns true; at the top it returns false. Two moves down
            // take it to the end, where a third returns false.
            Assert.True(_logic.MoveSelectedElementUp(reference));
            Assert.Equal(new[] { "Reference", "Getting started", "Draft" }, Labels(""));
            Assert.False(_logic.MoveSelectedElementUp(reference));
            Assert.True(_logic.MoveSelectedElementDown(reference));
            Assert.True(_logic.MoveSelectedElementDown(reference));
            Assert.Equal(new[] { "Getting started", "Draft", "Reference" }, Labels(""));
            Assert.False(_logic.MoveSelectedElementDown(reference));
        }

        [Fact]
        public void MoveNodeToIndexReordersAndSelectsTheNode()
        {
            Select("Getting started");
            _project.Text = "# Getting started\n\nMoved.\n";

            // Moving a node saves the open page first and then selects the moved node.
            _logic.MoveNodeToIndex(TestProject.Node("Draft"), 0);

            Assert.Equal(new[] { "Draft", "Getting started", "Reference" }, Labels(""));
            Assert.Same(TestProject.Node("Draft"), _logic.ProjectData.SelectedNode);
            Assert.Equal("# Getting started\n\nMoved.\n", File.ReadAllText(PageFile("Getting started", "index.md")));
        }

        [Fact]
        public void SetEditorTypeChangesThePageFile()
        {
            // The editor type is set before the reload, and the HTML file is written, so after
            // LoadProject the page opens as HTML with that text.
            TestProject.Node("Getting started/Details").SetEditorType(NodeSettings.EditorType.Html);
            File.WriteAllText(PageFile("Getting started/Details", "index.html"), "<p>As HTML</p>");
            _logic.LoadProject(_project.ProjectFile);

            Select("Getting started/Details");

            Assert.Equal(NodeSettings.EditorType.Html, _logic.ProjectData.SelectedNode.GetEditorType());
            Assert.Equal("<p>As HTML</p>", _project.Text);
        }

        [Fact]
        public void AddFileTakesAFreeNameAndAddsWebP()
        {
            string image = Path.Combine(_project.Folder, "shot.png");
            File.WriteAllBytes(image, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg=="));
            // With WebPImage on, AddFile also writes a .webp next to every image it adds.
            _logic.ProjectData.GeneralSettings.WebPImage = true;
            Select("Getting started");

            // The first add keeps the name and the second gets "shot1.png". With true, the third
            // reuses "shot.png" and no "shot2.png" is made.
            Assert.Equal("shot.png", _logic.AddFile(image, false));
            Assert.Equal("shot1.png", _logic.AddFile(image, false));
            Assert.Equal("shot.png", _logic.AddFile(image, true));

            Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(PageFile("Getting started", "shot1.png")));
            foreach (string webp in new[] { "shot.webp", "shot1.webp" })
            {
                byte[] bytes = File.ReadAllBytes(PageFile("Getting started", webp));
                // Bytes 8 to 11 of a RIFF WebP file spell "WEBP".
                Assert.Equal("WEBP", System.Text.Encoding.ASCII.GetString(bytes, 8, 4));
            }
            Assert.False(File.Exists(PageFile("Getting started", "shot2.png")));
        }

        [Fact]
        public void OpenFileFallsBackWithoutAnAssociatedProgram()
        {
            // Refreshing lists the page's files, including _meta.xml.
            _logic.RefreshProject(true);
            FileNode file = TestProject.Node("Getting started").Files.Single(f => f.Label == "_meta.xml");

            // The test asks only that OpenFile returns without throwing and leaves the file where
            // it was.
            _logic.OpenFile(file);

            Assert.True(File.Exists(PageFile("Getting started", "_meta.xml")));
        }
    }
}
