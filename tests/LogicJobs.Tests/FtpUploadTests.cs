/*
 * Runs FTPUpload end to end against a local FTP server fixture and checks what ends up in the
 * server's folder. xUnit builds a new instance for each test, so each test gets its own
 * TestProject and FtpServer, and Dispose releases both. Start points the shared
 * ProjectLogic.Instance project at the server and records every progress object, and WaitForEnd
 * blocks until Done arrives and returns a snapshot of that progress. Progress is sorted by type:
 * strings are messages, UploadProgress and DeleteProgress name files, and ExportProgress comes
 * from the export step. Parallel test runs are turned off for the whole assembly because the tests
 * share that singleton and real folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FTP.Logic;
using FTPLogic.Tests;
using InformationManagerLogic;
using InformationManagerLogic.Model;
using InformationManagerLogic.Tasks;
using TestShared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LogicJobs.Tests
{
    /// <summary>
    /// FTPUpload as the main window starts it: a task with the project's FTP settings and a
    /// target, listened to for progress, then Start; the server is pyftpdlib on 127.0.0.1.
    /// </summary>
    public class FtpUploadTests : ITaskTarget, IDisposable
    {
        private readonly TestProject _project = new TestProject();
        private readonly FtpServer _server = new FtpServer();
        /// <summary>
        /// Set by ITaskTarget.Done and reset at the start of every Start, so a test that runs two
        /// uploads waits for the second Done and not the first.
        /// </summary>
        private readonly ManualResetEventSlim _done = new ManualResetEventSlim();
        /// <summary>
        /// Filled by the ProgressChanged handler, which can run on thread-pool threads, so every
        /// read and write takes lock(_progress).
        /// </summary>
        private readonly List<object> _progress = new List<object>();
        /// <summary>
        /// Written before _done.Set, so a thread that wakes from _done.Wait sees the message of
        /// that run.
        /// </summary>
        private string _doneMessage;

        /// <summary>
        /// Called once when the task ends; the message is FTPUpload_UploadSuccess, or text that
        /// starts with FTPUpload_Error when it fails.
        /// </summary>
        void ITaskTarget.Done(object result, string message)
        {
            _doneMessage = message;
            _done.Set();
        }

        public void Dispose()
        {
            _server.Dispose();
            _project.Dispose();
        }

        /// <summary>
        /// The local folder behind the remote "site" folder; the test that changes RemoteFolder
        /// builds its own path under ServerDir instead.
        /// </summary>
        private string Site => Path.Combine(_server.ServerDir, "site");

        /// <summary>
        /// Clears the event and the progress before the upload starts, so nothing from an earlier
        /// run in the same test gets counted. The settings go into the singleton's ProjectData, so
        /// the latest Start decides them. Synchronize chooses between a full upload and a sync, and
        /// AutoDelete is always on so a sync also deletes remote files. onProgress runs after the
        /// object is recorded and receives the upload, which lets a test stop it partway through.
        /// </summary>
        private FTPUpload Start(bool synchronize, Action<FTPUpload, object> onProgress = null)
        {
            _done.Reset();
            lock (_progress)
            {
                _progress.Clear();
            }
            ProjectData data = ProjectLogic.Instance.ProjectData;
            data.FTPSettings = _server.Setting;
            data.FTPSettings.Synchronize = synchronize;
            data.FTPSettings.AutoDelete = true;
            // Target = this sends the end of the task to Done on this class.
            var upload = new FTPUpload(true, true, data) { Target = this };
            upload.ProgressChanged += (sender, e) =>
            {
                lock (_progress)
                {
                    _progress.Add(e.UserState);
                }
                onProgress?.Invoke(upload, e.UserState);
            };
            // Callers wait through WaitForEnd; the returned upload is only needed by onProgress.
            upload.Start();
            return upload;
        }

        /// <summary>
        /// Waits for Done and for the two result messages, which may be delivered after it.
        /// </summary>
        private List<object> WaitForEnd()
        {
            Assert.True(_done.Wait(TimeSpan.FromSeconds(60)), "no Done");
            Assert.Equal(LogicRes.FTPUpload_UploadSuccess, _doneMessage);
            // Progress reaches the listeners through the thread pool, so not always in order.
            for (int i = 0; i < 100 && Messages().Count(m => m.StartsWith(LogicRes.FTPUpload_MessagePart1)) < 2; i++)
            {
                Thread.Sleep(50);
            }
            // Lets a message posted just before them finish its way too.
            Thread.Sleep(100);
            lock (_progress)
            {
                // Returns a copy, so progress that arrives later can't change the list a test is
                // checking.
                return _progress.ToList();
            }
        }

        private List<string> Messages()
        {
            lock (_progress)
            {
                return _progress.OfType<string>().ToList();
            }
        }

        /// <summary>
        /// Keeps arrival order, so callers sort the names when order doesn't matter.
        /// </summary>
        private static List<string> Uploaded(List<object> progress)
        {
            return progress.OfType<UploadProgress>().Select(p => p.FileName).ToList();
        }

        /// <summary>
        /// Relative paths in ordinal order, the same order OnServer produces. Ordinal puts '_'
        /// (0x5F) after uppercase letters and before lowercase ones, so "Reference/index.html"
        /// comes before "_support/…", which comes before "index.html".
        /// </summary>
        private static readonly string[] SiteFiles =
        {
            "Getting_started/Details/index.html", "Getting_started/index.html", "Reference/index.html",
            "_support/additional.css", "_support/css/bootstrap.min.css", "index.html", "search.js"
        };

        private List<string> OnServer()
        {
            return Sync.CreateFileListWithoutPath(Site).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void UploadsTheWholeExportedSite()
        {
            Start(false);
            List<object> progress = WaitForEnd();

            Assert.Contains("<h1>Details</h1>", File.ReadAllText(Path.Combine(Site, "Getting_started", "Details", "index.html")));
            List<string> onServer = OnServer();
            Assert.Equal(SiteFiles, onServer);
            // Every file on the server was reported by exactly one UploadProgress, and nothing
            // else was reported.
            Assert.Equal(onServer, Uploaded(progress).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Contains(progress, p => p is InformationManagerLogic.Export.ExportProgress);
            Assert.Contains(LogicRes.FTPUpload_ExportFinished, Messages());
            // The summary is built as Part1, count, Part2; here the count is 7, the length of
            // SiteFiles.
            Assert.Contains(LogicRes.FTPUpload_MessagePart1 + " " + onServer.Count + " " + LogicRes.FTPUpload_MessagePart2, Messages());
            // The export's temporary folder under the temp path, named after the process, is gone
            // after the upload.
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), Process.GetCurrentProcess().ProcessName, "export")));
        }

        [Fact]
        public void SynchronizeUploadsOnlyWhatChangedAndDeletesRemovedPages()
        {
            // A full upload first gives the sync something to compare against.
            Start(false);
            WaitForEnd();

            // With the project unchanged, the sync uploads nothing and reports NoSync.
            Start(true);
            List<object> progress = WaitForEnd();
            Assert.Empty(Uploaded(progress));
            Assert.Contains(LogicRes.NoSync, Messages());

            // Removing Reference and rebuilding the tree changes the navigation of every remaining
            // page before the next sync.
            ProjectLogic.Instance.DeleteDirectoryNode(TestProject.Node("Reference"));
            ProjectLogic.Instance.RefreshProject(true);
            Start(true);
            progress = WaitForEnd();

            // The navigation of every page lost its link, the style sheets stayed the same.
            Assert.Contains("index.html", Uploaded(progress));
            Assert.DoesNotContain("_support/css/bootstrap.min.css", Uploaded(progress));
            Assert.Equal(new[] { "Reference/index.html" }, progress.OfType<DeleteProgress>().Select(p => p.FileName));
            Assert.False(Directory.Exists(Path.Combine(Site, "Reference")));
            Assert.Equal(SiteFiles.Where(f => !f.StartsWith("Reference")), OnServer());
            // The count 1 in this message equals the number of DeleteProgress entries checked
            // above.
            Assert.Contains(LogicRes.FTPUpload_MessagePart1 + " 1 " + LogicRes.FTPUpload_MessagePart3, Messages());
        }

        /// <summary>
        /// Files and bytes of the site on the server are those of a fresh export of the project.
        /// </summary>
        private void AssertSiteIsAFreshExport(string site)
        {
            // Exports the current project into "fresh" under the server's Root. Join waits for
            // ExportThread, so every file is written before it is read.
            string fresh = Path.Combine(_server.Root, "fresh");
            var exporter = new InformationManagerLogic.Export.HtmlExporter(false, false, ProjectLogic.Instance.ProjectData, fresh);
            exporter.ExportFiles(ProjectLogic.Instance.ProjectData);
            exporter.ExportThread.Join();
            // Turns each file into "relative path=base64 of its bytes", so one sequence comparison
            // checks names, order and content together; a single changed byte gives a different
            // string.
            Func<string, IEnumerable<string>> files = folder => Sync.CreateFileListWithoutPath(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => f + "=" + Convert.ToBase64String(File.ReadAllBytes(Path.Combine(folder, f))));
            Assert.Equal(files(fresh), files(site));
        }

        [Fact]
        public void SynchronizeDeletesARemovedAttachmentAlone()
        {
            // An attachment is an extra file in the page's own folder; here plan.txt sits next to
            // the Getting started page.
            string attachment = TreeHelper.GetFullPathForNode(TestProject.Node("Getting started"), "plan.txt");
            File.WriteAllText(attachment, "plan");
            Start(false);
            WaitForEnd();
            // The exported path uses "Getting_started", with the space of the label replaced by an
            // underscore.
            Assert.True(File.Exists(Path.Combine(Site, "Getting_started", "plan.txt")));

            // After the attachment is removed, the sync must delete only that remote file and
            // upload nothing, so the server ends up matching a fresh export.
            File.Delete(attachment);
            Start(true);
            List<object> progress = WaitForEnd();

            Assert.Empty(Uploaded(progress));
            Assert.Equal(new[] { "Getting_started/plan.txt" }, progress.OfType<DeleteProgress>().Select(p => p.FileName));
            AssertSiteIsAFreshExport(Site);
        }

        [Fact]
        public void AWrongPasswordIsReportedAsAFailure()
        {
            // Changes the fixture's setting before Start hands it to the project; WaitForEnd is
            // not used because it asserts success.
            _server.Setting.Password = "wrong";
            Start(false);

            Assert.True(_done.Wait(TimeSpan.FromSeconds(60)), "no Done");
            Assert.StartsWith(LogicRes.FTPUpload_Error, _doneMessage);
        }

        [Fact]
        public void UploadCreatesATwoLevelRemoteFolder()
        {
            // A two-level remote folder: the upload has to create help and then v2 inside it, and
            // the site is then checked under ServerDir/help/v2.
            _server.Setting.RemoteFolder = "help/v2";
            Start(false);
            WaitForEnd();

            AssertSiteIsAFreshExport(Path.Combine(_server.ServerDir, "help", "v2"));
        }

        [Fact]
        public void StopUploadEndsARunningUpload()
        {
            // Stops from inside the progress handler at the first UploadProgress, while the upload
            // is still running.
            Start(false, (upload, state) =>
            {
                if (state is UploadProgress)
                {
                    upload.stopUpload();
                }
            });
            // A stopped upload still ends with the success message, since WaitForEnd asserts it.
            List<object> progress = WaitForEnd();

            List<string> onServer = OnServer();
            Assert.NotEmpty(onServer);
            // At least one file arrived but not all of them; if this fails, the message lists what
            // arrived.
            Assert.True(onServer.Count < SiteFiles.Length, string.Join(",", onServer));
            // The summary counts only the files that actually reached the server.
            Assert.Contains(LogicRes.FTPUpload_MessagePart1 + " " + onServer.Count + " " + LogicRes.FTPUpload_MessagePart2, Messages());
        }
    }
}
