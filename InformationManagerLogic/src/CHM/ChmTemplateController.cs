/*
 * Supplies the page template for CHM export from a user copy, chm_template.html, in the internal
 * folder. When that file is missing, the default from the app resources is saved there and loaded
 * again; when it is empty, the default is returned without being saved.
 */
using DALogic.FileLogic;
using System.IO;

namespace InformationManagerLogic.CHM
{
	public class ChmTemplateController
	{
		public string GetTemplate()
		{
			string path = GetFileName();
			if (!File.Exists(path))
			{
				SaveTemplate(GetDefaultTemplate());
				return GetTemplate();
			}
			string template = TextFiles.LoadTextFile(path);
			if (template == "")
			{
				return GetDefaultTemplate();
			}
			return template;
		}

		private string GetFileName()
		{
			return Path.Combine(FileOperations.FileSystem.GetInternalPath(), "chm_template.html");
		}

		public string GetDefaultTemplate()
		{
			return TextFiles.OpenAppTextFile(@"res\chm\template.html");
		}

		public void SaveTemplate(string template)
		{
			TextFiles.SaveTextFile(GetFileName(), template);
		}
	}
}
