/*
 * Builds a compiled HTML Help export from the project tree. It prepares a temp folder with
 * bootstrap and theme files and hands the tree and page template to GenerateOutputEntity. It then
 * fills the project, contents and index skeletons, writes the alias and map files, and runs the
 * external help compiler on the result. DoExport fixes the order: the text fields are buffers that
 * each step fills before WriteFiles saves them into _exportPath, which CreateTempFolder sets.
 * Draft nodes are left out of the contents, index and help-ID lists together with everything below
 * them.
 */
using DALogic;
using DALogic.FileLogic;
using DALogic.Language;
using InformationManagerLogic.DesignConfigLogic;
using InformationManagerLogic.Export;
using InformationManagerLogic.Export.Macro;
using InformationManagerLogic.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;


namespace InformationManagerLogic.CHM
{
	public class CHMExporter : ABaseExporter
	{
		private CHMExportData _exportData;
		public CHMExporter(bool reportProgress, bool supportsCancellation, ProjectData data,string path) : base(reportProgress, supportsCancellation, data, path)
		{
			_exportData = data.ChmExportData;
			// The chosen path becomes the output file name that CreateProjectData writes into the
			// project file's <!--outputfile--> placeholder.
			_exportData.ExportFileName = path;
		}

		private const string PROJECT_FILE = "chm_project.hhp";
		private const string TOC_FILE = "toc.hhc";
		private const string INDEX_FILE = "index.hhk";
		private const string ALIAS_FILE = "alias.h";
		private const string MAP_FILE = "map.h";

		/// <summary>
		/// Prefixed to every help ID in alias.h and map.h; help ID 100 becomes IDH_100.
		/// </summary>
		private static string ALIAS_PREFIX = "IDH_";

		/// <summary>
		/// Text buffers: the project, contents and index fields first hold the skeletons read by
		/// LoadTemplates and then get their placeholders replaced, while _alias and _map start
		/// empty and are appended to. None of them is reset, so a second DoExport on the same
		/// instance appends to _alias, _map and _helpIdList again.
		/// </summary>
		private string _projectFileString = "";
		private string _toc = ""; //navigation
		private string _index = ""; // search index file
		private string _template = ""; //html template
		private string _alias = "";
		private string _map = "";
		/// <summary>
		/// Set by RunCompiler only when the compiler exists; stays empty otherwise.
		/// </summary>
		private string _tempCHMFileName = "";

		/// <summary>
		/// Pairs of help ID and the node's link from the root, in tree order, filled by
		/// CreateHelpIdList and read by CreateAliasAndMap; duplicate IDs are kept as separate
		/// entries.
		/// </summary>
		private readonly List<KeyValuePair<string, string>> _helpIdList = new List<KeyValuePair<string, string>>();


