/*
 * Replaces its marker with a nested list of the whole subtree below the current page, with links
 * relative to that page.
 */
using InformationManagerLogic.Model;
using System.IO;

namespace InformationManagerLogic.Export.Macro
{
    public class TOCMacro : AExportMacro
    {
        public override string GetTag()
        {
            return "<!--toc-->";
        }

        public override void DoProcess(ref System.Text.StringBuilder input, DirectoryNode node)
        {
            string s = GenerateHtml(ref input, node, "");
            input.Replace(GetTag(), s);
        }

        private string GenerateHtml(ref System.Text.StringBuilder input, DirectoryNode node, string baseLink)
        {
            // A draft node yields nothing, and its whole subtree is skipped with it.
            if (node.NodeSettings.IsDraft() == true)
                return "";

            string html = "";

            html += "<ul>" + System.Environment.NewLine;
            foreach (DirectoryNode child in node.Children)
            {
                if (child.NodeSettings.IsDraft() == false)
                {
                    string path = TreeHelper.GetFullPathForNode(child);
                    string file = Path.Combine(path, child.GetSaveFileName());
                    string label = child.Label;
                    // The link path grows with depth: child A, then grandchild B, gives
                    // A/B/index.html, with folder names from FormatFileNameForExport.
                    string link = baseLink + DirectoryNode.FormatFileNameForExport(child.Label) + "/";
                    // An entry is written only when the node's saved file exists. Its children are
                    // still visited below, so they can appear without their parent's entry.
                    if (File.Exists(file) == true)
                    {
                        // A label such as "# Intro" becomes "Intro".
                        label = label.Replace("#", "");
                        label = label.Trim();
                        html += "\t<li><a href=\"" + link + "index.html" + "\">" + label + "</a></li>" + System.Environment.NewLine;
                    }

                    if (child.Children.Count > 0)
                    {
                        // The nested list follows the item as a sibling inside the same ul.
                        html += GenerateHtml(ref input, child, link);
                    }
                }
            }
            html += "</ul>" + System.Environment.NewLine;
            return html;
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_TOCDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_TOC;
        }
    }
}
