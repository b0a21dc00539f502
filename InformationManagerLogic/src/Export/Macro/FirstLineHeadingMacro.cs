/*
 * Replaces its marker with the first line that ExportHelper.GetFirstLineFromMD reads for the
 * page's own node, so the heading follows the markdown rather than the node label.
 */
using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class FirstLineHeadingMacro : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            string firstLine = ExportHelper.GetFirstLineFromMD(node);
            input.Replace(GetTag(), firstLine);
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_FirstLineHeadingDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_FirstLineHeading;
        }

        public override string GetTag()
        {
            return "<!--firstlineheader-->";
        }
    }
}
