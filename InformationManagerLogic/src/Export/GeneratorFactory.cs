/*
 * Picks the generator by editor type. Html gets an HtmlGenerator, and Markdown or any other type
 * falls back to a MarkdownGenerator.
 */
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export
{
	public class GeneratorFactory
	{
		public static AGenerator GetGenerator(DirectoryNode data, string exportPath, ProjectData projectData, bool firstFile)
		{
			if (data.NodeSettings.SelectedEditorType == NodeSettings.EditorType.Markdown)
				return new MarkdownGenerator(data, exportPath, projectData, firstFile);
			if (data.NodeSettings.SelectedEditorType == NodeSettings.EditorType.Html)
				return new HtmlGenerator(data, exportPath, projectData, firstFile);

			return new MarkdownGenerator(data, exportPath, projectData, firstFile);
		}
	}
}
