/*
 * Lists the direct, non-draft children of the current page, each linked and titled by its first
 * markdown line.
 */
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export.Macro
{
    public class FirstLineTocMacro : AExportMacro
    {
        public override string GetTag()
        {
            return "<!--firstlinetoc-->";
        }

        public override void DoProcess(ref System.Text.StringBuilder input, DirectoryNode node)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("<ul>" + System.Environment.NewLine);
            // Covers one level only, with no recursion. A page without children still gets an
            // empty <ul></ul> pair.
            foreach (DirectoryNode child in node.Children)
            {
                if (child.NodeSettings.IsDraft() == false)
                {
                    string firstLine = ExportHelper.GetFirstLineFromMD(child);
                    // The link is relative to the current page: the child's folder name as
                    // FormatFileNameForExport makes it from the label, followed by /index.html.
                    string link = DirectoryNode.FormatFileNameForExport(child.Label) + "/index.html";
                    sb.Append("\t<li><a href=\"" + link + "\">" + firstLine + "</a></li>" + System.Environment.NewLine);
                }
            }

            sb.Append("</ul>" + System.Environment.NewLine);

            input.Replace(GetTag(), sb.ToString());
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_FirstLineTocDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_FirstLineToc;
        }
    }
}
