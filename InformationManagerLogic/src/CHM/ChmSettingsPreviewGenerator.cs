/*
 * Writes a preview page into the app temp folder "preview_chm" and returns the path of its
 * index.html. The caller's template gets the sample content and breadcrumb for the current app
 * language, and its description and author tags are blanked. The folder also receives the
 * bootstrap files and the selected theme.
 */
using DALogic.FileLogic;
using DALogic.Web;
using InformationManagerLogic.DesignConfigLogic;
using InformationManagerLogic.Export;
using System;
using System.IO;

namespace InformationManagerLogic.CHM
{
	public class ChmSettingsPreviewGenerator : IPreviewGenerator
	{
		private string _themeName = "";
		public string ThemeName { get => _themeName; set => _themeName = value; }

		public string GeneratePreview(string content)
		{
			string previewFolder = DALogic.FileLogic.FileSystem.GetAppTempDirectory("preview_chm");
			string previewIndex = Path.Combine(previewFolder, "index.html");
			ExportHelper.CopyBootstrapToFolder(previewFolder);


			string htmlFile = "preview_" + AppSettings.Lang + ".html";
			string temp = TextFiles.OpenAppTextFile(@"res\chm\" + htmlFile);
			string breadcrumpTemp = TextFiles.OpenAppTextFile(@"res\chm\preview_bread_" + AppSettings.Lang + ".html");
			content = content.Replace("<!-- content -->", temp);
			content = content.Replace("<!--breadcrumb-->", breadcrumpTemp);
			// An empty root path fits because index.html sits in the same folder that receives the
			// copied support files.
			content = content.Replace("<!-- ROOTPATH -->", "");
			content = content.Replace("<!--description-->", "");
			content = content.Replace("<!--author-->", "");

			// Runs after the bootstrap copy; CopyTheme overwrites, so the theme's CSS replaces any
			// bootstrap.min.css already there.
			BootstrapThemeLogic.CopyTheme(_themeName, previewFolder);

			TextFiles.SaveTextFile(previewIndex, content);
			return previewIndex;
		}
	}
}
