using System;
using System.IO;
using System.Reflection;

namespace DALogic
{
    /// <summary>
    /// Paths every program of the suite needs: its own folder, the temporary folder and its
    /// application data folder.
    /// </summary>
    public static class GlobalFunctions
    {
        /// <summary>
        /// The folder of the running program (this library lies beside it), where its res/ and
        /// html_template/ folders lie.
        /// </summary>
        public static string GetApplicationPath()
        {
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
        }

        public static string GetTempFolder()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// The local application data folder of the given program, created when missing.
        /// </summary>
        public static string GetAppDataPath(string appName)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appName);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
