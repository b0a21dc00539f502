using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class SitemapMacro : AExportMacro
    {
        /// <summary>
        /// This builder is a field; each call starts it anew, so every page gets one sitemap.
        /// </summary>
        private StringBuilder _sitemap = new StringBuilder();
        private DirectoryNode _currentNode;

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            _currentNode = node;
            _sitemap.Clear();
            // The map always starts at the project root, not at the current node.
            CreateSitemap(ProjectLogic.Instance.ProjectData.Root);            
            input.Replace(GetTag(), _sitemap.ToString());
        }

        private void CreateSitemap(DirectoryNode node)
        {
            _sitemap.Append("<ul>" + System.Environment.NewLine);
            foreach (DirectoryNode child in node.Children)
            {
                // A draft is skipped together with its whole subtree.
                if (child.NodeSettings.IsDraft() == false)
                {
                    // Links are relative to the page currently being exported.
                    string link = ExportHelper.GetLink(child, _currentNode);
                    string item = "<li><a href=\"" + link + "\">" + GetLabel(child) + "</a></li>" + System.Environment.NewLine;
                    _sitemap.Append(item);
                    if (child.Children.Count > 0)
                    {
                        // Each subtree is nested as its own list inside the parent list.
                        CreateSitemap(child);
                    }
                }
            }

            _sitemap.Append("</ul>" + System.Environment.NewLine);
        }

        /// <summary>
        /// Die Sitemap basiert auf den Labeln des Programms. FirstLineSitemap ersetzt
        /// diese jedoch durch die Ueberschrift aus dem MD
        /// </summary>
        /// <param name="subnode"></param>
        /// <returns></returns>
        protected virtual string GetLabel(DirectoryNode subnode)
        {
            return subnode.Label;
        }

        public override string GetTag()
        {
            return "<!--sitemap-->";
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_SitemapDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Sitemap;
        }
    }
}