		public override void DoExport()
		{
			// Must come first: it sets _exportPath, which CopyTheme, WriteFiles and RunCompiler
			// use.
			CreateTempFolder();
			ReportProgress(0, LogicRes.Exporter_CopyBootstrap);
			DoNotifiyProgress(5, LogicRes.Exporter_CopyBootstrap);
			CopyBootstrapFiles();
			DesignConfigLogic.BootstrapThemeLogic.CopyTheme(_exportData.ThemeName, _exportPath);
			ReportProgress(7, LogicRes.Exporter_ExportFiles);
			DoNotifiyProgress(10, LogicRes.Exporter_ExportFiles);
			// Shares the remaining progress range evenly among the nodes: if exportProgress is 10
			// and there are 30 nodes, each node adds 3. With no nodes the step is left unchanged,
			// which avoids a division by zero.
			int totalEntities = CountEntities(_project.Root);
			if (totalEntities > 0)
			{
				progressDiff = (100 - _exportProgress.exportProgress) / totalEntities;
			}
			ReportProgress(20, LogicRes.CHMExporter_LoadingTemplates);
			LoadTemplates();
			ReportProgress(30, LogicRes.CHMExporter_GeneratingFiles);
			// Page generation needs _template, so LoadTemplates must run first.
			GenerateOutputEntity(_project.Root, _template);
			ReportProgress(75, LogicRes.CHMExporter_CreatingMetaData);
			// Edits the project skeleton loaded by LoadTemplates, so it cannot run earlier.
			CreateProjectData();

			//create index file part
			string indexContent = "<UL>" + System.Environment.NewLine;
			// Unlike the contents, the index includes the root node itself, plus one extra entry
			// per keyword.
			indexContent += CreateIndexFile(_project.Root);
			indexContent += "</UL>" + System.Environment.NewLine;
			_index = _index.Replace("<!--content-->", indexContent);

			//create navigation part
			string navigationContent = "";
			// With AddRoot the root appears as a single top entry labelled with the export title,
			// and the whole tree is nested under it; otherwise the top-level nodes form the first
			// level.
			if (_exportData.AddRoot)
			{
				navigationContent += CreateNodeHtml(_project.Root,_exportData.Title);
				navigationContent += "<UL>" + System.Environment.NewLine;
			}
			navigationContent += CreateTOC(_project.Root);
			if (_exportData.AddRoot)
			{
				navigationContent += "</UL>" + System.Environment.NewLine;
			}
			_toc = _toc.Replace("<!--content-->", navigationContent);
			//create alias and map
			CreateHelpIdList(_project.Root);
			CreateAliasAndMap();
			// The files must be on disk before the compiler runs, since it reads the project file
			// from _exportPath.
			WriteFiles();
			ReportProgress(80, LogicRes.CHMExporter_RunningHelpCompiler);
			RunCompiler();
			ReportProgress(100, LogicRes.CHMExporter_HelpCompileDone);
		}

		private void CreateAliasAndMap()
		{
			foreach (KeyValuePair<string, string> tuple in _helpIdList)
			{
				// Help ID 100 with link L gives the alias line IDH_100=L and the map line #define
				// IDH_100 100; each pair adds one line to each file.
				_alias += ALIAS_PREFIX + tuple.Key + "=" + tuple.Value + System.Environment.NewLine;
				_map += "#define " + ALIAS_PREFIX + tuple.Key + " " + tuple.Key + ";" + System.Environment.NewLine;
			}
		}
		private void CreateProjectData()
		{
			// Each Replace does nothing when the skeleton lacks that tag.
			_projectFileString = _projectFileString.Replace("<!--outputfile-->", _exportData.ExportFileName);
			LanguageTools lt = new LanguageTools();
			string lang = "";
			try
			{
				// The language setting is used as a key into the language-ID list; any failure,
				// such as a missing key, is swallowed and leaves lang empty, so <!--lang--> is
				// replaced by nothing.
				lang = lt.GetLanguageIDItemList()[_exportData.Language].ToString();
			}
			catch
			{
				
			}
			_projectFileString = _projectFileString.Replace("<!--lang-->", lang);
			_projectFileString = _projectFileString.Replace("<!--title-->", _exportData.Title);
			// The width and height placeholders receive the right and bottom edges rather than the
			// size: left 100 and width 800 give 900.
			int width = _exportData.WindowLeft + _exportData.WindowWidth;
			int height = _exportData.WindowTop + _exportData.WindowHeight;
			_projectFileString = _projectFileString.Replace("<!--top-->", _exportData.WindowTop.ToString());
			_projectFileString = _projectFileString.Replace("<!--left-->", _exportData.WindowLeft.ToString());
			_projectFileString = _projectFileString.Replace("<!--width-->", width.ToString());
			_projectFileString = _projectFileString.Replace("<!--height-->", height.ToString());
			_projectFileString = _projectFileString.Replace("<!--startpage-->", _exportData.StartPage);
			string fts = _exportData.AddFullTextSearch?"Yes":"No";
			_projectFileString = _projectFileString.Replace("<!--fulltextsearch-->", fts);

			// Full-text search ORs 0x400 into the base flags, turning 0x2120 into 0x2520, which is
			// written back as hex.
			int option = Convert.ToInt32("0x2120",16);
			option = _exportData.AddFullTextSearch ? option | Convert.ToInt32("0x400", 16) : option;
			_projectFileString = _projectFileString.Replace("<!--options-->", string.Format("0x{0:X}", option));

			// Each enabled button ORs in its own bit: Back and Home give 0x4 | 0x40, written as
			// 0x44, and no buttons give 0x0.
			int buttons = 0;
			buttons = _exportData.ButtonHideShow ? buttons | Convert.ToInt32("0x0002", 16) : buttons;
			buttons = _exportData.ButtonBack ? buttons | Convert.ToInt32("0x0004", 16) : buttons;
			buttons = _exportData.ButtonForward ? buttons | Convert.ToInt32("0x0008", 16) : buttons;
			buttons = _exportData.ButtonHome ? buttons |  Convert.ToInt32("0x40", 16) : buttons;
			buttons = _exportData.ButtonRefresh ? buttons | Convert.ToInt32("0x0020", 16) : buttons;
			buttons = _exportData.ButtonOptions ? buttons | Convert.ToInt32("0x1000", 16) : buttons;
			buttons = _exportData.ButtonStop ? buttons | Convert.ToInt32("0x10", 16) : buttons;
			buttons = _exportData.ButtonPrint ? buttons | Convert.ToInt32("0x2000", 16) : buttons;

			_projectFileString = _projectFileString.Replace("<!--buttons-->", string.Format("0x{0:X}", buttons));
		}

