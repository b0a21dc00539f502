/*
 * Holds the one open project and drives its lifecycle: creating, loading, saving, selecting and
 * editing pages, and building previews, archives and PDFs. Every operation works on the shared
 * ProjectData reached through Instance, and reports its effect to observers through
 * ProjectData.NotifyObservers. Pages are folders on disk, represented by DirectoryNode objects, so
 * deleting, copying and renaming a page are folder operations followed by tree updates. Loading
 * reads the project file, then rescans the folder and merges the scan into the loaded tree. A
 * FileSystemWatcher made by LoadProject turns outside disk changes into ProjectFilesChanged
 * notifications, and it is paused while a page is written. The editor set through Editor supplies
 * the text that is written back to the selected page whenever the selection changes or the project
 * is saved.
 */
using DALogic;
using InformationManagerLogic.DesignConfigLogic;
using InformationManagerLogic.Model.Template;
using InformationManagerLogic.Export;
using InformationManagerLogic.Export.Macro;
using InformationManagerLogic.ExtensionMethods;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.HtmlEditor;
using InformationManagerLogic.Model;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using Utils;
using Utils.Observer;

namespace InformationManagerLogic
{
    public class ProjectLogic
    {
        /// <summary>
        /// The project model handed out by the ProjectData property; Init creates it once and
        /// afterwards only resets it, so the same object stays in place across loads.
        /// </summary>
        private ProjectData _projectData;
        /// <summary>
        /// Made by LoadDefaults to supply the placeholder set of a new project.
        /// </summary>
        private PlaceholderLogic _placeholderLogic;
        /// <summary>
        /// Source of the open page's text. SaveProject skips the page save when it is null, while
        /// SelectNode and UnselectNode read it whenever a node is selected, so it must be set
        /// before any node is selected.
        /// </summary>
        private IEditor _editor;
        /// <summary>
        /// Null until the first LoadProject. StopFileSystemWatch and StartFileSystemWatch use it
        /// directly, so saving a page needs a project to have been loaded first.
        /// </summary>
        private FileSystemWatcher _watcher;

        public IEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        public ProjectData ProjectData
        {
            get { return _projectData; }
            set { _projectData = value; }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the object; calling Init here means
        /// ProjectData is not null from the start.
        /// </summary>
        private ProjectLogic()
        {
            this.Init();
        }

        private static ProjectLogic _instance;
        /// <summary>
        /// Made on first access and then kept for the life of the process.
        /// </summary>
        public static ProjectLogic Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProjectLogic();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The order matters: Init resets the data, the project file fills it, the root node's Load
        /// runs, and RefreshProject then merges the folder scan into that tree before ProjectLoaded
        /// is sent. No ProjectTreeChanged is sent here, because notify is false.
        /// </summary>
        public void LoadProject(string fileName)
        {
            this.Init();

            LoadProjectLogic loadProjectLogic = new LoadProjectLogic();
            loadProjectLogic.Load(fileName, _projectData);
            _projectData.Root.Load();

            this.RefreshProject(false);
            ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectLoaded));

