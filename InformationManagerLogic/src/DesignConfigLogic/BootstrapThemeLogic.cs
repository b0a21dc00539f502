/*
 * Handles Bootstrap themes kept as CSS files under res/bootstrap_themes. It lists them for
 * selection, copies one into an output folder as _support/css/bootstrap.min.css, and renders a
 * preview through ChmSettingsPreviewGenerator.
 */
using DALogic;
using DALogic.FileLogic;
using HtmlPreviewLogic;
using InformationManagerLogic.CHM;
using InformationManagerLogic.Export;
using System;
using System.Collections.Generic;
using System.IO;

namespace InformationManagerLogic.DesignConfigLogic
{
	public class BootstrapThemeLogic
	{
		private readonly ChmSettingsPreviewGenerator _generator = new ChmSettingsPreviewGenerator();

		public string GeneratePreview(string themeName)
		{
			_generator.ThemeName = themeName;
			string previewTemplate = TextFiles.OpenAppTextFile(@"res\chm\template.html");
			string temp = TextFiles.OpenAppTextFile(@"res\chm\preview_" + AppSettings.Lang + ".html");
			previewTemplate = previewTemplate.Replace("<!-- content -->", temp);
			return _generator.GeneratePreview(previewTemplate);
		}

		public List<string> GetThemeList()
		{
			List<string> themes = new List<string>();
			foreach (string file in System.IO.Directory.GetFiles(GetThemePath()))
			{

				// Files ending in .min.css are skipped; each remaining file's name without
				// extension is shown with its first letter upper-cased, so cerulean.css becomes
				// Cerulean.
				if (!file.EndsWith(".min.css"))
				{
					string theme = System.IO.Path.GetFileNameWithoutExtension(file);
					theme = theme.Substring(0, 1).ToUpper() + theme.Substring(1);
					// Standard is moved to the front; the rest keep the order returned by
					// Directory.GetFiles.
					if (theme == "Standard")
					{
						themes.Insert(0, theme);
					}
					else
					{
						themes.Add(theme);
					}
				}
			}
			return themes;
		}

		public static void CopyTheme(string themeName, string targetDir)
		{
			if (themeName != "")
			{
				// The display name is lower-cased to find the minified file, so Cerulean maps to
				// cerulean.min.css; an empty name or a missing file copies nothing.
				string themeFile = System.IO.Path.Combine(GetThemePath(), themeName.ToLower() + ".min.css");
				if (System.IO.File.Exists(themeFile))
				{
					string targetPath = System.IO.Path.Combine(targetDir, "_support", "css");
					targetPath = System.IO.Path.Combine(targetPath, "bootstrap.min.css");
					System.IO.File.Copy(themeFile, targetPath, true);
				}
			}
		}

		public static string GetThemePath()
		{
			return System.IO.Path.Combine(GlobalFunctions.GetApplicationPath(), "res", "bootstrap_themes");
		}
	}
}
