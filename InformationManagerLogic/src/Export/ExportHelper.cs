/*
 * Static helpers that build relative export paths and links from a node's ancestors. Each path
 * method walks up the tree, collecting labels formatted by FormatFileNameForExport, and
 * GeneratePathFromList then reverses them, skips empty ones and ends each with "/". For a tree
 * root > A > B, GetNodePath(B) gives "A/B/", because the root's label is never collected. GetLink
 * prefixes one "../" per depth of the current node, so a link from depth 2 to B reads
 * "../../A/B/index.html".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DALogic.Web;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export
{
	public class ExportHelper
	{
		public static string GetGoBack(int depth)
		{
			string str = "";
			for (int i = 0; i < depth; i++)
				str += "../";

			return str;
		}

		public static string GetNodePath(DirectoryNode ancestor, DirectoryNode node)
		{
			// Returns an empty string unless ancestor lies on node's way to the root; the labels
			// collected are node's ancestors, not node itself.
			if (!TreeHelper.IsAncestor(ref ancestor, ref node))
				return "";

			List<string> list = new List<string>();
			for (DirectoryNode tmp = node; tmp != ancestor;)
			{
				if (tmp.Parent == null)
					break;

				tmp = tmp.Parent;

				list.Add(DirectoryNode.FormatFileNameForExport(tmp.Label));
			}

			return GeneratePathFromList(list);
		}

		/// <summary>
		/// Collects at most depth + 1 ancestor labels, starting at the parent: depth 0 gives only
		/// the parent, and the walk stops early at the root.
		/// </summary>
		public static string GetNodePath(DirectoryNode node, int depth)
		{
			List<string> list = new List<string>();
			for (DirectoryNode tmp = node; true;)
			{
				if (tmp.Parent == null)
					break;

				tmp = tmp.Parent;

				list.Add(DirectoryNode.FormatFileNameForExport(tmp.Label));

				depth--;

				if (depth < 0)
					break;
			}

			return GeneratePathFromList(list);
		}

		public static string GetLink(DirectoryNode node, DirectoryNode currentNode)
		{
			string goBackPath = GetGoBack(TreeHelper.GetNodeDepth(currentNode));
			string targetPath = ExportHelper.GetNodePath(node);

			return goBackPath + targetPath + "index.html";
		}

		public static string GetLinkFromRoot(DirectoryNode node)
		{
			return GetNodePath(node) + "index.html";
		}

		public static string GetNodePath(DirectoryNode node)
		{
			List<string> list = new List<string>();
			for (DirectoryNode tmp = node; tmp.Parent != null; tmp = tmp.Parent)
			{
				list.Add(DirectoryNode.FormatFileNameForExport(tmp.Label));
			}

			return GeneratePathFromList(list);
		}

		public static string GetFirstLineFromMD(DirectoryNode node)
		{
			string filepath = TreeHelper.GetFullPathForNode(node);

			if (node.NodeSettings.SelectedEditorType == NodeSettings.EditorType.Markdown)
			{
				filepath = Path.Combine(filepath, "index.md");
				if (File.Exists(filepath))
				{
					string[] lines = File.ReadAllLines(filepath);
					if (lines.Length > 0)
					{
						// Every "#" in the first line is removed, so "## Intro" gives "Intro".
						return lines[0].Replace("#", "").Trim();
					}
				}
			}
			if (node.NodeSettings.SelectedEditorType == NodeSettings.EditorType.Html)
			{
				filepath = Path.Combine(filepath, "index.html");
				if (File.Exists(filepath))
				{
					string content = File.ReadAllText(filepath);
					if (content.Length > 0)
					{
						// Takes the text of the first <h1> element only; an <h1> with attributes
						// does not match.
						Regex regex = new Regex(@"(?i)<h1>(?<heading>.+?)</h1>", RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase);
						Match match = regex.Match(content);

						if (match.Success)
							return match.Groups["heading"].Value.Trim();
					}
				}
			}

			return "";
		}

		private static string GeneratePathFromList(List<string> path)
		{
			string str = "";

			for (int i = path.Count - 1; i >= 0; i--)
			{
				string tmp = path[i];

				if (tmp != "")
					str += tmp + "/";
			}

			return str;
		}

		public static void CopyBootstrapToFolder(string path)
		{
			FileSystem.CopyDirectory(Path.Combine(FileSystem.GetApplicationPath(), "res", "additional"), path);
		}
	}
}
