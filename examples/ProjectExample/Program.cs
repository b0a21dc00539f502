using System;
using System.IO;
using InformationManagerLogic;
using InformationManagerLogic.Model;

namespace ProjectExample
{
    /// <summary>
    /// Creates a project with two pages and a child page, as the main window would: the page text
    /// sits in the editor and ProjectLogic saves it when another page is selected and when the
    /// project is saved. Prints the path of the project file.
    /// </summary>
    class Program : IEditor
    {
        private string _text = "";

        public string GetEditorContent()
        {
            return _text;
        }

        static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : "example-project");
            Directory.CreateDirectory(folder);
            AppSettings.Lang = "en";

            ProjectLogic logic = ProjectLogic.Instance;
            Program editor = new Program();
            logic.Editor = editor;
            logic.NewProject(Path.Combine(folder, "Manual.prj"));
            logic.CreateInitialTemplate();
            ProjectData data = logic.ProjectData;
            data.MetaSettings.Title = "Example manual";
            data.ChmExportData.Title = "Example manual";

            DirectoryNode start = editor.AddPage(data.Root, "Getting started", NodeSettings.EditorType.Markdown,
                "# Getting started\n\nWritten on <!--date-->.\n\n<!--toc-->\n\n## Install\n\nCopy the files.\n");
            start.NodeSettings.MetaSettings.HelpId = "10";
            editor.AddPage(start, "Details", NodeSettings.EditorType.Markdown,
                "# Details\n\nThis is <!--nodename-->, below <a href=\"../index.html\">Getting started</a>.\n");
            DirectoryNode reference = editor.AddPage(data.Root, "Reference", NodeSettings.EditorType.Html,
                "<html><head></head><body><h1>Reference</h1><p>All pages:</p><!--sitemap--></body></html>");
            reference.NodeSettings.MetaSettings.HelpId = "20";

            logic.SaveProject();
            Console.WriteLine(data.ProjectFileName);
        }

        /// <summary>
        /// Creates the page's folder, finds its node after the tree refresh, sets its editor type
        /// and puts its text in the editor.
        /// </summary>
        private DirectoryNode AddPage(DirectoryNode parent, string name, NodeSettings.EditorType type, string text)
        {
            ProjectLogic logic = ProjectLogic.Instance;
            logic.CreateNode(parent, name);
            logic.RefreshProject(true);
            DirectoryNode node = parent.Children.Find(child => child.Label == name);
            node.SetEditorType(type);
            logic.SelectNode(ref node);
            _text = text;
            return node;
        }
    }
}
