/*
 * Builds a Bootstrap collapsible navbar from the project's top level: top-level nodes with
 * children become dropdowns and the others become plain links. DoProcess stores the current page
 * in _selectedNode first. GenerateLink and GenerateDropDown read that field to make every link
 * relative to that page, so they only give correct links when called from DoProcess. Apart from
 * its tag, it differs from MenuBarNavMacro only in that plain links lack the topnav class and the
 * name and description are fixed text rather than resources.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class InternalMenuNavBarMacro : AExportMacro
    {
        /// <summary>
        /// The page that links are made relative to. It is overwritten at the start of each
        /// DoProcess call and kept afterwards.
        /// </summary>
        private DirectoryNode _selectedNode;

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            _selectedNode = node;
            StringBuilder sb = new StringBuilder();

            sb.Append("<div class=\"collapse navbar-collapse\">" + System.Environment.NewLine);
            sb.Append("\t<ul class=\"nav navbar-nav\">" + System.Environment.NewLine);

            // Only the top project level is iterated. Drafts are left out, here and in the dropdown.
            for (int i = 0; i < ProjectLogic.Instance.ProjectData.Root.Children.Count; i++)
            {
                DirectoryNode n = ProjectLogic.Instance.ProjectData.Root.Children[i];
                if (n.NodeSettings.IsDraft() == false)
                {
                    // Any child counts, drafts included, so a top-level node whose children are
                    // all drafts gets a dropdown with an empty menu.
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
            string s = "<li><a href=\"" + link + "\">" + currentNode.Label + "</a></li>";
            return s;
        }

        private string GenerateDropDown(DirectoryNode currentNode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<li class=\"dropdown\">" + System.Environment.NewLine);
            // The toggle links to "#" so that a click opens the menu. The top-level node's own
            // page is not linked from this entry.
            sb.Append("\t<a href=\"#\" class=\"dropdown-toggle\" data-toggle=\"dropdown\">" + currentNode.Label + "<b class=\"caret\"></b></a>" + System.Environment.NewLine);
            sb.Append("\t\t<ul class=\"dropdown-menu\">" + System.Environment.NewLine);
            // Only the direct children are listed; deeper levels never appear in the menu.
            foreach (DirectoryNode dirNode in currentNode.Children)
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
            return "<!--internalmenubarnav-->";
        }

        public override string GetDescription()
        {
            return "Fügt ein Bootstrap-Menü ein. Die ersten beidenen Projekt-Ebenen werden dargestellt als Dropdown.";
        }

        public override string GetName()
        {
            return "Menünavigation";
        }
    }
}
