/*
 * Builds a Bootstrap breadcrumb row from the current node up to, but not including, the tree root,
 * and puts it where the breadcrumb marker stands.
 */
using InformationManagerLogic.Model;
using System.Collections.Generic;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class BreadcrumpMacro : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<div class=\"row\">");
            sb.AppendLine("\t<div class=\"col-md-12\">");
            sb.AppendLine("\t\t<ol class=\"breadcrumb\">");

            DirectoryNode currentNode = node;
            List<string> list = new List<string>();
            string backTo = "";
            // Walks upward while a parent exists, so the root itself never gets an entry. Entries
            // are collected child-first and written in reverse below.
            for (; currentNode != null && currentNode.Parent != null; currentNode = currentNode.Parent)
            {
                string s = currentNode.Label;
                if (s == "")
                    s = "Home";
                // The current page is shown as active text without a link. Every ancestor links to
                // its own index.html through backTo.
                if (currentNode == node)
                {
                    list.Add("<li class=\"active\">" + s + "</li>");
                }
                else
                {
                    list.Add("<li><a href=\"" + backTo + "index.html\">" + s + "</a></li>");
                }
                // Grows by one "../" per step up. For page C under B, C is added while backTo is
                // empty, then B gets "../index.html".
                backTo += "../";
            }
            for(int i = list.Count - 1; i >= 0; i--)
            {
                sb.AppendLine(list[i]);
            }
            sb.AppendLine("\t\t</ol>");
            sb.AppendLine("\t</div>");
            sb.AppendLine("</div>");
            input.Replace(GetTag(), sb.ToString());
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_BreadcrumpDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Breadcrump;
        }

        public override string GetTag()
        {
            return "<!--breadcrumb-->";
        }
    }
}
