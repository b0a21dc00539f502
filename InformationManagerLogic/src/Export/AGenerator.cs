/*
 * Turns one DirectoryNode into an exported index.html. Export first gets the node's body from the
 * subclass's OpenFile and runs macros on it in preprocess mode. It then passes the body through
 * the subclass's DoExport and places it into the template at "<!-- content -->". On the whole page
 * it runs macros again, replaces design placeholders, inserts meta tags and the trial note,
 * handles the search markers and fills in the root path. Finally it writes the file.
 * ExportItemInfo returns the body before templating as Content and the finished page as Html.
 */
using InformationManagerLogic.Export.Macro;
using InformationManagerLogic.Model;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using InformationManagerLogic.Model.Template;
using InformationManagerLogic.Model.Consts;
using System.IO;
using DALogic.Network;

namespace InformationManagerLogic.Export
{
	public abstract class AGenerator
	{
		/// <summary>
		/// Static, so a downloaded template is shared by all generators: once it is filled, any
		/// later URL template uses this cached text without downloading again.
		/// </summary>
		public static string ExternalHtmlTemplate = "";

		protected StringBuilder _content;
		protected bool _firstFile;

		protected DirectoryNode _node;
		protected string _exportPath;
		protected ProjectData _projectData;

		public string Content
		{
			get
			{
				return _content.ToString();
			}
		}

		public AGenerator(DirectoryNode data, string exportPath, ProjectData projectData, bool firstFile)
		{
			_node = data;
			_exportPath = exportPath;
			_projectData = projectData;
			_firstFile = firstFile;
		}

		public virtual ExportItemInfo Export(string template)
		{
			Regex r = new Regex("^((http://)|(https://))");
			if (r.IsMatch(template))
			{
				if (ExternalHtmlTemplate == "")
				{
					template = Internet.DownloadFile(template);
					ExternalHtmlTemplate = template;
				}
				else
				{
					template = ExternalHtmlTemplate;
				}
			}
			ExportItemInfo result = new ExportItemInfo();

			string data = OpenFile();
			data = InsertMacros(data, true);
			data = DoExport(data);

			result.Content = data;

			string targetFile = Path.Combine(_exportPath, _node.GetExportPath());
			targetFile = Path.Combine(targetFile, "index.html");

			// The second macro pass runs with preprocess false over the template and body
			// combined.
			data = InsertMacros(template.Replace("<!-- content -->", data), false);
			_content = new StringBuilder(data);

			_content = new StringBuilder(InsertPlaceHolders(_content.ToString()));

			InsertMetaData(_projectData.MetaSettings);
			// Project meta settings come first and node settings second; each non-empty node field
			// removes the tag the project pass wrote, so node values replace project ones.
			InsertMetaData(_node.NodeSettings.MetaSettings);

			CreateCSS();
			InsertTestVersionNote();

			// Convert umlaut before writing file
			_content = new StringBuilder(HtmlTitleConverter.ConvertUmlautsInTitle(_content.ToString()));
			
			//Check Search Settings
			if (ProjectLogic.Instance.ProjectData.GeneralSettings.AddHtmlSearch == true)
			{
				string content = _content.ToString();
				content = content.Replace("<!--SEARCH_START-->", "");
				content = content.Replace("<!--SEARCH_END-->", "");
				content = content.Replace("data-searchpath=\"\"", "");
				content = content.Replace("#Search#", LogicRes.Search);
				_content = new StringBuilder(content);
			}
			else
			{
				string startselection = "<!--SEARCH_START-->";
				string endselection = "<!--SEARCH_END-->";
				string content = _content.ToString();
				int startposition = content.IndexOf(startselection);
				int endposition = content.IndexOf(endselection);
				// Without the search option, the first START..END region is removed, markers
				// included; when either marker is missing the page is left unchanged.
				if (startposition != -1 && endposition != -1)
				{
					string removeString = content.Substring(startposition, endposition - startposition + endselection.Length);
					content = content.Replace(removeString, "");
				}
				_content = new StringBuilder(content);
			}
			
			// The root path is filled in last, after the placeholders and macros that may add
			// "<!-- ROOTPATH -->" markers.
			InsertPathsInfo();
			File.WriteAllText(targetFile, _content.ToString());

			result.FileName = targetFile;
			result.Html = _content.ToString();
			return result;
		}

