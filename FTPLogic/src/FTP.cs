using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace FTP.Logic
{
    /// <summary>
    ///   Transfers files between a local folder and the remote folder of an FTPSetting over
    ///   FtpWebRequest (passive, binary). File names are paths relative to both folders with "/"
    ///   between folders, as Sync.CreateFileListWithoutPath returns them.
    /// </summary>
    public class FTP
    {
        public delegate void delNotifyUploadProgress(UploadProgress uploadProgress);
        public delegate void delNotifyDeleteProgress(DeleteProgress deleteProgress);
        public delegate void delNotifyError(ErrorProgress errorProgress);

        public event delNotifyUploadProgress NotifyUploadProgress;
        public event delNotifyDeleteProgress NotifyDeleteProgress;
        public event delNotifyError NotifyErrorMessage;

        // Unix listing line: "-rw-r--r--   1 owner group   1234 Jan 01 12:00 name"
        private static readonly Regex _listLine = new Regex(@"^(\S)\S*\s+\S+\s+\S+\s+\S+\s+(\d+)\s+\S+\s+\S+\s+\S+\s(.+)$");

        private FTPSetting _setting;
        private List<string> _listUploadedItems = new List<string>();
        private List<string> _listDeletedItems = new List<string>();
        private HashSet<string> _createdFolders = new HashSet<string>();
        private volatile bool _stop;

        internal FTP(FTPSetting setting)
        {
            _setting = setting;
        }

        /// <summary>
        ///   Files uploaded so far.
        /// </summary>
        public List<string> ListUploadedItems
        {
            get { return _listUploadedItems; }
        }

        /// <summary>
        ///   Files deleted on the server so far.
        /// </summary>
        public List<string> ListDeletedItems
        {
            get { return _listDeletedItems; }
        }

        /// <summary>
        ///   Lets the running transfer end after the current file.
        /// </summary>
        internal void Stop()
        {
            _stop = true;
        }

        /// <summary>
        ///   Uploads the files from folder, creating the remote folders as needed. The first
        ///   failure is reported through NotifyErrorMessage and ends the upload.
        /// </summary>
        /// <returns>false when the upload failed or was stopped</returns>
        internal bool UploadFiles(string folder, List<string> files)
        {
            foreach (string file in files)
            {
                if (_stop)
                {
                    return false;
                }
                try
                {
                    createFolders(file);
                    FtpWebRequest request = createRequest(file, WebRequestMethods.Ftp.UploadFile);
                    using (FileStream fileStream = File.OpenRead(Path.Combine(folder, file)))
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        fileStream.CopyTo(requestStream);
                    }
                    request.GetResponse().Close();

                    _listUploadedItems.Add(file);
                    if (NotifyUploadProgress != null)
                    {
                        NotifyUploadProgress(new UploadProgress(file));
                    }
                }
                catch (Exception ex)
                {
                    notifyError(file, ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///   Deletes the files on the server, then the remote folders that folder no longer has,
        ///   deepest first. The first failure is reported through NotifyErrorMessage and ends it.
        /// </summary>
        /// <returns>false when the deletion failed or was stopped</returns>
        internal bool DeleteFiles(string folder, List<string> files)
        {
            var folders = new List<string>();
            foreach (string file in files)
            {
                if (_stop)
                {
                    return false;
                }
                try
                {
                    createRequest(file, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();

                    _listDeletedItems.Add(file);
                    if (NotifyDeleteProgress != null)
                    {
                        NotifyDeleteProgress(new DeleteProgress(file));
                    }
                }
                catch (Exception ex)
                {
                    notifyError(file, ex);
                    return false;
                }

                for (int i = file.LastIndexOf('/'); i > 0; i = file.LastIndexOf('/', i - 1))
                {
                    string parent = file.Substring(0, i);
                    if (!folders.Contains(parent) && !Directory.Exists(Path.Combine(folder, parent)))
                    {
                        folders.Add(parent);
                    }
                }
            }

            // A subfolder's path is longer than its parent's, so it is removed first.
            folders.Sort((a, b) => b.Length.CompareTo(a.Length));
            foreach (string parent in folders)
            {
                try
                {
                    createRequest(parent, WebRequestMethods.Ftp.RemoveDirectory).GetResponse().Close();
                }
                catch (Exception ex)
                {
                    notifyError(parent, ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///   Lists all files below the remote folder with their sizes, read from the directory
        ///   listing (servers may refuse SIZE in binary and ASCII mode alike).
        /// </summary>
        internal Dictionary<string, long> ListRemoteFiles()
        {
            var files = new Dictionary<string, long>();
            listRemoteFolder("", files);
            return files;
        }

        /// <summary>
        ///   Downloads a file of the remote folder.
        /// </summary>
        internal byte[] DownloadFile(string file)
        {
            using (WebResponse response = createRequest(file, WebRequestMethods.Ftp.DownloadFile).GetResponse())
            using (var stream = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(stream);
                return stream.ToArray();
            }
        }

        private void listRemoteFolder(string path, Dictionary<string, long> files)
        {
            var lines = new List<string>();
            FtpWebRequest request = createRequest(path + "/", WebRequestMethods.Ftp.ListDirectoryDetails);
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }

            // The sub folders are listed after the response is closed, so only one connection is open.
            foreach (string line in lines)
            {
                Match match = _listLine.Match(line);
                if (!match.Success || match.Groups[3].Value == "." || match.Groups[3].Value == "..")
                {
                    continue;
                }
                string name = path.Length == 0 ? match.Groups[3].Value : path + "/" + match.Groups[3].Value;
                if (match.Groups[1].Value == "d")
                {
                    listRemoteFolder(name, files);
                }
                else
                {
                    files[name] = long.Parse(match.Groups[2].Value);
                }
            }
        }

        /// <summary>
        ///   Creates each level of the remote folder and of the folders of file below it that this
        ///   object has not created yet. A folder that already exists is refused with 550, which is ignored.
        /// </summary>
        private void createFolders(string file)
        {
            string path = "";
            string[] parts = (remoteFolder() + "/" + file).TrimStart('/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                path = path + "/" + parts[i];
                if (_createdFolders.Contains(path))
                {
                    continue;
                }
                try
                {
                    createRequest(path, WebRequestMethods.Ftp.MakeDirectory, true).GetResponse().Close();
                }
                catch (WebException ex)
                {
                    var response = ex.Response as FtpWebResponse;
                    if (response == null || response.StatusCode != FtpStatusCode.ActionNotTakenFileUnavailable)
                    {
                        throw;
                    }
                }
                _createdFolders.Add(path);
            }
        }

        private string remoteFolder()
        {
            return (_setting.RemoteFolder ?? "").Trim('/');
        }

        /// <summary>
        ///   Creates a request for path, which is relative to the remote folder (fromRoot: to the login folder).
        /// </summary>
        private FtpWebRequest createRequest(string path, string method, bool fromRoot = false)
        {
            string uri = "ftp://" + _setting.Server + ":" + _setting.Port;
            foreach (string part in ((fromRoot ? "" : remoteFolder()) + "/" + path.TrimStart('/')).Split('/'))
            {
                if (part.Length > 0)
                {
                    uri += "/" + Uri.EscapeDataString(part);
                }
            }
            if (path.EndsWith("/"))
            {
                uri += "/";
            }

            var request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Credentials = new NetworkCredential(_setting.User, _setting.Password);
            request.UsePassive = true;
            request.UseBinary = true;
            return request;
        }

        private void notifyError(string file, Exception ex)
        {
            if (NotifyErrorMessage != null)
            {
                NotifyErrorMessage(new ErrorProgress(file + ": " + ex.Message));
            }
        }
    }
}
