/*
 * Turns the paired center markers into a centered div, and leaves the page untouched if the
 * markers don't pair up.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.Export.Macro
{
    public class CenterMacro : AExportMacro
    {
        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            string tagStart = "<div style=\"text-align:center\">";
            string tagEnd = "</div>";
            // Both tags hold no regex metacharacters, so Regex.Matches counts them as plain text.
            int numOpenTags = Regex.Matches(input.ToString(), GetTag()).Count;
            int numCloseTags = Regex.Matches(input.ToString(), GetTagEnd()).Count;
            // Only the counts are compared, not the nesting. Two opening markers with one closing
            // marker mean nothing is replaced, and both marker kinds stay in the output.
            if (numOpenTags == numCloseTags)
            {
                input.Replace(GetTag(), tagStart);
                input.Replace(GetTagEnd(), tagEnd);
            }
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_CenterDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Center;
        }

        public override string GetTag()
        {
            return "<!--center-->";
        }

        public string GetTagEnd()
        {
            return "<!--/center-->";
        }
    }
}