		/// <summary>
		/// Each set field first removes any matching tag from the page and then adds its new tag to
		/// one block, which is placed just before "&lt;/head&gt;".
		/// </summary>
		protected void InsertMetaData(MetaSettings meta)
		{
			string content = _content.ToString();

			int pFrom = -1;
			int pTo = -1;

			string MetaHeadData = "";

			if ((meta.Title != null) && (meta.Title != ""))
			{
				pFrom = content.IndexOf("<title>", 0, System.StringComparison.OrdinalIgnoreCase);
				pTo = content.IndexOf("</title>", 0, System.StringComparison.OrdinalIgnoreCase) + "</title>".Length;
				// Only the first <title> element is removed, and only when it does not start the
				// content at index 0.
				if (pFrom > 0) content = content.Remove(pFrom, pTo - pFrom);
				MetaHeadData += "<title>" + meta.Title + "</title>\n";
			}

			if ((meta.Author != null) && (meta.Author != ""))
			{
				content = RemoveMetaTags(content, "author");
				MetaHeadData += "<meta name=\"author\" content=\"" + meta.Author + "\">\n";
			}

			if ((meta.Description != null) && (meta.Description != ""))
			{
				content = RemoveMetaTags(content, "description");
				MetaHeadData += "<meta name=\"description\" content=\"" + meta.Description + "\">\n";
			}

			if ((meta.Keywords != null) && (meta.Keywords != ""))
			{
				content = RemoveMetaTags(content, "keywords");
				MetaHeadData += "<meta name=\"keywords\" content=\"" + meta.Keywords + "\">\n";
			}

			if (meta.IsDate)
			{
				string Year, Month, Day, Hour, Minute, Second;
				string Offsetstring = "";

				Year = meta.Date.Year.ToString();
				Month = meta.Date.Month.ToString("00");
				Day = meta.Date.Day.ToString("00");
				content = RemoveMetaTags(content, "date");

				if (meta.IsTime)
				{
					Hour = meta.Time.Hour.ToString("00");
					Minute = meta.Time.Minute.ToString("00");
					Second = meta.Time.Second.ToString("00");

					// The offset string is built from the hour part only, zero-padded: +1 h gives
					// "+01:00" and -10 h gives "-10:00".
					System.TimeSpan offset = System.TimeZoneInfo.Local.BaseUtcOffset;
					if (offset.Hours >= 0)
					{
						if (offset.Hours > 9) Offsetstring = "+" + offset.Hours.ToString() + ":00";
						else Offsetstring = "+0" + offset.Hours.ToString() + ":00";
					}
					else
					{
						if (offset.Hours < -9) Offsetstring = "-" + (-offset.Hours).ToString() + ":00";
						else Offsetstring = "-0" + (-offset.Hours).ToString() + ":00";
					}

					MetaHeadData += "<meta name=\"date\" content=\"" + Year + "-" + Month + "-" + Day + "T" + Hour + ":" + Minute + ":" + Second + Offsetstring + "\">\n";
				}
				else
				{
					MetaHeadData += "<meta name=\"date\" content=\"" + Year + "-" + Month + "-" + Day + "\">\n";
				}
			}

			// Telephone:
			if (meta.IsTelephone)
			{
				string telephonestring = "no";
				content = RemoveMetaTags(content, "format-detection");
				if (meta.RecognizeTelephone) telephonestring = "yes";
				MetaHeadData += "<meta name=\"format-detection\" content=\"telephone=" + telephonestring + "\">\n";
			}

			// Both robots flags produce one combined "noindex,nofollow" tag; a single flag
			// produces its own tag.
			if (meta.RobotsNoFollow && meta.RobotsNoIndex)
			{
				content = RemoveMetaTags(content, "robots");
				MetaHeadData += "<meta name=\"robots\" content=\"noindex,nofollow\">\n";
			}
			else
			{
				if (meta.RobotsNoIndex || meta.RobotsNoFollow) content = RemoveMetaTags(content, "robots");
				if (meta.RobotsNoIndex) MetaHeadData += "<meta name=\"robots\" content=\"noindex\">\n";
				if (meta.RobotsNoFollow) MetaHeadData += "<meta name=\"robots\" content=\"nofollow\">\n";
			}

			if (meta.CacheControl != CacheControls.None)
			{
				content = RemoveMetaHttpEqivTags(content, "cache-control");
				switch (meta.CacheControl)
				{
					case CacheControls.Public: MetaHeadData += "<meta http-equiv=\"cache-control\" content=\"public\">\n"; break;
					case CacheControls.Private: MetaHeadData += "<meta http-equiv=\"cache-control\" content=\"private\">\n"; break;
					case CacheControls.NoCache: MetaHeadData += "<meta http-equiv=\"cache-control\" content=\"no-cache\">\n"; break;
					case CacheControls.NoStore: MetaHeadData += "<meta http-equiv=\"cache-control\" content=\"no-store\">\n"; break;
				}
			}
			if (meta.IsPragmaCacheControl)
			{
				content = RemoveMetaHttpEqivTags(content, "pragma");
				MetaHeadData += "<meta http-equiv=\"pragma\" content=\"no-cache\">\n";
			}
			// The seconds form of expires is used only when no expiry date is set and
			// SecondsExpires is 0 or more.
			if ((meta.IsDateExpires == false) && meta.SecondsExpires > -1)
			{
				content = RemoveMetaHttpEqivTags(content, "expires");
				MetaHeadData += "<meta http-equiv=\"expires\" content=\"" + meta.SecondsExpires.ToString() + "\">\n";
			}
			if (meta.IsDateExpires)
			{
				string Year, Month, Day, Hour, Minute, Second;
				string Weekday;
				string Monthname;
				content = RemoveMetaHttpEqivTags(content, "expires");
				Year = meta.DateExpires.Year.ToString();
				int m = meta.DateExpires.Month;
				Day = meta.DateExpires.Day.ToString("00");
				var d = meta.DateExpires.DayOfWeek;
				// Day and month names come from en-US, so the expires header reads like "Mon, 03
				// Feb 2025 14:05:09 GMT" whatever the local culture.
				var c = new System.Globalization.CultureInfo("en-US");
				Weekday = c.DateTimeFormat.GetAbbreviatedDayName(d);
				Monthname = c.DateTimeFormat.GetAbbreviatedMonthName(m);
				if (meta.IsTimeExpires)
				{
					Hour = meta.TimeExpires.Hour.ToString("00");
					Minute = meta.TimeExpires.Minute.ToString("00");
					Second = meta.TimeExpires.Second.ToString("00");
					MetaHeadData += "<meta http-equiv=\"expires\" content=\"" + Weekday + ", " + Day + " " + Monthname + " " + Year + " " + Hour + ":" + Minute + ":" + Second + " GMT\">\n";
				}
				else
				{
					MetaHeadData += "<meta http-equiv=\"expires\" content=\"" + Weekday + ", " + Day + " " + Monthname + " " + Year + " 00:00:00 GMT\">\n";
				}
			}

			int pos = content.IndexOf("</head>");

			// Without "</head>" the index is -1 and Insert throws; the exception is swallowed, so
			// the meta block is dropped while the tag removals above are kept.
			try
			{
				content = content.Insert(pos, MetaHeadData);
			}
			catch
			{
			}

			_content = new StringBuilder(content);
		}