		private void RunCompiler()
		{
			// If no compiler exists at the configured path, the step is skipped without notice:
			// the source files stay in the temp folder and _tempCHMFileName stays empty.
			if (System.IO.File.Exists(AppSettings.HelpCompilerPath))
			{
				string projectFile = System.IO.Path.Combine(_exportPath, PROJECT_FILE);
				string output = ProcessHelper.RunProcessStdOut(AppSettings.HelpCompilerPath, projectFile);
				// The compiler's standard output is passed on as the progress message.
				ReportProgress(70, output);
				// The result name is fixed as help.chm inside _exportPath, independent of the
				// ExportFileName written into the project file.
				_tempCHMFileName = System.IO.Path.Combine(_exportPath, "help.chm");
			}
		}

		private void WriteFiles()
		{
			TextFiles.SaveTextFile(System.IO.Path.Combine(_exportPath, PROJECT_FILE), _projectFileString, Encoding.Default);
			TextFiles.SaveTextFile(System.IO.Path.Combine(_exportPath, INDEX_FILE), _index, Encoding.Default);
			TextFiles.SaveTextFile(System.IO.Path.Combine(_exportPath, TOC_FILE), _toc, Encoding.Default);
			TextFiles.SaveTextFile(System.IO.Path.Combine(_exportPath, ALIAS_FILE), _alias, Encoding.Default);
			TextFiles.SaveTextFile(System.IO.Path.Combine(_exportPath, MAP_FILE), _map, Encoding.Default);
		}

		private void CreateTempFolder()
		{
			// A fixed folder under the temp directory, so every export uses the same path; an
			// existing folder is deleted, and any error from that is ignored.
			string path = System.IO.Path.Combine(FileSystem.GetTempDirectory(), "im_chm_export");
			_exportPath = path;
			if (!System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);
			}
			else
			{
				try
				{
					FileSystem.DeleteDirectory(path);
				}
				catch (Exception ex)
				{

				}
			}
		}

