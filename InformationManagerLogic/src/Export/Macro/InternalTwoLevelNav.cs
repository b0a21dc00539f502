/*
 * Writes a two-level side navigation: every non-draft top-level node as a header link, each
 * followed by links to its non-draft children and a line break. All links start with enough "../"
 * steps to climb from the current page to the export root. They use target="_top", so they open in
 * the top-level browsing context.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class InternalTwoLevelNav : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            //Stelle die komplette oberste Projektebene dar.
            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < ProjectLogic.Instance.ProjectData.Root.Children.Count; i++)
            {
                DirectoryNode n = ProjectLogic.Instance.ProjectData.Root.Children[i];
                if (n.NodeSettings.IsDraft() == false)
                {
                    string s = "";

                    string activeClass = "";
                    // The header gets the active class only when the current page is that
                    // top-level node itself, not when it lies below it.
                    if (n == node)
                    {
                        activeClass = " active";
                    }

                    string link = GetGoBack(node) + n.GetExportDirName() + "/index.html";

                    s = "<a target=\"_top\" href=\"" + link + "\" class=\"leftnavheader" + activeClass + "\">" + n.Label + "</a>" + System.Environment.NewLine;
                    ret.Append(s);

                    // Grandchildren are never listed; only the children of each top-level node are
                    // added.
                    if (n.Children.Count > 0)
                    {
                        ret.Append(AddChildren(n, node));
                    }

                    ret.Append("<br/>" + System.Environment.NewLine);
                }
            }
            input.Replace(GetTag(), ret.ToString());
        }
        
        /// <summary>
        /// Fügt die Kinder des firstLevelNodes ein und generiert die korrekte Datei-Verzweigung
        /// </summary>
        private string AddChildren(DirectoryNode firstLevelNode, DirectoryNode node)
        {
            string links = "";
            foreach (DirectoryNode secondLevelNode in firstLevelNode.Children)
            {
                // Reset for each child, so only the child equal to the current page carries the
                // active class.
                string cls = "";
                if (secondLevelNode.NodeSettings.IsDraft() == false)
                {
                    if (secondLevelNode == node)
                    {
                        cls = " class=\"active\" ";
                    }

                    // Example: with GetGoBack giving "../../", the entry for child B of top-level
                    // node A links to "../../A/B/index.html", using the export folder names of
                    // both nodes.
                    links += "<a target=\"_top\" href=\"" + GetGoBack(node) + firstLevelNode.GetExportDirName() + "/" + secondLevelNode.GetExportDirName() + "/index.html\"" + cls + ">" + secondLevelNode.Label + "</a>" + System.Environment.NewLine;
                }
            }
            return links;
        }
        
        /// <summary>
        /// Gibt den relativen Pfad zurück, der die Ebenenanzahl zurückgeht
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private static string GetGoBack(DirectoryNode node)
        {
            // Builds one "../" per level reported by TreeHelper.GetNodeDepth. For example, a depth
            // of 2 gives "../../", and a depth of 0 gives an empty prefix.
            int level = TreeHelper.GetNodeDepth(node);
            string s = "";
            for (int i = 0; i < level; i++)
            {
                s += "../";
            }
            return s;
        }

        /// <summary>
        /// The name and description are empty text, unlike the other macros, which return resource
        /// strings.
        /// </summary>
        public override string GetDescription()
        {
            return "";
        }

        public override string GetName()
        {
            return "";
        }

        public override string GetTag()
        {
            return "<!--internal_twolevelnav-->";
        }
    }
}
