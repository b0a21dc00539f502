using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace FTP.Logic
{
    /// <summary>
    ///   Compares a local folder with the remote folder of an FTPSetting. A file counts as
    ///   changed when its size differs from the size in the server's listing or, at the same size,
    ///   when its bytes differ from the file downloaded from the server (every export rewrites all
    ///   files, so the times tell nothing). Remote files the local folder lacks are to be deleted.
    /// </summary>
    public class Sync
    {
        private List<string> _listUploadFiles = new List<string>();
        private List<string> _listDeleteFiles = new List<string>();

        public Sync(string folder, FTPSetting setting)
        {
            List<string> localFiles = CreateFileListWithoutPath(folder);
            Dictionary<string, long> remoteFiles;
            var ftp = new FTP(setting);
            try
            {
                remoteFiles = ftp.ListRemoteFiles();
            }
            catch (WebException)
            {
                // No remote folder yet (first upload) or no connection: everything is uploaded,
                // and the upload reports a connection error.
                remoteFiles = new Dictionary<string, long>();
            }

            foreach (string file in localFiles)
            {
                long size;
                string localFile = Path.Combine(folder, file);
                if (!remoteFiles.TryGetValue(file, out size) || size != new FileInfo(localFile).Length
                    || !ftp.DownloadFile(file).SequenceEqual(File.ReadAllBytes(localFile)))
                {
                    _listUploadFiles.Add(file);
                }
            }

            var localSet = new HashSet<string>(localFiles);
            foreach (string file in remoteFiles.Keys)
            {
                if (!localSet.Contains(file))
                {
                    _listDeleteFiles.Add(file);
                }
            }
        }

        /// <summary>
        ///   Local files that are new or changed.
        /// </summary>
        public List<string> ListUploadFiles
        {
            get { return _listUploadFiles; }
        }

        /// <summary>
        ///   Files on the server that the local folder no longer has.
        /// </summary>
        public List<string> ListDeleteFiles
        {
            get { return _listDeleteFiles; }
        }

        /// <summary>
        ///   Lists all files below folder relative to it, with "/" between folders,
        ///   e.g. "index.html" and "images/logo.png".
        /// </summary>
        public static List<string> CreateFileListWithoutPath(string folder)
        {
            var files = new List<string>();
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                files.Add(file.Substring(folder.Length).Replace('\\', '/').TrimStart('/'));
            }
            return files;
        }
    }
}