		private void LoadTemplates()
		{
			_projectFileString = DALogic.FileLogic.TextFiles.OpenAppTextFile(@"res\chm\chm_project.hhp");
			_toc = DALogic.FileLogic.TextFiles.OpenAppTextFile(@"res\chm\toc.hhc");
			_index = DALogic.FileLogic.TextFiles.OpenAppTextFile(@"res\chm\index.hhk");
			ChmTemplateController ctc = new ChmTemplateController();
			_template = ctc.GetTemplate();
		}

		protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			base.BackgroundWorker_RunWorkerCompleted(sender, e);
		}

		protected override void BaseBackgroundTask_DoWork(object sender, DoWorkEventArgs e)
		{
			// The whole export runs as the background task's work.
			DoExport();
		}



		private string CreateIndexFile(DirectoryNode node)
		{
			// A draft node returns nothing, which also drops all its descendants from the index.
			if (node.NodeSettings.IsDraft())
				return "";
			string res = "";
			if (node.NodeSettings.MetaSettings.Keywords != null && node.NodeSettings.MetaSettings.Keywords != "")
			{
				string[] split = new string[] { ",", ";" };
				// Keywords are split on commas and semicolons, and empty pieces are dropped but
				// not trimmed: "setup; install,," yields "setup" and " install", each an index
				// entry for the same page.
				string[] keywords = node.NodeSettings.MetaSettings.Keywords.Split(split,StringSplitOptions.RemoveEmptyEntries);
				foreach(string s in keywords)
				{
					res += CreateNodeHtml(node, s);
				}
			}

			// The node's own label is always added after its keywords.
			res += CreateNodeHtml(node, node.Label);
			foreach (DirectoryNode child in node.Children)
			{
				res += CreateIndexFile(child);
			}
			return res;
		}
		
		private string CreateTOC(DirectoryNode node)
		{
			// Starts at the children, so the root gets no entry here; DoExport adds it when
			// AddRoot is set.
			string res = "";
			foreach (DirectoryNode child in node.Children)
			{
				if (!child.NodeSettings.IsDraft())
				{
					res += CreateNodeHtml(child,child.Label);
					// Nesting depends on the raw child count, so a node whose children are all
					// drafts still gets an empty UL pair.
					if (child.Children.Count > 0)
					{
						res += "<UL>" + System.Environment.NewLine;
						res += CreateTOC(child);
						res += "</UL>" + System.Environment.NewLine;
					}
				}
			}
			return res;
		}

		private void CreateHelpIdList(DirectoryNode node)
		{
			// As in CreateTOC, the root is skipped and a draft child excludes its whole subtree; a
			// child with an empty help ID is not listed, but its children are still visited.
			foreach (DirectoryNode child in node.Children)
			{
				if (!child.NodeSettings.IsDraft())
				{
					if (child.NodeSettings.MetaSettings.HelpId != "")
					{

						_helpIdList.Add(new KeyValuePair<string, string>(child.NodeSettings.MetaSettings.HelpId, ExportHelper.GetLinkFromRoot(child)));
					}
					if (child.Children.Count > 0)
					{
						CreateHelpIdList(child);
					}
				}
			}
		}

		private string CreateNodeHtml(DirectoryNode n,string label)
		{
			string file = ExportHelper.GetLinkFromRoot(n);
			// Contents and index links use forward slashes, so backslashes from GetLinkFromRoot
			// are converted.
			file = file.Replace("\\", "/");
			string res = "";
			res += "<LI><OBJECT type=\"text/sitemap\">" + System.Environment.NewLine;
			// A quote in a label is written as &quot;, so it does not end the attribute.
			res += "<param name=\"Name\" value=\"" + label.Replace("\"", "&quot;") + "\">" + System.Environment.NewLine;
			// Nodes marked ChmDirectory get no Local parameter, so their entry points to no page.
			if(!n.NodeSettings.MetaSettings.ChmDirectory)
			{
				res += "<param name=\"Local\" value=\"" + file + "\">" + System.Environment.NewLine;
			}
			res += "</OBJECT>" + System.Environment.NewLine;
			return res;
		}
	}
}
