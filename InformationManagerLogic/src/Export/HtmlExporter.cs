/*
 * Runs the whole HTML export on the calling thread. It copies the shared resources, writes the
 * project CSS and template files, then walks the tree through GenerateOutputEntity, which calls
 * back into AddSitemapElement for each page it writes. After the walk it closes and writes the
 * sitemap, converts the queued images to WebP and writes search.js. The sitemap, image queue and
 * search data are all filled during the walk, so these final steps must come after it.
 */
using DALogic.Web;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.Model;
using System.Text;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.Export
{
	/// <summary>
	/// Writes the site into the export folder, with optional sitemap, WebP copies and search
	/// script.
	/// </summary>
	public class HtmlExporter : ABaseExporter
	{
		/// <summary>
		/// Stays null unless the sitemap option is on and the project URL is valid.
		/// AddSitemapElement and the sitemap writing both use this null check to decide whether to
		/// act.
		/// </summary>
		private StringBuilder xmlStringBuilder;
		/// <summary>
		/// Stays empty when UrlProject fails the validity check, and DoExport checks it again
		/// before it starts a sitemap.
		/// </summary>
		private string _projecturl = "";

		public HtmlExporter(bool reportProgress, bool supportsCancellation, ProjectData data, string path)
			: base(reportProgress, supportsCancellation, data, path)
		{
			// Resolved to an absolute path once, so every Path.Combine on it in the base class and
			// the generators gives absolute file names.
			_exportPath = System.IO.Path.GetFullPath(path);
			// check project url
			if (WebStringUtils.IsUrlValid(_project.GeneralSettings.UrlProject))
			{
				_projecturl = _project.GeneralSettings.UrlProject;
				// A trailing slash is dropped so sitemap URLs built as url + "/" + path do not get
				// "//".
				if (_projecturl.Substring(_projecturl.Length - 1, 1).Equals("/"))
					{
					_projecturl = _projecturl.Substring(0, _projecturl.Length - 1);
				}
			}
		}

		public override void DoExport()
		{
			ReportProgress(0, LogicRes.Exporter_CopyBootstrap);
			DoNotifiyProgress(0, LogicRes.Exporter_CopyBootstrap);
			CopyBootstrapFiles();
			CreateAdditionalFiles();
			CopyTemplateFiles();
			ReportProgress(0, LogicRes.Exporter_ExportFiles);
			DoNotifiyProgress(10, LogicRes.Exporter_ExportFiles);

			// Example: progress is 10 here, so 45 descendants give (100 - 10) / 45 = 2 per node,
			// while 200 nodes give 0 and the bar stays at 10 until the final notify. With no
			// descendants the division is skipped, which avoids dividing by zero.
			int numEntities = CountEntities(_project.Root);
			if (numEntities > 0)
				progressDiff = (100 - _exportProgress.exportProgress) / numEntities;

			bool projecturlvalid = WebStringUtils.IsUrlValid(_projecturl);

			//Create Sitemap
			if (_project.GeneralSettings.Sitemap & projecturlvalid)
			{
				// The header declares the image and video namespaces; the url entries are appended
				// during the walk and the set is closed after it.
				xmlStringBuilder = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
								"<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"\n" +
								"xmlns:image=\"http://www.google.com/schemas/sitemap-image/1.1\"\n" +
								"xmlns:video=\"http://www.google.com/schemas/sitemap-video/1.1\">\n");
			}

			GenerateOutputEntity(_project.Root, ProjectLogic.Instance.ProjectData.Design.Template);

			if (xmlStringBuilder != null)
			{
				xmlStringBuilder.Append("</urlset>");
				// sitemap.xml is written into the root node's export folder.
				string sitemapFile = System.IO.Path.Combine(_exportPath, _project.Root.GetExportPath()) + "\\sitemap.xml";
				System.IO.File.WriteAllText(sitemapFile, xmlStringBuilder.ToString());
			}

			CreateWebPImages();

			if (_project.GeneralSettings.AddHtmlSearch)
			{
				AddOnlineSearch();
			}

			DoNotifiyProgress(100, LogicRes.Exporter_ExportSuccess);

			// Clears the cached downloaded template so the next export fetches it again.
			AGenerator.ExternalHtmlTemplate = "";
		}

		private void AddOnlineSearch()
		{
			// The JSON replaces the "//search data" marker in the bundled search.js, so the script
			// carries the whole index inline.
			string json = _searchData.ToJson();

			//read source file
			string tmpl = System.IO.File.ReadAllText(System.IO.Path.Combine(FileSystem.GetApplicationPath(), "res", "search", "search.js"));
			//replace placeholder
			tmpl = tmpl.Replace("//search data", json);
			//write to export path
			System.IO.File.WriteAllText(System.IO.Path.Combine(_exportPath, "search.js"), tmpl);
		}

		private void CopyTemplateFiles()
		{
			string imgFolder = TemplateFileController.GetFileFolder();
			// Template files are copied to _support/files under the export root.
			var targetPath = System.IO.Path.Combine(_exportPath, "_support", "files");
			FileSystem.CopyDirectory(imgFolder, targetPath);
		}

		private void CreateAdditionalFiles()
		{
			string css = _project.Design.CSS;
			string path = System.IO.Path.Combine(System.IO.Path.Combine(_exportPath, "_support"), "additional.css");
			System.IO.File.WriteAllText(path, css);
		}

		/// <summary>
		/// content is the page HTML of the generator that just ran, so image captions come from the
		/// final page. nodeFiles is the same list of files that was copied for the node.
		/// </summary>
		protected override void AddSitemapElement(DirectoryNode node, System.Collections.Generic.List<FileNode> nodeFiles, string content)
		{
			// Nodes marked noindex and drafts are left out of the sitemap.
			if (xmlStringBuilder != null && !node.NodeSettings.MetaSettings.RobotsNoIndex && !node.NodeSettings.IsDraft())
			{
				// GetNodePath ends with "/" for nodes below the root and is empty for the root. A
				// node at a/b therefore gives the project URL followed by "/a/b/index.html".
				string tmpPath = _projecturl + "/" + ExportHelper.GetNodePath(node);
				xmlStringBuilder.Append("<url>\n");
				xmlStringBuilder.Append("<loc>" + System.Security.SecurityElement.Escape(tmpPath) + "index.html</loc>\n");

				if (_project.GeneralSettings.ImageSitemap)
				{
					foreach (var file in nodeFiles)
					{
						if (FileSystem.IsImage(file.Label))
						{
							xmlStringBuilder.Append("<image:image>\n");
							xmlStringBuilder.Append("<image:loc>" + System.Security.SecurityElement.Escape(tmpPath + file.Label) + "</image:loc>\n");

							// Finds the img tag whose src is exactly the file name, to take its
							// alt and title for the caption and title.
							Regex regex = new Regex("<[ ]*(?i)img[^>]*(?i)src[ ]*=[ ]*\"" + Regex.Escape(file.Label) + @"\""[^>]*\/[ ]*>", RegexOptions.IgnoreCase);
							// Only a self-closing img tag ending in "/>" matches; a tag ending in
							// a plain ">" adds no caption or title.
							Match match = regex.Match(content);

							if (match.Success)
							{
								string imgTag = match.Value;
								string altPattern = @"(?i)alt[ ]*=[ ]*""[^""]*""";
								string titlePattern = @"(?i)title[ ]*=[ ]*""[^""]*""";
								Regex regex_alt = new Regex(altPattern, RegexOptions.IgnoreCase);
								Regex regex_title = new Regex(titlePattern, RegexOptions.IgnoreCase);
								Match match_title = regex_title.Match(imgTag);
								Match match_alt = regex_alt.Match(imgTag);
								int start;
								int end;
								if (match_alt.Success)
								{
									// Takes the text between the first and last quote of the
									// matched attribute, as plain text escaped for XML.
									start = match_alt.Value.IndexOf("\"") + 1;
									end = match_alt.Value.LastIndexOf("\"");
									string alt = match_alt.Value.Substring(start, end - start);
									xmlStringBuilder.Append("<image:caption>" + System.Security.SecurityElement.Escape(System.Net.WebUtility.HtmlDecode(alt)) + "</image:caption>\n");
								}
								if (match_title.Success)
								{
									start = match_title.Value.IndexOf("\"") + 1;
									end = match_title.Value.LastIndexOf("\"");
									string title = match_title.Value.Substring(start, end - start);
									xmlStringBuilder.Append("<image:title>" + System.Security.SecurityElement.Escape(System.Net.WebUtility.HtmlDecode(title)) + "</image:title>\n");
								}
								System.Console.WriteLine("Regex matches");
							}

							// The image element is closed even when no tag matched, so each image
							// still gets at least its loc.
							xmlStringBuilder.Append("</image:image>\n");
						}
					}
				}
				xmlStringBuilder.Append("</url>\n");
			}
		}
	}
}
