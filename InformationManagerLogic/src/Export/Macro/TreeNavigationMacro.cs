/*
 * Replaces the <!--treenav--> tag with a nested ol tree of the project, starting under the root,
 * built for the page of the given node. GenerateTree walks one level, GenerateSubTree decides
 * whether to descend, and GenerateLeaf formats nodes without children. All three are virtual, so
 * subclasses can change the markup or the expansion.
 */
using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
	public class TreeNavigationMacro : AExportMacro
	{
		public override void DoProcess(ref StringBuilder input, DirectoryNode node)
		{
			StringBuilder output = new StringBuilder();

			output.Append("<ol class=\"tree\">" + System.Environment.NewLine);
			output.Append(GenerateTree(ProjectLogic.Instance.ProjectData.Root, node));
			output.Append("</ol>" + System.Environment.NewLine);

			input.Replace(GetTag(), output.ToString());
		}

		protected virtual string GenerateTree(DirectoryNode root, DirectoryNode selectedNode)
		{
			string singleNavString = "";
			for (int i = 0; i < root.Children.Count; i++)
			{

				DirectoryNode tl = root.Children[i];
				// A draft node is skipped together with its whole subtree.
				if (!tl.NodeSettings.IsDraft())
				{
					string link = ExportHelper.GetLink(tl, selectedNode);
					// A node with children is shown as a folder link even if all of them are
					// drafts; its nested list is added only when GenerateSubTree expands it.
					if (tl.Children.Count > 0)
					{
						singleNavString += "<li class=\"tree\">" + System.Environment.NewLine;
						singleNavString += "<a href=\"" + link + "\" class=\"folder\">" + tl.Label + "</a>" + System.Environment.NewLine;
						GenerateSubTree(ref selectedNode, ref singleNavString, ref tl);
						singleNavString += "</li>" + System.Environment.NewLine;
					}
					else
					{
						singleNavString += GenerateLeaf(link, tl.Label);
					}
				}
			}
			return singleNavString;
		}

		protected virtual void GenerateSubTree(ref DirectoryNode selectedNode, ref string s, ref DirectoryNode currentNode)
		{
			// Descends only when TreeHelper.IsAncestor returns true for this folder and the
			// selected node; otherwise the folder is shown without its children.
			if (TreeHelper.IsAncestor(ref currentNode, ref selectedNode))
			{
				s += "<ol>" + System.Environment.NewLine;
				s += GenerateTree(currentNode, selectedNode);
				s += "</ol>" + System.Environment.NewLine;
			}
		}

		protected virtual string GenerateLeaf(string link, string label)
		{
			return "<li class=\"file tree\"><a href = \"" + link + "\" > " + label + "</a></li>" + System.Environment.NewLine;
			
		}

		public override string GetTag()
		{
			return "<!--treenav-->";
		}

		public override string GetDescription()
		{
			return LogicRes.Macro_TreeNavigationDsc;
		}

		public override string GetName()
		{
			return LogicRes.Macro_TreeNavigation;
		}
	}
}
