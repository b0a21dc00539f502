using DALogic.FileLogic;
using DALogic.Web;
using InformationManagerLogic.DesignConfigLogic;
using InformationManagerLogic.Export;
using System;
using System.IO;

namespace InformationManagerLogic.CHM
{
	/// <summary>
	/// Writes a preview page into a temporary folder, using the selected theme stylesheet.
	/// </summary>
	public class ChmSettingsPreviewGenerator : IPreviewGenerator
	{
		private string _templateName = "";
		public string ThemeName { get => _templateName; set => _templateName = value; }

		public string GeneratePreview(string content)
		{
			string previewFile = DALogic.FileLogic.FileSystem.GetAppTempDirectory("preview_chm");
			string previewIndex = Path.Combine(previewFile, "index.html");
			ExportHelper.CopyBootstrapToFolder(previewFile);


			string htmlFile = "preview_" + AppSettings.Lang + ".html";
			string temp = TextFiles.OpenAppTextFile(@"res\chm\" + htmlFile);
			string breadcrumpTemp = TextFiles.OpenAppTextFile(@"res\chm\preview_bread_" + AppSettings.Lang + ".html");
			content = content.Replace("<!-- content -->", temp);
			content = content.Replace("<!--breadcrumb-->", breadcrumpTemp);
			content = content.Replace("<!-- ROOTPATH -->", "");
			content = content.Replace("<!--description-->", "");
			content = content.Replace("<!--author-->", "");

            // An empty or unknown theme name leaves the default Bootstrap stylesheet in place.
            if (_templateName != "")
            {
				string origTemplate = System.IO.Path.Combine(BootstrapThemeLogic.GetThemePath(), _templateName.ToLower() + ".min.css");
				if (System.IO.File.Exists(origTemplate))
				{
					string chmPath = System.IO.Path.Combine(previewFile,"_support","css");
					chmPath = System.IO.Path.Combine(chmPath, "bootstrap.min.css");
					System.IO.File.Copy(origTemplate, chmPath, true);
				}
			}

			TextFiles.SaveTextFile(previewIndex, content);
			return previewIndex;
		}
	}
}
