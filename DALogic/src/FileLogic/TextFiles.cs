using System.IO;
using System.Text;

namespace DALogic.FileLogic
{
    public static class TextFiles
    {
        /// <summary>
        /// The file's text read as UTF-8, or "" when the file does not exist.
        /// </summary>
        public static string LoadTextFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return "";
            }
            return File.ReadAllText(fileName, Encoding.UTF8);
        }

        public static void SaveTextFile(string fileName, string text)
        {
            SaveTextFile(fileName, text, Encoding.UTF8);
        }

        public static void SaveTextFile(string fileName, string text, Encoding encoding)
        {
            File.WriteAllText(fileName, text, encoding);
        }

        /// <summary>
        /// Loads a text file that ships with the program, named relative to its folder, e.g.
        /// res\chm\toc.hhc.
        /// </summary>
        public static string OpenAppTextFile(string relativeFileName)
        {
            string relative = relativeFileName.Replace('\\', Path.DirectorySeparatorChar);
            return LoadTextFile(Path.Combine(GlobalFunctions.GetApplicationPath(), relative));
        }
    }
}
