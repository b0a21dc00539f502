/*
 * Replaces the <!--topleveltreenavbar--> tag with one list item per non-draft top-level node, each
 * linked relative to the current page through ExportHelper.GetLink. The items are emitted without
 * an enclosing list element.
 */
using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
	public class TopLevelTreeNavMacro : AExportMacro
	{
		public override void DoProcess(ref StringBuilder input, DirectoryNode node)
		{
			StringBuilder output = new StringBuilder();
			foreach (DirectoryNode tl in ProjectLogic.Instance.ProjectData.Root.Children)
			{
				if (!tl.NodeSettings.IsDraft())
				{
					string singleNavString = "";
					string relativePath = ExportHelper.GetLink(tl, node);
					string cssclass = "tree";
					// Childless nodes get the classes "file tree" instead of "tree", while every
					// link still carries the folder class.
					if(tl.Children.Count == 0)
					{
						cssclass = "file tree";
					}
					singleNavString += "<li class=\"" + cssclass + "\">" + System.Environment.NewLine;
					singleNavString += "<a href=\"" + relativePath + "\" class=\"folder\">" + tl.Label + "</a>" + System.Environment.NewLine;
					singleNavString += "</li>" + System.Environment.NewLine;
					output.Append(singleNavString);
				}
			}

			input.Replace(GetTag(), output.ToString());
		}

		public override string GetDescription()
		{
			return LogicRes.Macro_TopLevelTreeNavDsc;
		}

		public override string GetName()
		{
			return LogicRes.Macro_TopLevelTreeNav;
		}

		public override string GetTag()
		{
			return "<!--topleveltreenavbar-->";
		}
    }
}
