/*
 * Builds an HTML preview in a temporary output folder: Generate prepares the folder, takes the
 * markup from the subclass's DoGenerate and writes it to index.html there, returning that file's
 * path. Preparation optionally deletes the folder, recreates it and copies the additional folder's
 * contents into it. Subclasses can read the template through GetTemplateString, so the template
 * and additional-folder setters should run before Generate.
 */
using System.IO;
using DALogic;
using FileLogic = DALogic.FileLogic;

namespace HtmlPreviewLogic
{
    public abstract class APreviewGenerator : IPreviewGenerator
    {
        public enum PathType
        {
            Absolute,
            AppPath
        }

        protected string _templateFile = "";
        protected string _additionalFolder = "";

        protected string _outputFolder = "";
        protected bool _cleanFolder = true;

        public APreviewGenerator()
        {
            _outputFolder = Path.Combine(GlobalFunctions.GetTempFolder(), "html_preview");
        }

        protected string GetTemplateString()
        {
            string templateString = "";

            // A missing template file yields an empty string rather than an error.
            if (File.Exists(_templateFile))
            {
                templateString = FileLogic.TextFiles.LoadTextFile(_templateFile);                
            }

            return templateString;
        }

        protected abstract string DoGenerate();

        public void SetTemplateFile(string fileName, PathType type = PathType.Absolute)
        {
            _templateFile = fileName;

            // AppPath resolves the given name against the application path; Absolute keeps it
            // unchanged.
            if (type == PathType.AppPath)
            {
                _templateFile = Path.Combine(GlobalFunctions.GetApplicationPath(), _templateFile);
            }
        }

        public void SetAdditionalFolder(string folderName, PathType type = PathType.Absolute)
        {
            _additionalFolder = folderName;

            if (type == PathType.AppPath)
            {
                _additionalFolder = Path.Combine(GlobalFunctions.GetApplicationPath(), _additionalFolder);
            }
        }

        public string OutputFolder
        {
            get { return _outputFolder; }
            set { _outputFolder = value; }
        }

        public bool CleanFolder
        {
            get { return _cleanFolder; }
            set { _cleanFolder = value; }
        }

        public string Generate()
        {
            // The folder is prepared before DoGenerate runs, so the subclass sees the copied
            // additional files already in place.
            PrepareFolder();

            string html = DoGenerate();
            string htmlFile = Path.Combine(_outputFolder, "index.html");
            FileLogic.TextFiles.SaveTextFile(htmlFile, html);

            return htmlFile;
        }

        private void PrepareFolder()
        {
            if (_cleanFolder && Directory.Exists(_outputFolder))
            {
                try
                {
                    // Delete failures are ignored, so leftover files can remain; the folder is
                    // created only if it no longer exists.
                    Directory.Delete(_outputFolder, true);
                }
                catch {}
            }

            if (!Directory.Exists(_outputFolder))
            {
                Directory.CreateDirectory(_outputFolder);
            }

            FileLogic.FileSystem.CopyDirectory(_additionalFolder, _outputFolder);
        }
    }
}
