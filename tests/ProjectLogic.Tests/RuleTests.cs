/*
 * Checks three rules in isolation: how free file and folder names are picked, how TreeSync merges
 * a freshly scanned folder tree into a loaded one, and how the macro processor builds navigation
 * without draft pages. The first two rules need no project; they work on a temporary folder and on
 * node trees built by hand. The draft test loads a fixture project through the shared ProjectLogic
 * singleton and disposes of it at the end of its using block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using InformationManagerLogic;
using InformationManagerLogic.Export.Macro;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.Model;
using TestShared;
using Xunit;

namespace ProjectLogicTests
{
    /// <summary>
    /// The rules the page jobs rest on: free names, the tree merge and draft pages.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void FreeNamesNumberFilesFromOneAndFoldersFromTwo()
        {
            // The folder has a unique name under the temp path and is removed in finally, even
            // when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "names_" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(Path.Combine(folder, "Images"));
                // The files are written empty because only their existence matters to the name
                // search.
                File.WriteAllText(Path.Combine(folder, "a.png"), "");
                Assert.Equal(Path.Combine(folder, "b.png"), FileSystem.GetNewFileNameIfFileExists(Path.Combine(folder, "b.png")));
                // Files count from 1: with a.png taken the result is a1.png, and with a1.png taken
                // too it is a2.png; a name that is still free comes back unchanged.
                Assert.Equal(Path.Combine(folder, "a1.png"), FileSystem.GetNewFileNameIfFileExists(Path.Combine(folder, "a.png")));
                File.WriteAllText(Path.Combine(folder, "a1.png"), "");
                Assert.Equal(Path.Combine(folder, "a2.png"), FileSystem.GetNewFileNameIfFileExists(Path.Combine(folder, "a.png")));

                Assert.Equal(Path.Combine(folder, "Text"), FileSystem.GetNextAvailableFolderName(Path.Combine(folder, "Text")));
                // Folders count from 2 instead: with Images taken the result is Images2, then
                // Images3.
                Assert.Equal(Path.Combine(folder, "Images2"), FileSystem.GetNextAvailableFolderName(Path.Combine(folder, "Images")));
                Directory.CreateDirectory(Path.Combine(folder, "Images2"));
                Assert.Equal(Path.Combine(folder, "Images3"), FileSystem.GetNextAvailableFolderName(Path.Combine(folder, "Images")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Links the node both ways, through the constructor's parent and through the parent's
        /// Children list, so the Parent checks below have real links to compare.
        /// </summary>
        private static DirectoryNode Add(DirectoryNode parent, string path)
        {
            DirectoryNode node = new DirectoryNode(parent);
            node.Path = path;
            parent.Children.Add(node);
            return node;
        }

        [Fact]
        public void TreeMergeKeepsKnownNodesDropsGoneAndAppendsNew()
        {
            // The loaded tree has b before a, the reverse of the scan, plus c and a/gone, which
            // the scan no longer has; b carries an Expanded flag that only the loaded tree knows.
            DirectoryNode loaded = new DirectoryNode(null);
            DirectoryNode b = Add(loaded, "b");
            DirectoryNode a = Add(loaded, "a");
            DirectoryNode gone = Add(a, "a/gone");
            Add(loaded, "c");
            b.Expanded = true;

            DirectoryNode scanned = new DirectoryNode(null);
            Add(scanned, "a");
            Add(scanned, "b");
            Add(Add(scanned, "d"), "d/e");
            Add(scanned.Children[0], "a/new");
            FileNode file = new FileNode { Label = "pic.png" };
            // The file goes to the scan's b, which is Children[1].
            scanned.Children[1].Files.Add(file);

            // Syncronize works into loaded in place.
            TreeSync.Syncronize(loaded, scanned);

            // Trace: b and a keep their loaded order and c is dropped, while d is appended. b is
            // the same object with its flag, and it now holds the scanned file, whose parent is
            // reset to b. a loses gone and gains new. d comes over with its child, and its parent
            // is set to loaded.
            Assert.Equal(new[] { "b", "a", "d" }, loaded.Children.Select(n => n.Path));
            Assert.Same(b, loaded.Children[0]);
            Assert.True(b.Expanded);
            Assert.Same(file, b.Files.Single());
            Assert.Same(b, file.Parent);
            Assert.Equal(new[] { "a/new" }, a.Children.Select(n => n.Path));
            Assert.Same(a, a.Children[0].Parent);
            Assert.Same(loaded, loaded.Children[2].Parent);
            Assert.Equal("d/e", loaded.Children[2].Children.Single().Path);
        }

        [Fact]
        public void DraftPagesAreLeftOutOfNavigation()
        {
            using (TestProject project = new TestProject())
            {
                ProjectLogic.Instance.CreateNode(TestProject.Node("Draft"), "Child");
                ProjectLogic.Instance.RefreshProject(true);
                // Child gets its index.md only after the refresh, so it is a page with content and
                // is left out only because it lies under Draft.
                File.WriteAllText(Path.Combine(project.Folder, "Manual", "Draft", "Child", "index.md"), "# Child");
                // The page holds nothing but the toc and sitemap comments, so the output is only
                // generated navigation.
                StringBuilder page = new StringBuilder("<!--toc--><!--sitemap-->");

                MacroProcessor processor = new MacroProcessor();
                processor.Process(ref page, ProjectLogic.Instance.ProjectData.Root, false);

                string html = page.ToString();
                // Links point at html pages, and spaces in folder names become underscores:
                // Getting started/Details gives Getting_started/Details/index.html.
                Assert.Contains("Getting_started/Details/index.html", html);
                Assert.Contains("Reference/index.html", html);
                Assert.DoesNotContain("Draft", html);
                Assert.DoesNotContain("Child", html);

                // The same processor gives the next page the same navigation, not one more copy.
                StringBuilder next = new StringBuilder("<!--toc--><!--sitemap-->");
                processor.Process(ref next, ProjectLogic.Instance.ProjectData.Root, false);
                Assert.Equal(html, next.ToString());
            }
        }
    }
}