		private string RemoveMetaTags(string content, string metaname)
		{
			int pHeadStart = content.IndexOf("<head>");
			int pHeadEnd = content.IndexOf("</head>");
			// Matches a meta tag with that name in any letter case and with spaces allowed around
			// the equals sign and the quotes.
			Regex regex = new Regex(@"[<][ ]*(?i)meta[ ]*name[ ]*=[ ]*""[ ]*" + metaname + @"[ ]*""[^>]*>", RegexOptions.IgnoreCase);
			if (pHeadStart >= 0 && pHeadEnd >= 6)
			{
				// The match is only looked for between <head> and </head>, but once it is found,
				// Replace removes the matching tags anywhere in the page.
				if (regex.Match(content, pHeadStart, pHeadEnd - pHeadStart).Success)
					content = regex.Replace(content, "");
			}
			return content;
		}

		private string RemoveMetaHttpEqivTags(string content, string metahttpequiv)
		{
			int pHeadStart = content.IndexOf("<head>");
			int pHeadEnd = content.IndexOf("</head>");
			Regex regex = new Regex(@"[<][ ]*(?i)meta[ ]*http-equiv[ ]*=[ ]*""[ ]*" + metahttpequiv + @"[ ]*""[^>]*>", RegexOptions.IgnoreCase);
			if (pHeadStart >= 0 && pHeadEnd >= 6)
			{
				if (regex.Match(content, pHeadStart, pHeadEnd - pHeadStart).Success)
					content = regex.Replace(content, "");
			}
			return content;
		}

