/*
 * Replaces its marker with a linked image, chosen by the application language. It runs in the
 * preprocessing pass.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
	public class CreatedWithMacro : AExportMacro
	{
        public CreatedWithMacro()
        {
            IsPreprocess = true;
        }

		public override string GetTag()
		{
			return "<!--cwe-->";
		}

		public override void DoProcess(ref StringBuilder input, DirectoryNode node)
		{
			string lang = "";
			// Only the language "en" adds the "_en" suffix to the image file name. Every other
			// setting uses the plain image.
			if (AppSettings.Lang == "en")
				lang = "_en";
			string html = "<a href=\"https://vendor.example/software/helpcreator/\" target=\"_blank\">";
			html += "<img src=\"https://www.vendor.example/cwe"+ lang + ".png\" alt=\"" + LogicRes.Macro_CWE + "\" title=\"" + LogicRes.Macro_CWE + "\"></a>";
			input.Replace(GetTag(), html);
		}

		public override string GetDescription()
		{
			return LogicRes.Macro_CWEDsc;
		}

		public override string GetName()
		{
			return LogicRes.Macro_CWE;
		}
	}
}
