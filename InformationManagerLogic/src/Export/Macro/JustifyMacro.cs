/*
 * Wraps text between the justify markers in a div with justified text alignment.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.Export.Macro
{
    public class JustifyMacro : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            string tagStart = "<div style=\"text-align:justify\">";
            string tagEnd = "</div>";
            // Both marker strings contain no regex special characters, so these matches count them
            // literally.
            int numOpenTags = Regex.Matches(input.ToString(), GetTag()).Count;
            int numCloseTags = Regex.Matches(input.ToString(), GetTagEnd()).Count;
            // The page changes only when opening and closing markers occur equally often.
            // Otherwise everything, markers included, stays as it was; the order or nesting of the
            // markers is not checked.
            if (numOpenTags == numCloseTags)
            {
                input.Replace(GetTag(), tagStart);
                input.Replace(GetTagEnd(), tagEnd);
            }
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_JustifyDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Justify;
        }

        public override string GetTag()
        {
            return "<!--justify-->";
        }

        public string GetTagEnd()
        {
            return "<!--/justify-->";
        }
    }
}
