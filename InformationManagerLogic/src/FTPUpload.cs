using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using InformationManagerLogic.Model;
using InformationManagerLogic.Tasks;
using InformationManagerLogic.Export;
using FTP.Logic;

namespace InformationManagerLogic
{
    /// <summary>
    /// Background task that exports the project to a temp folder, uploads either all files or the
    /// synchronized subset over FTP, then deletes the temp folder.
    /// </summary>
    public class FTPUpload : BaseBackgroundTask
    {
        //Klassenvariablen
        private ProjectData _data;                      //ProjectData Referenz
        private List<string> _listFiles;                //Liste mit den zu übertragenden Dateien
        private string _exportFolder;                   //Zielordner für den Export
        private FTPAsyncClass _ftpAsyncClass;           //FTP-Objekt, das die Verbindung zum FTP-Server herstellt
        private HtmlExporter _exporter;                 //Exporter Objekt
        private FTPSetting _ftpSettings;                //FTP Settings
        private bool stopWorking = false;               //Variable um die Verbindung zum FTP-Server zu beenden
        private ErrorProgress _ftpError;                //Fehler, den der FTP-Thread gemeldet hat

        /// <summary>
        ///   Getter Methode von _listFiles
        /// </summary>
        public List<string> ListFiles
        {
            get { return _listFiles; }
            set { _listFiles = value; }
        }

        /// <summary>
        /// Both constructors create the FTPAsyncClass at once, so the null checks in the upload
        /// methods find an existing client for instances built here.
        /// </summary>
        public FTPUpload(bool reportProgress, bool supportsCancellation, ProjectData data)
            : base(reportProgress, supportsCancellation)
        {
            _data = data;
            _ftpSettings = _data.FTPSettings;
            _ftpAsyncClass = new FTPAsyncClass(_ftpSettings);
        }

        public FTPUpload(bool reportProgress, bool supportsCancellation, ProjectData data,
            List<string> listFiles)
            : base(reportProgress, supportsCancellation)
        {
            _data = data;
            _ftpSettings = _data.FTPSettings;
            _listFiles = listFiles;
            _ftpAsyncClass = new FTPAsyncClass(_ftpSettings);
        }