            // A new watcher is created on every load, and the previous one is released. It watches
            // the whole project folder, including subfolders, and every change, create, delete or
            // rename becomes a ProjectFilesChanged notification.
            if (_watcher != null)
            {
                _watcher.Dispose();
            }
            _watcher = new FileSystemWatcher();
            _watcher.IncludeSubdirectories = true;
            _watcher.Path = _projectData.ProjectPath;
            // Besides file and folder names, write times and last-access times raise Changed, so
            // even reading a file inside the project can produce a notification.
            _watcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName;
            _watcher.Changed += new FileSystemEventHandler(OnChanged);
            _watcher.Created += new FileSystemEventHandler(OnChanged);
            _watcher.Deleted += new FileSystemEventHandler(OnChanged);
            _watcher.Renamed += new RenamedEventHandler(OnRenamed);
            // FileSystemWatcher raises its events on thread-pool threads, so ProjectFilesChanged
            // observers run off the caller's thread.
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Scans the project folder into a fresh tree and merges it into the existing Root through
        /// TreeSync, instead of assigning the new tree to Root.
        /// </summary>
        public void RefreshProject(bool notify)
        {
            FolderReader folderReader = new FolderReader();
            DirectoryNode newRoot = folderReader.DirSearch(_projectData.ProjectPath);

            TreeSync.Syncronize(_projectData.Root, newRoot);

            if (notify)
            {
                ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectTreeChanged));
            }
        }
        /// <summary>
        /// The project file lives inside a folder named after it: for Help\Manual.prj the folder is
        /// Help\Manual and the saved file is Help\Manual\Manual.prj. The default _meta.xml is
        /// copied only when that folder is new. Defaults from template "1" are loaded, the project
        /// is saved, and then it is loaded again so the watcher and tree are set up as for any
        /// opened project.
        /// </summary>
        public void NewProject(string fileName)
        {
            string projectPath = GetFolderPath(fileName);

            if (!Directory.Exists(projectPath))
            {
                Directory.CreateDirectory(projectPath);
                File.Copy(Path.Combine(FileSystem.GetApplicationPath(),"res", "default_meta.xml"), Path.Combine(projectPath, "_meta.xml"));
            }
            projectPath = Path.Combine(projectPath, Path.GetFileName(fileName));

            this.Init();
            LoadDefaults("1");
            this.SaveProject(projectPath);
            this.LoadProject(projectPath);
        }

        /// <summary>
        /// Puts the named template's HTML and CSS into the design and appends every placeholder
        /// from PlaceholderLogic to the existing list.
        /// </summary>
        private void LoadDefaults(string template)
        {
            _projectData.Design.Template = LoadTemplateHtml(template);
            _projectData.Design.CSS = LoadTemplateCSS(template);
            _placeholderLogic = new PlaceholderLogic();
            foreach (PlaceholderData data in _placeholderLogic.GetAllPlaceHolders())
            {
                _projectData.Design.Placeholders.Add(data);
            }
        }

        /// <summary>
        /// Drops the extension to name the project folder: "Help\Book.prj" gives "Help\Book".
        /// </summary>
        public string GetFolderPath(string fileName)
        {
            var dir = Path.GetDirectoryName(fileName);
            var file = Path.GetFileNameWithoutExtension(fileName);
            return Path.Combine(dir, file);
        }

        /// <summary>
        /// Resetting the existing ProjectData instead of replacing it keeps every reference to that
        /// object pointing at the current project. The cut, copy and paste state is reset as well.
        /// </summary>
        private void Init()
        {
            if (_projectData == null)
            {
                _projectData = new ProjectData();
            }
            else
            {
                _projectData.Init();
            }
            TreeCutCopyPaste.Init();
        }
        /// <summary>
        /// Renames and all other changes raise the same notification; the event arguments are not
        /// used.
        /// </summary>
        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectFilesChanged));
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectFilesChanged));
        }

        /// <summary>
        /// An empty name returns at once, without saving or clearing the dirty flag. The project
        /// file is written before the open page, and Dirty is cleared and ProjectSaved sent only
        /// after both writes succeed; an exception from either leaves Dirty set.
        /// </summary>
        public void SaveProject(string fileName)
        {
            if (fileName == "")
            {
                return;
            }

            SaveProjectLogic saveProjectLogic = new SaveProjectLogic();
            saveProjectLogic.Save(fileName, _projectData);

            // When the project is saved:
            // If the current 'selected' directory has a file to save (depends on specific node implementation) save it so it doesn't get lost.
            if (_editor != null)
            {
                string content = _editor.GetEditorContent();
                SaveSelectedNode(content);
            }

            //Reset Dirty Flag
            _projectData.Dirty = false;
            this.ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectSaved));
        }

        /// <summary>
        /// Uses the file name kept in ProjectData, which SaveProjectLogic.Save sets on each save.
        /// </summary>
        public void SaveProject()
        {
            this.SaveProject(_projectData.ProjectFileName);
        }

        /// <summary>
        /// Writes the editor text to the selected node's save file inside its folder. The watcher
        /// is paused around the write so the application's own save does not come back as a
        /// ProjectFilesChanged notification. Does nothing when no node is selected.
        /// </summary>
        public void SaveSelectedNode(string content)
        {
            if (_projectData.SelectedNode != null)
            {
                string fileName = TreeHelper.GetFullPathForNode(_projectData.SelectedNode, _projectData.SelectedNode.GetSaveFileName());
                // A failed write reaches the caller, and watching starts again either way.
                try
                {
                    StopFileSystemWatch();
                    FileSystem.SaveTextFile(fileName, content);
                    _projectData.SelectedNode.Save();
                }
                finally
                {
                    StartFileSystemWatch();
                }
            }
        }

        public void StopFileSystemWatch()
        {
            _watcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Turns events back on for the same watcher; changes made while it was off are not
        /// reported afterwards.
        /// </summary>
        public void StartFileSystemWatch()
        {
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Unselecting first saves the open page before the folder is removed.
        /// </summary>
        public void DeleteDirectoryNode(DirectoryNode node)
        {
            UnselectNode();
            FileSystem.DeleteFolder(node);
        }

		/// <summary>
		/// Builds a standalone HTML preview of content in a fresh folder under the temp folder's
		/// if_temp directory, which is cleaned on each call. Bootstrap and the selected node's
		/// files are copied beside the page so its relative references resolve. The text goes
		/// through macros in two passes around the Markdown step, then page-break and placeholder
		/// handling, and is set into preview.html. Returns the path of the written if_preview.html.
		/// </summary>
		public string GeneratePreview(string content, NodeSettings.EditorType editorType)
		{
			string path = FileSystem.GetTempFolder();
			path = Path.Combine(path, "if_temp");
			FileSystem.CleanFolder(path);
			// A new GUID-named folder per call keeps each preview apart from earlier ones.
			string uid = Guid.NewGuid().ToString();
			path = Path.Combine(path, uid);
			Directory.CreateDirectory(path);

			ExportHelper.CopyBootstrapToFolder(path);

			if (_projectData.SelectedNode != null)
			{
				string folderPath = TreeHelper.GetFullPathForNode(_projectData.SelectedNode);
				// Files are copied flat into the preview folder under their labels; the flags
				// passed to GetFilesForNode decide which files are included.
				foreach (var file in TreeHelper.GetFilesForNode(_projectData.SelectedNode, true, true))
				{
					string fileName = file.Label;
					string src = Path.Combine(folderPath, fileName);
					string tar = Path.Combine(path, fileName);
					File.Copy(src, tar);
				}
			}

			//Get preview template
			string template = FileSystem.LoadTextFile(Path.Combine(Path.Combine(FileSystem.GetApplicationPath(), "html_template"), "preview.html"));
			string tempPath = Path.Combine(path, "if_preview.html");

			// Make Macro replacements
			StringBuilder stringBuilder = new StringBuilder(content);
			MacroProcessor macroProcessor = new MacroProcessor();

			// Html Macros have to be converted before Html is parsed
			if (editorType == NodeSettings.EditorType.Html)
			{
				content = macroProcessor.ConvertHtmlMacros(content);
				stringBuilder = new StringBuilder(content);
			}

			// The pass with true runs before the Markdown conversion and the pass with false after
			// it; what each pass replaces is decided inside MacroProcessor.
			macroProcessor.Process(ref stringBuilder, _projectData.SelectedNode, true);
			content = stringBuilder.ToString();

			if (editorType == NodeSettings.EditorType.Markdown)
			{
				// ExtraMode turns on the extended syntax, SafeMode off keeps raw HTML in the
				// output, and MarkdownInHtml converts Markdown found inside HTML blocks.
				var markdown = new MarkdownDeep.Markdown();
				markdown.ExtraMode = true;
				markdown.SafeMode = false;
				markdown.MarkdownInHtml = true;
				content = markdown.Transform(content);
                content = MarkdownGenerator.AdditionalReplacements(content);
			}

			stringBuilder = new StringBuilder(content);
			macroProcessor.Process(ref stringBuilder, _projectData.SelectedNode, false);
			content = stringBuilder.ToString();

			content = AGenerator.ReplacePageBreakComment(content);
			content = AGenerator.InsertPlaceHolders(content);

			// Only the template's content marker is replaced; without that marker the page is
			// written with no content in it.
			template = template.Replace("<!-- content -->", content);
			FileSystem.SaveTextFile(tempPath, template);
			return tempPath;
		}

		/// <summary>
		/// Copies the language-specific default files from the application's res folder into the
		/// project and returns the text of index.html read from that source folder, not from the
		/// project copy. Copy failures are ignored, so the text is returned even when nothing was
		/// copied; a missing index.html still throws.
		/// </summary>
		public string CreateInitialTemplate()
        {
            string currentProjectPath = _projectData.ProjectPath;
            string path = FileSystem.GetApplicationPath();
            path = Path.Combine(path, "res", "default_" + AppSettings.Lang);
            try
            {
                FileSystem.CopyDirectory(path, currentProjectPath);
            }
            catch
            {

            }
            path = Path.Combine(path, "index.html");
            return File.ReadAllText(path);
        }

        /// <summary>
        /// The page being left is saved from the editor first, then the new node's settings and
        /// text are loaded, and only then does SelectedNode change, so that save goes to the
        /// previous node's file. The loaded text reaches observers inside the NodeSelected
        /// notification.
        /// </summary>
        public void SelectNode(ref DirectoryNode node)
        {
            // Save contents if current selected node is a file
            if (_projectData.SelectedNode != null)
            {
                SaveSelectedNode(_editor.GetEditorContent());
            }

            node.NodeSettings.Load();

            string content = LoadNodeContent(node);

            _projectData.SelectedNode = node;
            _projectData.SelectedNode.Load();

            this.ProjectData.NotifyObservers(new Notification(Notification.Type.NodeSelected, content));
        }

        /// <summary>
        /// Reads the same file that SaveSelectedNode writes for the node.
        /// </summary>
        public string LoadNodeContent(DirectoryNode node)
        {
            return FileSystem.LoadTextFile(TreeHelper.GetFullPathForNode(node, node.GetSaveFileName()));
        }

        /// <summary>
        /// Saves the open page before clearing the selection; delete, copy and rename call this
        /// first so the page is on disk before its folder changes.
        /// </summary>
        public void UnselectNode()
        {
            if (_projectData.SelectedNode != null)
            {
                SaveSelectedNode(_editor.GetEditorContent());
            }
            _projectData.SelectedNode = null;

            this.ProjectData.NotifyObservers(new Notification(Notification.Type.NodeUnselected));
        }

        /// <summary>
        /// Opens the file with its associated program; if that fails, its folder is opened instead,
        /// and a second failure is dropped without notice. A missing file is ignored.
        /// </summary>
        public void OpenFile(FileNode node)
        {
            string path = TreeHelper.GetFullPathForNode(node);

            if (File.Exists(path))
            {
                try
                {
                    Process.Start(path);
                }
                catch
                {
                    string directory = Path.GetDirectoryName(path);

                    try
                    {
                        Process.Start(directory);
                    }
                    catch
                    {
                    }
                }

            }
        }

        /// <summary>
        /// Reads html_template\name\template.html from the application folder; LoadDefaults passes
        /// "1".
        /// </summary>
        public string LoadTemplateHtml(string name)
        {
            var appPath = FileSystem.GetApplicationPath();
            var templatePath = Path.Combine(Path.Combine(Path.Combine(appPath, "html_template"), name), "template.html");
            return FileSystem.LoadTextFile(templatePath);
        }

        /// <summary>
        /// Same template folder as LoadTemplateHtml, taking files\additional.css from it.
        /// </summary>
        public string LoadTemplateCSS(string name)
        {
            var appPath = FileSystem.GetApplicationPath();
            var templatePath = Path.Combine(Path.Combine(Path.Combine(Path.Combine(appPath, "html_template"), name), "files"), "additional.css");
            return FileSystem.LoadTextFile(templatePath);
        }

        /// <summary>
        /// Opens a project passed on the command line; an argument that is not an existing file is
        /// ignored.
        /// </summary>
        public void HandleOpenFile()
        {
            var args = Environment.GetCommandLineArgs();

            // First argument contains exectueable path, second is the file opened with the exe when double clicked
            if (args.Length >= 2)
            {
                var file = args[1];
                if (File.Exists(file))
                {
                    this.LoadProject(file);
                }
            }
        }

        /// <summary>
        /// Copies the file into the node's folder, passing the WebPImage setting to the copy, sends
        /// ProjectFilesChanged and returns only the resulting file name.
        /// </summary>
        public string AddFile(DirectoryNode node, string fileName, bool overwrite)
        {
            string targetfile = FileSystem.CopyFileToNodeFolder(node, fileName, overwrite, ProjectData.GeneralSettings.WebPImage);
            Instance.ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectFilesChanged));
            return Path.GetFileName(targetfile);
        }

        /// <summary>
        /// Targets the selected node and returns an empty string when none is selected.
        /// </summary>
        public string AddFile(string fileName, bool overwrite)
        {
            if (ProjectData.SelectedNode != null)
            {
                return Path.GetFileName(AddFile(ProjectData.SelectedNode, fileName, overwrite));
            }
            return "";
        }

        /// <summary>
        /// Same as the overload above, but stores the file under targetName.
        /// </summary>
        public string AddFile(string fileName, string targetName, bool overwrite)
        {
            if (ProjectData.SelectedNode != null)
            {
                return Path.GetFileName(AddFile(ProjectData.SelectedNode, fileName, targetName, overwrite));
            }
            return "";
        }
        /// <summary>
        /// Unlike the public node overload, no WebPImage setting is passed to the copy here.
        /// </summary>
        private string AddFile(DirectoryNode node, string fileName, string targetName, bool overwrite)
        {
            string targetfile = FileSystem.CopyFileToNodeFolder(node, fileName, targetName, overwrite);
            Instance.ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectFilesChanged));
            return Path.GetFileName(targetfile);
        }

        public void CreateNode(DirectoryNode node, string result)
        {
            FileSystem.CreateFolder(node, result);
        }

        /// <summary>
        /// Copies src's folder into target's folder under the same name; when that name is taken,
        /// FileSystem picks the next free one. A move is this copy followed by deleting the source,
        /// so a failed copy throws before anything is deleted.
        /// </summary>
        public void CopyNode(DirectoryNode src, DirectoryNode target, bool move)
        {
            UnselectNode();

            string path = TreeHelper.GetFullPathForNode(src);
            string folderPath = TreeHelper.GetFullPathForNode(target);

            string folderName = Path.GetFileName(path);
            folderPath = Path.Combine(folderPath, folderName);

            if (Directory.Exists(folderPath))
            {
                folderPath = FileSystem.GetNextAvailableFolderName(folderPath);
            }
            FileSystem.CopyDirectory(path, folderPath);

            if (move) 
            {
                this.DeleteDirectoryNode(src);
            }
        }

        /// <summary>
        /// Going through a GUID-named sibling folder means no single move has equal source and
        /// target, as happens on a case-insensitive file system when only the letter case of the
        /// name changes.
        /// </summary>
        public void RenameNode(DirectoryNode folder, string newName)
        {
            UnselectNode();

            string path = TreeHelper.GetFullPathForNode(folder);

            DirectoryInfo dir = new DirectoryInfo(path);
            string targetDir = Path.Combine(dir.Parent.FullName, newName);

            string guid = string.Format("{0}", Guid.NewGuid());
            string tempDir = Path.Combine(dir.Parent.FullName, guid);


            // The parent node is looked up by id before any move; its id goes into RenameData at
            // the end.
            DirectoryNode parentNode = TreeHelper.GetNode(folder.Parent.Id);
            Directory.Move(path, tempDir);
            try
            {
                Directory.Move(tempDir, targetDir);
            }
            catch
            {
                // The folder gets its old name back, so the page stays in the tree.
                Directory.Move(tempDir, path);
                throw;
            }
            // The node and its children take the new path, so the refresh keeps them where they are.
            SetNodePath(folder, Path.Combine(Path.GetDirectoryName(folder.Path), newName));

            ProjectData.RenameData.ParentID = parentNode.Id;
            ProjectData.RenameData.NodeLabel = newName;
        }

        /// <summary>
        /// Sets paths recursively: a node at Docs\Intro renamed to Start gets Docs\Start, and its
        /// child labelled Pics gets Docs\Start\Pics.
        /// </summary>
        private void SetNodePath(DirectoryNode node, string path)
        {
            node.Path = path;
            node.Children.ForEach(child => SetNodePath(child, Path.Combine(path, child.Label)));
        }

        /// <summary>
        /// Starts updater.exe from the application folder, if present, with "updater.ini" and a
        /// language name; every language other than "en" passes Deutsch. The call does not wait for
        /// the updater to finish.
        /// </summary>
        public void RunUpdater()
        {
            string path = GlobalFunctions.GetApplicationPath();
            path = Path.Combine(path, "updater.exe");
            if (File.Exists(path))
            {
				string language = "Deutsch";
				if (AppSettings.Lang == "de")
                {
					language = "Deutsch";
				}
				if (AppSettings.Lang == "en")
				{
					language = "English";
				}

				Process process = new Process();
                process.StartInfo.FileName = path;
                process.StartInfo.Arguments = "updater.ini " + language;
                process.Start();
            }
        }

        /// <summary>
        /// Zips the whole project folder, subfolders and empty folders included, into
        /// targetFileName; the null filter takes every file.
        /// </summary>
        public void Archive(string targetFileName)
        {
            string path = _projectData.ProjectPath;
            ICSharpCode.SharpZipLib.Zip.FastZip fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();
            fastZip.CreateEmptyDirectories = true;
            fastZip.CreateZip(targetFileName, path, true, null);
        }

        /// <summary>
        /// Moves the selected node one place up among the children of current's parent; current
        /// serves only to find that parent. Returns false with no selection, no parent, or when the
        /// node is first or not in that list.
        /// </summary>
        public bool MoveSelectedElementUp(DirectoryNode current)
        {
            if (_projectData.SelectedNode != null)
            {
                DirectoryNode parent = current.Parent;
                if (parent == null)
                    return false;

                int index = parent.Children.IndexOf(_projectData.SelectedNode);


                if (index > 0)
                {
                    parent.Children.Swap(index, index - 1);
                    ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectRefreshView));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of MoveSelectedElementUp; returns false when the selected node is already last.
        /// </summary>
        public bool MoveSelectedElementDown(DirectoryNode current)
        {
            if (_projectData.SelectedNode != null)
            {
                DirectoryNode parent = current.Parent;
                if (parent == null)
                    return false;

                int index = parent.Children.IndexOf(_projectData.SelectedNode);
                if (index < parent.Children.Count - 1)
                {
                    parent.Children.Swap(index, index + 1);
                    ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectRefreshView));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes current and reinserts it at index, counted after the removal, then selects it,
        /// which saves the page that was open. For children A, B, C, moving A to index 2 gives B,
        /// C, A.
        /// </summary>
        public bool MoveNodeToIndex(DirectoryNode current, int index)
        {
            DirectoryNode parent = current.Parent;
            if (parent == null)
                return false;

            parent.Children.Remove(current);
            parent.Children.Insert(index, current);
            this.SelectNode(ref current);

            ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectTreeChanged));
            ProjectData.NotifyObservers(new Notification(Notification.Type.ProjectRefreshView));
            ProjectData.NotifyObservers(new Notification(Notification.Type.NodeSaved));
            return false;
        }

		/// <summary>
		/// Erstellt ein PDF für das Dokument
		/// </summary>
		/// <param name="filename">File</param>
		public void ExportSelectedNodeToPDF(string filename)
		{
			// Takes the body of the editor text, renders it through GeneratePreview, reads the
			// resulting page as UTF-8 and hands it to the HTML document for PDF creation. The
			// watermark text is set only when KeyLogic reports no registration. Empty or
			// whitespace output creates no PDF and raises no error.
			string content = null;
			try
			{
				var doc = new EditorHtmlDocument();
				doc.SetHTML(_editor.GetEditorContent());
				string bodycontent = doc.Body;

				using (StreamReader inputStreamReader = new StreamReader(GeneratePreview(bodycontent, _projectData.SelectedNode.GetEditorType()), System.Text.Encoding.UTF8))
				{
                    content = inputStreamReader.ReadToEnd();
                }
			}
			catch (Exception)
			{
				
				throw;
			}

			if (_projectData.HTMLDocument == null)
			{
				// Made once and then reused, so values set on it carry over to later exports.
				_projectData.HTMLDocument = new TorroZa.Logic.HTML.HTMLDocuments();
			}
			
			if (!string.IsNullOrWhiteSpace(content))
			{
				_projectData.HTMLDocument.HTML = content;
				// Joins the project path and the node's Path with a backslash, so the node path is
				// taken as relative to the project folder.
				_projectData.HTMLDocument.RootPath = _projectData.ProjectPath + @"\" + _projectData.SelectedNode.Path;
				_projectData.HTMLDocument.DocInfos.Filename = filename;

				if (!KeyLogic.GetInstance().IsRegistered())
				{
					_projectData.HTMLDocument.WatermarkShareware = LogicRes.PDFSharewareHint; 
				} 
				try
				{
					_projectData.HTMLDocument.CreatePDFFile(filename);
				}
				catch (Exception)
				{
					throw;
				}

			}
		}
	}
}
