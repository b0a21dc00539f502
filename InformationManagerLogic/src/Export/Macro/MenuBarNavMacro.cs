/*
 * Renders a Bootstrap navbar of the project's top level and replaces its marker with it. Top-level
 * nodes with children become dropdowns listing their non-draft children, and the rest become links
 * with the topnav class. The current page is stored in _selectedNode at the start of DoProcess, so
 * that GenerateLink and GenerateDropDown, which read it, can make each link relative to that page
 * through ExportHelper.GetLink.
 */
using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class MenuBarNavMacro : AExportMacro
    {
        /// <summary>
        /// Holds a page only from the first DoProcess call on; the two helpers rely on it being
        /// set.
        /// </summary>
        private DirectoryNode _selectedNode;

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            _selectedNode = node;
            StringBuilder sb = new StringBuilder();

            sb.Append("<div class=\"collapse navbar-collapse\">" + System.Environment.NewLine);
            sb.Append("\t<ul class=\"nav navbar-nav\">" + System.Environment.NewLine);

            // Only the top project level is iterated. Drafts are left out, here and in the dropdown.
            for(int i = 0; i < ProjectLogic.Instance.ProjectData.Root.Children.Count; i++)
            {
                DirectoryNode n = ProjectLogic.Instance.ProjectData.Root.Children[i];
                if (n.NodeSettings.IsDraft() == false)
                {
                    // The child count includes drafts, so a node with only draft children still
                    // becomes a dropdown, but with an empty menu.
                    if (n.Children.Count > 0)
                    {
                        sb.Append(GenerateDropDown(n));
                    }
                    else
                    {
                        sb.Append(GenerateLink(n));
                    }
                }
            }

            sb.Append("\t</ul>" + System.Environment.NewLine);
            sb.Append("</div>" + System.Environment.NewLine);

            input.Replace(GetTag(), sb.ToString());
        }

        private string GenerateLink(DirectoryNode currentNode)
        {
            string link = ExportHelper.GetLink(currentNode, _selectedNode);
            // The topnav class is set only on plain top-level links, not on dropdown entries.
            string s = "<li><a href=\"" + link + "\" class=\"topnav\">" + currentNode.Label + "</a></li>";
            return s;
        }

        private string GenerateDropDown(DirectoryNode currentNode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<li class=\"dropdown\">" + System.Environment.NewLine);
            // href="#" keeps the toggle from leaving the page, so the top-level node's own page is
            // not reachable from this entry.
            sb.Append("\t<a href=\"#\" class=\"dropdown-toggle\" data-toggle=\"dropdown\">" + currentNode.Label + "<b class=\"caret\"></b></a>" + System.Environment.NewLine);
            sb.Append("\t\t<ul class=\"dropdown-menu\">" + System.Environment.NewLine);
            foreach(DirectoryNode dirNode in currentNode.Children)
            {
                if (dirNode.NodeSettings.IsDraft()) continue;
                string link = ExportHelper.GetLink(dirNode, _selectedNode);
                sb.Append("\t\t\t<li><a href=\"" + link + "\">" + dirNode.Label + "</a></li>" + System.Environment.NewLine);
            }
            
            sb.Append("\t\t</ul>" + System.Environment.NewLine);
            sb.Append("</li>" + System.Environment.NewLine);
            return sb.ToString();
        }

        public override string GetTag()
        {
            return "<!--menubarnav-->";
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_MenuBarNavDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_MenuBarNav;
        }
    }
}