        /// <summary>
        ///   Beendet den FTP-Upload und zeigt eine Fertigstellungsmeldung in DA-HelpCreator an.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        protected override void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Target.Done(null, LogicRes.FTPUpload_Error + e.Error.Message);
            }
            else
            {
                Target.Done(e.Result, LogicRes.FTPUpload_UploadSuccess);
            }
        }

        /// <summary>
        /// Führt den Export des Projekts und den anschließenden Upload zum FTP-Server aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void BaseBackgroundTask_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {             
                // On a new instance _exportFolder is still null, Directory.Exists returns false,
                // and nothing is deleted.
                deleteProjectInUserDir();

                // Alles Exportieren
                exportProjectToUserDir();

                // Per Sync-Class die benötige FileList ermitteln
                if (_ftpSettings.Synchronize)
                {
                    var synchronize = new Sync(_exportFolder, _ftpSettings);
                    List<string> listOfSelectedFiles = synchronize.ListUploadFiles;
                    List<string> listOfDelSelectedFiles = synchronize.ListDeleteFiles;

                    // With AutoDelete off, remote deletions are dropped but uploads still run.
                    // Clear empties the list object that Sync returned.
                    if (!_ftpSettings.AutoDelete)
                    {
                        listOfDelSelectedFiles.Clear();
                    }

                    // A null upload list ends with NoSync, and so does an empty one when there is
                    // nothing to delete either.
                    if (listOfSelectedFiles != null)
                    {
                        //Wurden Dateien ausgewählt, dann übertrage auch nur diese
                        if (listOfSelectedFiles.Count > 0 || listOfDelSelectedFiles.Count > 0)
                        {
                            uploadSelectedFilesToFTPServer(listOfSelectedFiles, listOfDelSelectedFiles);
                        }
                        else
                        {
                        // Sonst wird gar nichts gemacht
                        ReportProgress(0, LogicRes.NoSync);

                        }
                    }
                    else
                    {
                        ReportProgress(0, LogicRes.NoSync);
                    }
                }
                else
                {
                    //nicht sychronisieren verwende den gesamten Inhalt des Export-Ordners
                    uploadProjectToFTPServer();
                }

                // Reached only on success. The upload methods' error paths delete the folder
                // themselves before rethrowing.
                deleteProjectInUserDir();

                // The counts come from the FTP object's lists and are read only after the wait
                // loops have ended.
                ReportProgress(0, LogicRes.FTPUpload_MessagePart1 + " " + _ftpAsyncClass.FTP.ListUploadedItems.Count.ToString() + " " + LogicRes.FTPUpload_MessagePart2);
                ReportProgress(0, LogicRes.FTPUpload_MessagePart1 + " " + _ftpAsyncClass.FTP.ListDeletedItems.Count.ToString() + " " + LogicRes.FTPUpload_MessagePart3);
            }
            catch (Exception)
            {
                // The failure ends the worker, so the completion handler reports it.
                throw;
            }
        }

        /// <summary>
        ///   Exportiert das aktuelle Projekt in einen temporären Ordner auf der lokalen Festplatte.
        ///   Dieser liegt im Temp-Ordner und ist folgenderweise aufgebaut "Prozessname\export".
        /// </summary>
        private void exportProjectToUserDir()
        {
            // Once stopUpload has run, nothing is exported and _exportFolder keeps its previous
            // value.
            if (!stopWorking)
            {
                // Start der Projektexports
                ReportProgress(0, LogicRes.FTPUpload_StartExport);

                // Example: a process named App exports to <temp>\App\export.
                _exportFolder = System.IO.Path.GetTempPath();
                _exportFolder = _exportFolder + Process.GetCurrentProcess().ProcessName + @"\export";

                // Export anlegen
                if (!Directory.Exists(_exportFolder))
                {
                    Directory.CreateDirectory(_exportFolder);
                }

                _exporter = new HtmlExporter(true, true, _data, _exportFolder);
                // Attached before ExportFiles starts the export thread, so that thread's progress
                // events reach ReportProgress.
                _exporter.NotifyOfProgress += new ABaseExporter.delNotifyOfProgress(progressReport);
                _exporter.ExportFiles(_data);

                // The export runs on its own thread. Polling every 300 ms blocks this worker until
                // it ends, so the upload never starts on a partial export.
                while (_exporter.ExportThread.IsAlive)
                {
                    Thread.Sleep(300);
                }
                ReportProgress(0, LogicRes.FTPUpload_ExportFinished);
            }
        }

        /// <summary>
        ///   Überträgt den gesamten Inhalt des Exportordners auf den FTP-Server. 
        /// </summary>
        private void uploadProjectToFTPServer()
        {
            try
            {
                if (!stopWorking)
                {
                    // Start der FTP Verbindung
                    ReportProgress(0, LogicRes.FTPUpload_StartUpload);

                    if (_ftpAsyncClass == null)
                    {
                        _ftpAsyncClass = new FTPAsyncClass(_ftpSettings);
                    }

                    // Async-FTP
                    _ftpAsyncClass.FTP.NotifyUploadProgress += new FTP.Logic.FTP.delNotifyUploadProgress(progressUpload);
                    _ftpAsyncClass.FTP.NotifyDeleteProgress += new FTP.Logic.FTP.delNotifyDeleteProgress(progressDelete);
                    _ftpAsyncClass.FTP.NotifyErrorMessage += new FTP.Logic.FTP.delNotifyError(ErrorMessage);
                    List<string> tmpfileList = Sync.CreateFileListWithoutPath(_exportFolder);
                    _ftpAsyncClass.uploadFiles(_exportFolder, tmpfileList);


                    // Blocks the worker until the FTP threads finish, so the counts and the temp
                    // folder deletion come after the upload.
                    while (_ftpAsyncClass.ThreadsAreAlive)
                    {
                        // nothing to do here
                        Thread.Sleep(300);
                    }

                    // The FTP thread reports a failed login or transfer only as an event.
                    if (_ftpError != null)
                    {
                        throw new Exception(_ftpError.Message);
                    }

                    ReportProgress(0, LogicRes.FTPUpload_UploadFinished);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("FTPUpload-class: uploadProjectToFTPServer: " + ex.Message);
                ErrorProgress errorMessage = new ErrorProgress(LogicRes.FTPUpload_Error + ex.Message);
                ReportProgress(0, errorMessage);

                // The rethrow skips the deletion at the end of DoWork, so the temp folder is
                // removed here first.
                deleteProjectInUserDir();
                throw;
            }
        }

        /// <summary>
        ///   Überträgt selektierte Dateien auf den FTP-Server.
        ///   Es können beliebige Sourceordner, aber nur ein Zielordner angegeben werden.
        /// </summary>
        /// <param name="listOfFiles">Liste der hochzuladenen Dateien</param>
        private void uploadSelectedFilesToFTPServer(List<string> listOfFiles, List<string> listOfDelFiles)
        {
            try
            {
                if (!stopWorking && listOfFiles != null && (listOfFiles.Count > 0 || listOfDelFiles.Count > 0))
                {
                    // Start der FTP Verbindung
                    ReportProgress(0, LogicRes.FTPUpload_StartUpload);

                    // Async-FTP
                    if (_ftpAsyncClass == null)
                    {
                        // Only reached when no client exists. The same lists are passed again to
                        // UploadAndDeleteFiles below.
                        _ftpAsyncClass = new FTPAsyncClass(_ftpSettings, listOfFiles, listOfDelFiles);
                    }

                    _ftpAsyncClass.FTP.NotifyUploadProgress += new FTP.Logic.FTP.delNotifyUploadProgress(progressUpload);
                    _ftpAsyncClass.FTP.NotifyDeleteProgress += new FTP.Logic.FTP.delNotifyDeleteProgress(progressDelete);
                    _ftpAsyncClass.FTP.NotifyErrorMessage += new FTP.Logic.FTP.delNotifyError(ErrorMessage);
                    _ftpAsyncClass.UploadAndDeleteFiles(_exportFolder, listOfFiles, listOfDelFiles, true);



                    while (_ftpAsyncClass.ThreadsAreAlive)
                    {
                        // nothing to do here
                        Thread.Sleep(300);
                    }

                    // The FTP thread reports a failed login or transfer only as an event.
                    if (_ftpError != null)
                    {
                        throw new Exception(_ftpError.Message);
                    }

                    ReportProgress(0, LogicRes.FTPUpload_UploadFinished);
                   
                }
            }
            catch (Exception ex)
            {               
                Console.WriteLine("FTPUpload-class: uploadSelectedFilesToFTPServer: " + ex.Message);
                ErrorProgress errorMessage = new ErrorProgress(LogicRes.FTPUpload_Error + ex.Message);
                ReportProgress(0, errorMessage);

                deleteProjectInUserDir();
                throw;
            }
        }

        /// <summary>
        ///   Löscht den temporären Exportordner im Temp-Ordner.
        /// </summary>
        public void deleteProjectInUserDir()
        {
            ReportProgress(0, LogicRes.FTPUpload_DeletingTempFiles);
           
                // Export und Upload-Ordner löschen
                try
                {
                    if (Directory.Exists(_exportFolder))
                    {
                        Directory.Delete(_exportFolder, true);
                        ReportProgress(0, LogicRes.FTPUpload_DeletingTempFilesFinished);
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine("FTP Fehler beim Löschen UserDirectory: " + ex.Message);
                    ErrorProgress errorMessage = new ErrorProgress(LogicRes.FTPUpload_DeletingTempFilesError);
                    ReportProgress(0, errorMessage);
                }
        }

        /// <summary>
        ///   This method is used to get progress feedback.
        /// </summary>
        /// <param name="exportProgress">Current Export Progress.</param>
        private void progressReport(ExportProgress exportProgress)
        {
            ReportProgress(0, exportProgress);
        }

        /// <summary>
        ///   This method is used to get progress feedback.
        /// </summary>
        /// <param name="uploadProgress">Current FTP Progress.</param>
        private void progressUpload(UploadProgress uploadProgress)
        {
            ReportProgress(0, uploadProgress);
        }

        /// <summary>
        ///   This method is used to get progress feedback.
        /// </summary>
        /// <param name="deleteProgress">Current FTP Progress.</param>
        private void progressDelete(DeleteProgress deleteProgress)
        {
            ReportProgress(0, deleteProgress);
        }

        private void ErrorMessage(ErrorProgress errorMessage)
        {
            _ftpError = errorMessage;
            ReportProgress(0, errorMessage);
        }

        /// <summary>
        ///   Bricht den Exportvorgang ab. 
        /// </summary>
        public void stopUpload()
        {
            // The flag is set first so steps that have not started are skipped. Stopping the
            // running export and FTP threads then lets the polling loops end.
            stopWorking = true;
            
            if (null != _exporter)
            {
                _exporter.StopExportThread();
            }

            if (null != _ftpAsyncClass)
            { 
                _ftpAsyncClass.StopThreads();
            }
        }
       
    }
}
