/*
 * Exports a project's tree of DirectoryNodes into an output folder, either on a dedicated thread
 * started by ExportFiles or through the background-worker base, whose DoWork handler also calls
 * the subclass's DoExport. GenerateOutputEntity walks the tree depth-first. For each node it
 * copies the node's files, has a generator from GeneratorFactory write index.html, and collects
 * page text into _searchData. Images found during the walk are queued in _imgFiles, and
 * CreateWebPImages converts them afterwards, so it only has work once the walk has run. Progress
 * goes out both through ReportProgress and the NotifyOfProgress event, which share one
 * ExportProgress object.
 */
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.HtmlEditor;
using InformationManagerLogic.HtmlSearch;
using InformationManagerLogic.Model;
using InformationManagerLogic.Model.Consts;
using InformationManagerLogic.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace InformationManagerLogic.Export
{
	public abstract class ABaseExporter : BaseBackgroundTask
	{
		public delegate void delNotifyOfProgress(ExportProgress exportProgress);
		public event delNotifyOfProgress NotifyOfProgress;

		public Thread ExportThread
		{
			get
			{
				return _exportThread;
			}
		}

		/// <summary>
		/// Stays true until the first non-draft node is exported, so only that node's generator is
		/// created with firstFile set.
		/// </summary>
		protected bool _firstFile = true;
		protected SearchData _searchData = new SearchData();

		protected ProjectData _project;
		/// <summary>
		/// Not assigned here; it must be set before GenerateOutputEntity runs, because every
		/// directory, copy target and search file name is built from it.
		/// </summary>
		protected string _exportPath;
		protected string _path;
		/// <summary>
		/// Pairs of source path and target path, filled during the walk and consumed by
		/// CreateWebPImages.
		/// </summary>
		protected List<KeyValuePair<string, string>> _imgFiles;

		protected ExportProgress _exportProgress;
		protected Thread _exportThread;
		/// <summary>
		/// Added to the running progress value before each child node is exported; the value is
		/// left for subclasses to set.
		/// </summary>
		protected int progressDiff;

		public abstract void DoExport();

		public ABaseExporter(bool reportProgress, bool supportsCancellation, ProjectData data, string path)
			: base(reportProgress, supportsCancellation)
		{
			_project = data;
			_exportProgress = new ExportProgress();
			_exportProgress.exportProgress = 0;
			_exportProgress.messageText = "";
			_path = path;
			_imgFiles = new List<KeyValuePair<string, string>>(100);
		}

		public void ExportFiles(ProjectData data)
		{
			_exportThread = new Thread(new ThreadStart(DoExport));
			_exportThread.Start();
		}

		/// <summary>
		/// The same ExportProgress instance is passed on every call, so handlers see one object
		/// whose values change from call to call.
		/// </summary>
		public void DoNotifiyProgress(int exportProgress, string messageText)
		{
			_exportProgress.exportProgress = exportProgress;
			_exportProgress.messageText = messageText;

			if (NotifyOfProgress != null && NotifyOfProgress.GetInvocationList().Length > 0)
				NotifyOfProgress(_exportProgress);
		}

		public void StopExportThread()
		{
			if (_exportThread != null)
				_exportThread.Abort();
		}

		/// <summary>
		/// An error yields a null result with the error message; otherwise the worker's result is
		/// passed on with the success text.
		/// </summary>
		protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Target.Done(null, e.Error.Message);
			}
			else
			{
				Target.Done(e.Result, LogicRes.Exporter_ExportSuccess);
			}
		}

		protected override void BaseBackgroundTask_DoWork(object sender, DoWorkEventArgs e)
		{
			DoExport();
		}

		/// <summary>
		/// Counts every descendant but not the node itself: a root with two children, one of which
		/// has three children, gives 2 + 3 = 5.
		/// </summary>
		protected int CountEntities(DirectoryNode node)
		{
			var count = node.Children.Count;

			foreach (var child in node.Children)
			{
				count += CountEntities(child);
			}

			return count;
		}

		protected void GenerateOutputEntity(DirectoryNode node, string template)
		{
			// A draft node is skipped together with its whole subtree, since its children are only
			// reached further down.
			if (node.NodeSettings.IsDraft())
				return;

			string outputPath = Path.Combine(_exportPath, node.GetExportPath());
			if (!Directory.Exists(outputPath))
			{
				Directory.CreateDirectory(outputPath);
				ReportProgress(0, LogicRes.Exporter_DirCreated + " " + outputPath);
				DoNotifiyProgress(_exportProgress.exportProgress, LogicRes.Exporter_DirCreated + " " + outputPath);
			}

			List<FileNode> nodesWithFiles = TreeHelper.GetFilesForNode(node, true, _project.GeneralSettings.WebPImage);

			foreach (var f in nodesWithFiles)
			{
				var fileNameWithExtension = f.Label;
				var sourceFile = Path.Combine(_project.ProjectPath, node.Path);
				sourceFile = Path.Combine(sourceFile, fileNameWithExtension);

				var targetFile = Path.Combine(_exportPath, node.GetExportPath());
				targetFile = Path.Combine(targetFile, fileNameWithExtension);

				// Existing files in the target folder are overwritten.
				File.Copy(sourceFile, targetFile, true);

				if (_project.GeneralSettings.WebPImage && FileSystem.IsImage(sourceFile))
				{
					KeyValuePair<string, string> fileEntry = new KeyValuePair<string, string>(sourceFile, targetFile);
					// An image is queued only when no .webp already sits next to the source, so
					// existing WebP files are not regenerated; they are copied with the other files.
					if (!File.Exists(Path.ChangeExtension(sourceFile, ".webp"))) _imgFiles.Add(fileEntry);
				}
			}

			ReportProgress(0, LogicRes.Exporter_ExportingFile + " " + node.Label);
			DoNotifiyProgress(_exportProgress.exportProgress, LogicRes.Exporter_ExportingFile + " " + node.Label);

			AGenerator generator = GeneratorFactory.GetGenerator(node, _exportPath, _project, _firstFile);
			ExportItemInfo exportItem = generator.Export(template);

			string txt = SearchExtractor.ExtractText(exportItem.Content);
			SearchDataItem item = new SearchDataItem();
			item.Title = node.Label;
			item.Text = txt;
			// Makes the page path relative to the export folder with forward slashes: export path
			// "C:\out" and file "C:\out\a\b\index.html" give "a/b/index.html".
			string fn = exportItem.FileName.Replace(_exportPath + Path.DirectorySeparatorChar, "");
			item.Filename = fn.Replace("\\", "/");
			// Pages whose node label is empty are left out of the search data.
			if (item.Title != "")
			{
				_searchData.SearchDataItems.Add(item);
			}
			
			_firstFile = false;
			AddSitemapElement(node, nodesWithFiles, generator.Content);

			foreach (var childNode in node.Children)
			{
				_exportProgress.exportProgress += progressDiff;
				GenerateOutputEntity(childNode, template);

				// Cancellation is checked after each child, so the remaining siblings are skipped;
				// deeper calls check it for their own children.
				if (CancellationPending)
					break;
			}
		}

		protected void CopyBootstrapFiles()
		{
			ExportHelper.CopyBootstrapToFolder(_exportPath);
		}

		protected virtual void AddSitemapElement(DirectoryNode node, List<FileNode> nodeFiles, string content) { }

		protected void CreateWebPImages()
		{
			if (_project.GeneralSettings.WebPImage)
			{
				if (_imgFiles?.Count() > 0)
				{
					Parallel.ForEach(_imgFiles, currentFile =>
					{
						// The .webp file is written next to the source image in the project
						// folder, and then copied to the target folder.
						string webpFile = Path.ChangeExtension(currentFile.Key, ".webp");

						FileSystem.ConvertToWebPImage(currentFile.Key, webpFile);
						string targetFile = Path.ChangeExtension(currentFile.Value, ".webp");
						File.Copy(webpFile, targetFile, true);

						// One thread at a time fills the shared progress object and reports it.
						lock (_exportProgress)
						{
							ReportProgress(0, LogicRes.Exporter_WebPCreated + " " + webpFile);
							DoNotifiyProgress(_exportProgress.exportProgress, LogicRes.Exporter_WebPCreated + " " + webpFile);
						}
					});
				}
			}
		}
	}
}
