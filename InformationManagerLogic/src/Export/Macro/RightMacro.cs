/*
 * Wraps text between the right markers in a right-aligned div.
 */
using InformationManagerLogic.Model;
using System;
using System.Text.RegularExpressions;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class RightMacro : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            string tagStart = "<div style=\"text-align:right\">";
            string tagEnd = "</div>";
            // Both tags are plain text for the regex, so the counts equal the number of
            // occurrences.
            int numOpenTags = Regex.Matches(input.ToString(), GetTag()).Count;
            int numCloseTags = Regex.Matches(input.ToString(), GetTagEnd()).Count;
            // The swap happens only when both markers appear equally often; otherwise the text is
            // left as it was, markers included. Opening and closing markers are replaced
            // independently, so matching counts is all that is checked.
            if (numOpenTags == numCloseTags)
            {
                input.Replace(GetTag(), tagStart);
                input.Replace(GetTagEnd(), tagEnd);
            }
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_RightDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Right;
        }

        public override string GetTag()
        {
            return "<!--right-->";
        }

        public string GetTagEnd()
        {
            return "<!--/right-->";
        }
    }
}
