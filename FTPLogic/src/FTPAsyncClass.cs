using System.Collections.Generic;
using System.Threading;

namespace FTP.Logic
{
    /// <summary>
    ///   Runs the transfers of an FTP object on a worker thread. The caller polls ThreadsAreAlive
    ///   and gets the progress through the events of FTP.
    /// </summary>
    public class FTPAsyncClass
    {
        private FTP _ftp;
        private string _folder;
        private List<string> _listUploadFiles;
        private List<string> _listDeleteFiles;
        private bool _deleteAfterUpload;
        private Thread _workThread;

        public FTPAsyncClass(FTPSetting setting)
            : this(setting, new List<string>(), new List<string>())
        {
        }

        /// <summary>
        ///   Takes the files to upload and to delete; the upload methods replace them.
        /// </summary>
        public FTPAsyncClass(FTPSetting setting, List<string> listUploadFiles, List<string> listDeleteFiles)
        {
            _ftp = new FTP(setting);
            _listUploadFiles = listUploadFiles;
            _listDeleteFiles = listDeleteFiles;
        }

        public FTP FTP
        {
            get { return _ftp; }
        }

        /// <summary>
        ///   True while a transfer started here is still running.
        /// </summary>
        public bool ThreadsAreAlive
        {
            get { return _workThread != null && _workThread.IsAlive; }
        }

        /// <summary>
        ///   Uploads the files, given relative to folder, on a worker thread.
        /// </summary>
        public void uploadFiles(string folder, List<string> files)
        {
            UploadAndDeleteFiles(folder, files, new List<string>(), true);
        }

        /// <summary>
        ///   Uploads uploadFiles from folder and deletes deleteFiles on the server, on one worker
        ///   thread. With deleteAfterUpload the deletion follows a successful upload, so the server
        ///   keeps the old files until the new ones are there; otherwise it comes first.
        /// </summary>
        public void UploadAndDeleteFiles(string folder, List<string> uploadFiles, List<string> deleteFiles, bool deleteAfterUpload)
        {
            _folder = folder;
            _listUploadFiles = uploadFiles;
            _listDeleteFiles = deleteFiles;
            _deleteAfterUpload = deleteAfterUpload;

            _workThread = new Thread(new ThreadStart(uploadAndDelete));
            _workThread.IsBackground = true;
            _workThread.Start();
        }

        /// <summary>
        ///   Ends the transfer after the current file; this object does no further transfers.
        /// </summary>
        public void StopThreads()
        {
            _ftp.Stop();
        }

        private void uploadAndDelete()
        {
            if (_deleteAfterUpload)
            {
                if (_ftp.UploadFiles(_folder, _listUploadFiles))
                {
                    _ftp.DeleteFiles(_folder, _listDeleteFiles);
                }
            }
            else if (_ftp.DeleteFiles(_folder, _listDeleteFiles))
            {
                _ftp.UploadFiles(_folder, _listUploadFiles);
            }
        }
    }
}
