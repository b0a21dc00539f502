using InformationManagerLogic.FileOperations;
using System.IO;

namespace InformationManagerLogic.Export
{
    public class TemplateFileController
    {
        /// <summary>
        /// The project's folder for files its template uses (images and the like), _internal/files,
        /// created when missing; the HTML export copies it to _support/files.
        /// </summary>
        public static string GetFileFolder()
        {
            string path = Path.Combine(FileSystem.GetInternalPath(), "files");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
