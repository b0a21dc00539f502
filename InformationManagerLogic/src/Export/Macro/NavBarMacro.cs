/*
 * Renders a stacked pill list of the current page's surroundings: a leaf page lists its siblings,
 * and a page with children lists those children.
 */
using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class NavBarMacro : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<ul class=\"nav nav-pills nav-stacked\">");
            DirectoryNode p;
            string upper = "";
            // Example: for leaf C under B, p is B and sibling links get "../", since C's page sits
            // one folder below B's. For B with children, the links go straight into the child
            // folders.
            if (node.Children.Count == 0)
            {
                p = node.Parent;
                upper = "../";
            }
            else
            {
                p = node;
            }

            // p is null only for a root without children, which yields an empty list.
            if (p != null)
            {
                // The ".." entry is left out when p is the root or has an empty label. When
                // present, it always points to ../index.html.
                if (p.Parent != null && p.Label != "")
                {
                    sb.AppendLine("<li role=\"presentation\"><a href=\"../index.html\">..</a></li>");
                }
                foreach (DirectoryNode d in p.Children)
                {
                    string s = "";
                    if (d.NodeSettings.IsDraft() == false)
                    {
                        if (d == node)
                        {
                            s = "<li role=\"presentation\" class=\"active\"><a href=\"#\">" + d.Label + "</a></li>" + System.Environment.NewLine;
                        }
                        else
                        {
                            s = "<li role=\"presentation\"><a href=\"" + upper + d.GetExportDirName() + "/index.html\">" + d.Label + "</a></li>" + System.Environment.NewLine;
                        }
                    }
                    // For a draft, s stays empty, so AppendLine still writes a blank line in its
                    // place.
                    sb.AppendLine(s);
                }
            }

            sb.AppendLine("</ul>");
            input.Replace(GetTag(), sb.ToString());
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_NavBarDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_NavBar;
        }

        public override string GetTag()
        {
            return "<!--navbar-->";
        }
    }
}
