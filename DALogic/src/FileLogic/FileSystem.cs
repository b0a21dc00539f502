using System.IO;

namespace DALogic.FileLogic
{
    public static class FileSystem
    {
        /// <summary>
        /// Copies a folder with its subfolders into dst, overwriting files there. A missing or
        /// empty source copies nothing.
        /// </summary>
        public static void CopyDirectory(string src, string dst)
        {
            if (string.IsNullOrEmpty(src) || !Directory.Exists(src))
            {
                return;
            }
            Directory.CreateDirectory(dst);
            foreach (string file in Directory.GetFiles(src))
            {
                File.Copy(file, Path.Combine(dst, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(src))
            {
                CopyDirectory(dir, Path.Combine(dst, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// True for a path that names its root: "/a/b" here, "C:\a\b" on Windows (where "\a"
        /// is relative to the current drive).
        /// </summary>
        public static bool IsFullPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !Path.IsPathRooted(path))
            {
                return false;
            }
            return Path.DirectorySeparatorChar == '/' || Path.GetPathRoot(path).Contains(":");
        }

        /// <summary>
        /// Resolves path against dir, e.g. ("/home/a", "../b") gives "/home/b".
        /// </summary>
        public static string GetAbsolutePath(string dir, string path)
        {
            return Path.GetFullPath(Path.Combine(dir, path));
        }

        /// <summary>
        /// True for an existing folder. A path that does not exist counts as a folder when
        /// noExtensionIsFolder is set and it has no extension.
        /// </summary>
        public static bool IsFolder(string path, bool noExtensionIsFolder)
        {
            if (Directory.Exists(path))
            {
                return true;
            }
            if (File.Exists(path))
            {
                return false;
            }
            return noExtensionIsFolder && !Path.HasExtension(path);
        }

        public static string GetTempDirectory()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// A folder of the given name in the temporary folder, created when missing.
        /// </summary>
        public static string GetAppTempDirectory(string name)
        {
            string path = Path.Combine(GetTempDirectory(), name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