		protected void InsertPathsInfo()
		{
			// Adds one "../" per depth level, so a node at depth 2 gets "../../" as its root path.
			int depth = TreeHelper.GetNodeDepth(_node);

			string goBackString = "";
			for (int i = 0; i < depth; i++)
				goBackString += "../";

			_content.Replace("<!-- ROOTPATH -->", goBackString);
		}

		protected void CreateCSS()
		{

		}

		protected string InsertMacros(string content, bool preprocess)
		{
			StringBuilder tmp = new StringBuilder(content);
			MacroProcessor mp = new MacroProcessor();
			mp.Process(ref tmp, _node, preprocess);
			content = tmp.ToString();

			return content;
		}

		protected abstract string DoExport(string content);

		protected abstract string OpenFile();

		public static string InsertPlaceHolders(string s)
		{
			// Replacements follow the order of the list, so a placeholder whose content holds
			// another "<!--Id-->" marker is expanded when that marker's placeholder comes later in
			// the list.
			List<PlaceholderData> placeholders = new List<PlaceholderData>(ProjectLogic.Instance.ProjectData.Design.Placeholders);
			foreach(PlaceholderData placeholder in placeholders)
			{
				string oldstring = "<!--" + placeholder.Id + "-->";
				string newstring = placeholder.Content;
				s = s.Replace(oldstring, newstring);
			}
			return s;
		}
		
		protected void InsertTestVersionNote()
		{
			// The note goes before "</body>" only on the first exported page and only when
			// KeyLogic reports no registration.
			if (_firstFile && KeyLogic.GetInstance().IsRegistered() == false)
			{
				string content = _content.ToString();

				int posIndex = content.IndexOf("</body>");
				string testInfo = KeyLogic.GetInstance().GetTestVersionHtml();

				content = content.Insert(posIndex, testInfo);
				_content = new StringBuilder(content);
			}
		}
		
		/// <summary>
		/// Turns the HTML-escaped form of the page-break comment ("&amp;lt;!--" … "--&amp;gt;")
		/// back into the real comment.
		/// </summary>
		public static string ReplacePageBreakComment(string content)
		{
			string escapedComment = TorroZa.Logic.Documents.PageBreakComment;
			escapedComment = escapedComment.Replace("<!--", "&lt;!--");
			escapedComment = escapedComment.Replace("-->", "--&gt;");

			content = content.Replace(escapedComment, TorroZa.Logic.Documents.PageBreakComment);
			return content;
		}
	}
}
