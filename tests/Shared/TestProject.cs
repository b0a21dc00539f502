using System;
using System.IO;
using InformationManagerLogic;
using InformationManagerLogic.Model;

namespace TestShared
{
    /// <summary>
    /// Builds a project in a new temporary folder the way the main window does, through
    /// ProjectLogic with itself as the editor: the root page, "Getting started" (Markdown, HelpId
    /// 10) with the child "Details" (Markdown), "Reference" (HTML, HelpId 20) and "Draft"
    /// (Markdown, a draft). Text typed into the editor is saved when another page is selected.
    /// </summary>
    public class TestProject : IEditor, IDisposable
    {
        public string Text = "";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "tp_" + Guid.NewGuid().ToString("N"));
        public readonly string ProjectFile;

        public TestProject()
        {
            AppSettings.Lang = "en";
            ProjectLogic logic = ProjectLogic.Instance;
            logic.Editor = this;
            logic.NewProject(Path.Combine(Folder, "Manual.prj"));
            logic.CreateInitialTemplate();
            ProjectData data = logic.ProjectData;
            data.MetaSettings.Title = "Test manual";
            data.ChmExportData.Title = "Test manual";

            DirectoryNode start = AddPage(data.Root, "Getting started", NodeSettings.EditorType.Markdown,
                "# Getting started\n\nWritten on <!--date-->.\n\n## Install\n\nCopy the files.\n");
            start.NodeSettings.MetaSettings.HelpId = "10";
            AddPage(start, "Details", NodeSettings.EditorType.Markdown, "# Details\n\nThis is <!--nodename-->.\n");
            DirectoryNode reference = AddPage(data.Root, "Reference", NodeSettings.EditorType.Html,
                "<html><head></head><body><h1>Reference</h1><p>All pages:</p><!--sitemap--></body></html>");
            reference.NodeSettings.MetaSettings.HelpId = "20";
            AddPage(data.Root, "Draft", NodeSettings.EditorType.Markdown, "# Draft\n\nNot ready.\n");
            Node("Draft").NodeSettings.SetDraft(true);
            logic.SaveProject();
            logic.UnselectNode();
            ProjectFile = data.ProjectFileName;
        }

        public string GetEditorContent()
        {
            return Text;
        }

        /// <summary>
        /// The node of the loaded project at the given path, e.g. "Getting started/Details".
        /// </summary>
        public static DirectoryNode Node(string path)
        {
            DirectoryNode node = ProjectLogic.Instance.ProjectData.Root;
            foreach (string label in path.Split('/'))
            {
                node = node.Children.Find(child => child.Label == label);
            }
            return node;
        }

        /// <summary>
        /// Creates the page's folder, finds its node after the tree refresh, sets its editor type,
        /// selects it and types its text.
        /// </summary>
        public DirectoryNode AddPage(DirectoryNode parent, string name, NodeSettings.EditorType type, string text)
        {
            ProjectLogic logic = ProjectLogic.Instance;
            logic.CreateNode(parent, name);
            logic.RefreshProject(true);
            DirectoryNode node = parent.Children.Find(child => child.Label == name);
            node.SetEditorType(type);
            logic.SelectNode(ref node);
            Text = text;
            return node;
        }

        public void Dispose()
        {
            ProjectLogic.Instance.StopFileSystemWatch();
            Directory.Delete(Folder, true);
        }
    }
}
