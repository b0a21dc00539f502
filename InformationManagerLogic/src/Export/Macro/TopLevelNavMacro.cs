/*
 * Replaces the <!--toplevelnavbar--> tag with a stacked pill list that links to the index.html of
 * each non-draft top-level node.
 */
using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
	public class TopLevelNavMacro : AExportMacro
	{
		public override void DoProcess(ref StringBuilder input, DirectoryNode node)
		{
			StringBuilder output = new StringBuilder();
			output.AppendLine("<ul class=\"nav nav-pills nav-stacked\">");
			foreach (DirectoryNode tl in ProjectLogic.Instance.ProjectData.Root.Children)
			{
				if (!tl.NodeSettings.IsDraft())
				{
					// Links climb one folder per level of the current page: depth 2 puts ../../
					// before the node's export folder name.
					int depth = TreeHelper.GetNodeDepth(node);
					
					string singleNavString = "";
					string relativePath = "";
					for (int i = 0; i < depth; i++)
					{
						relativePath += "../";
					}
					singleNavString = "<li role=\"presentation\"><a href=\"" + relativePath + tl.GetExportDirName() + "/index.html" + "\">" + tl.Label + "</a></li>" + System.Environment.NewLine;
					output.Append(singleNavString);
				}
			}

			output.AppendLine("</ul>");
			input.Replace(GetTag(), output.ToString());
		}

		public override string GetDescription()
		{
			return LogicRes.Macro_TopLevelNavDsc;
		}

		public override string GetName()
		{
			return LogicRes.Macro_TopLevelNav;
		}

		public override string GetTag()
		{
			return "<!--toplevelnavbar-->";
		}
    }
}
