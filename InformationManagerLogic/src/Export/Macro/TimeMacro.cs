/*
 * Stamps the export time into pages during the preprocessing pass.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class TimeMacro : AExportMacro
    {
        public TimeMacro()
        {
            IsPreprocess = true;
        }

        public override string GetTag()
        {
            return "<!--time-->";
        }

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            // HH gives a 24-hour clock. The time is read once per page at export, so pages in one
            // export can differ by the seconds between them.
            string newHtml = string.Format("{0:HH:mm:ss}", DateTime.Now);
            input.Replace(GetTag(), newHtml);
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_TimeDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Time;
        }
    }
}
