using InformationManagerLogic.FileOperations;
using System.IO;
using System.Xml;

namespace InformationManagerLogic.Model.Template
{
    /// <summary>
    /// One page template of html_template/: its folder (whose name is the template's Name, as the
    /// project's Design.TemplateName keeps it) holds template.html, files/additional.css and
    /// template.xml, which says whether the template shows a breadcrumb and a menu bar.
    /// </summary>
    public class TemplateData
    {
        public string Name { get; set; } = "";

        public bool Breadcrump { get; set; }

        public bool Menubar { get; set; }

        public string HtmlTemplate { get; set; } = "";

        public string CSSTemplate { get; set; } = "";

        /// <summary>
        /// A missing template.xml leaves breadcrumb and menu bar off.
        /// </summary>
        public void LoadTemplate(string dir)
        {
            Name = Path.GetFileName(dir);
            string metaFile = Path.Combine(dir, "template.xml");
            if (File.Exists(metaFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(metaFile);
                Breadcrump = XmlHelper.GetNode(doc, "/template/breadcrumb", false);
                Menubar = XmlHelper.GetNode(doc, "/template/menubar", false);
            }
            HtmlTemplate = FileSystem.LoadTextFile(Path.Combine(dir, "template.html"));
            CSSTemplate = FileSystem.LoadTextFile(Path.Combine(dir, "files", "additional.css"));
        }
    }
}
