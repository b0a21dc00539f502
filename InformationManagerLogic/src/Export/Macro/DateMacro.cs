/*
 * Stamps the export date into pages during the preprocessing pass.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class DateMacro : AExportMacro
    {
        public DateMacro()
        {
            IsPreprocess = true;
        }

        public override string GetTag()
        {
            return "<!--date-->";
        }

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            // DateTime.Now is read once per page, so pages exported around midnight can carry
            // different dates. The format gives a two-digit day, a two-digit month and a
            // four-digit year joined by dots.
            string newHtml = string.Format("{0:dd.MM.yyyy}", DateTime.Now);
            input.Replace(GetTag(), newHtml);
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_DateDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Date;
        }
    }
}
