/*
 * Generator for HTML-edited nodes. It reads the node's index.html, keeps only the body, converts
 * embedded macros, and then restores escaped page-break comments.
 */
using TorroZa.Logic;
using InformationManagerLogic.Export.Macro;
using InformationManagerLogic.HtmlEditor;
using InformationManagerLogic.Model;
using System;
using System.IO;

namespace InformationManagerLogic.Export
{
	public class HtmlGenerator : AGenerator
	{
		public HtmlGenerator(DirectoryNode data, string exportPath, ProjectData projectData, bool firstFile) : base(data, exportPath, projectData, firstFile)
		{
		}
		
		protected override string DoExport(string content)
		{
			content = ReplacePageBreakComment(content);

			return content;
		}

		protected override string OpenFile()
		{
			string path = Path.Combine(_projectData.ProjectPath, _node.Path);
			path = Path.Combine(path, "index.html");

			string content = "";
			if (File.Exists(path))
			{
				content = File.ReadAllText(path);

				try
				{
					// get body content
					EditorHtmlDocument tempDoc = new EditorHtmlDocument(content);
					content = tempDoc.Body;

					// convert embedded macros
					MacroProcessor mp = new MacroProcessor();
					content = mp.ConvertHtmlMacros(content);
				}
				catch { }
			}
			else
			{
				// A node without an index.html is exported with just its label as a heading.
				content = "<h1>" + _node.Label + "</h1>" + Environment.NewLine;
			}

			return content;
		}
	}
}
