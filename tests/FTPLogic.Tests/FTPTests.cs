/*
 * Tests for FTPAsyncClass uploads, Sync's comparison of local and remote trees, error reporting
 * and the XML round trip of FTPSetting, each run against its own FtpServer. Each test writes a
 * small site into server.LocalDir and starts the client, whose work runs on threads that Wait
 * polls until they stop. Results are then checked through the client's notification events and
 * item lists, and by comparing the local tree with the server's "site" folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using FTP.Logic;
using Xunit;

namespace FTPLogic.Tests
{
    public class FTPTests
    {
        /// <summary>
        /// The parent folders are created first, so nested names such as "pages/deep/c.html" can be
        /// written in one call.
        /// </summary>
        private static void Write(string folder, string file, string text)
        {
            string path = Path.Combine(folder, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>Relative folders and files with their contents, so two trees compare equal.</summary>
        private static List<string> Tree(string folder)
        {
            // The root prefix is cut from every path, so trees in different places can match.
            // Folders end in "/" and files carry "=" plus their text, so an extra folder or a
            // changed content makes the lists differ. The list is sorted because the enumeration
            // order of the file system is not fixed.
            return Directory.GetDirectories(folder, "*", SearchOption.AllDirectories)
                .Select(d => d.Substring(folder.Length) + "/")
                .Concat(Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                    .Select(f => f.Substring(folder.Length) + "=" + File.ReadAllText(f)))
                .OrderBy(s => s).ToList();
        }

        private static void Wait(FTPAsyncClass client)
        {
            // Polls every 50 ms for at most 600 rounds, about 30 seconds. The assert then fails a
            // hung transfer instead of letting the test run on.
            for (int i = 0; client.ThreadsAreAlive && i < 600; i++)
            {
                Thread.Sleep(50);
            }
            Assert.False(client.ThreadsAreAlive);
        }

        /// <summary>
        /// A full upload of LocalDir that gives later steps a remote copy to compare against.
        /// </summary>
        private static FTPAsyncClass UploadAll(FtpServer server)
        {
            var client = new FTPAsyncClass(server.Setting);
            client.uploadFiles(server.LocalDir, Sync.CreateFileListWithoutPath(server.LocalDir));
            Wait(client);
            return client;
        }

        private static void WriteSite(FtpServer server)
        {
            // Four files in three folders. One file name has a space, and "old/gone.html" is there
            // to be deleted locally later.
            Write(server.LocalDir, "index.html", "<html>start</html>");
            Write(server.LocalDir, "pages/a b.html", "page a");
            Write(server.LocalDir, "pages/deep/c.html", "page c");
            Write(server.LocalDir, "old/gone.html", "gone");
        }

        [Fact]
        public void UploadFilesCopiesTheWholeTree()
        {
            using (var server = new FtpServer())
            {
                WriteSite(server);
                var uploaded = new List<string>();
                var client = new FTPAsyncClass(server.Setting);
                // The handler is attached before uploadFiles starts the threads, so no progress
                // report is missed.
                client.FTP.NotifyUploadProgress += p => uploaded.Add(p.FileName);
                client.uploadFiles(server.LocalDir, Sync.CreateFileListWithoutPath(server.LocalDir));
                Wait(client);

                Assert.Equal(Tree(server.LocalDir), Tree(Path.Combine(server.ServerDir, "site")));
                // Four is the number of files WriteSite writes, so folders raise no upload
                // notification.
                Assert.Equal(4, uploaded.Count);
                // The notification order must equal the order kept in ListUploadedItems.
                Assert.Equal(uploaded, client.FTP.ListUploadedItems);
            }
        }

        [Fact]
        public void SyncUploadsChangedAndDeletesRemovedFiles()
        {
            using (var server = new FtpServer())
            {
                WriteSite(server);
                UploadAll(server);
                // Same size as before, so only the content tells the change.
                Write(server.LocalDir, "pages/a b.html", "page b");
                // Deleting "old" leaves gone.html only on the server, which Sync must list for
                // deletion.
                Directory.Delete(Path.Combine(server.LocalDir, "old"), true);

                var sync = new Sync(server.LocalDir, server.Setting);
                // The unchanged files do not appear, only the file whose text changed.
                Assert.Equal(new[] { "pages/a b.html" }, sync.ListUploadFiles);
                Assert.Equal(new[] { "old/gone.html" }, sync.ListDeleteFiles);

                var deleted = new List<string>();
                // The same upload and delete lists go to both the constructor and
                // UploadAndDeleteFiles.
                var client = new FTPAsyncClass(server.Setting, sync.ListUploadFiles, sync.ListDeleteFiles);
                client.FTP.NotifyDeleteProgress += p => deleted.Add(p.FileName);
                client.UploadAndDeleteFiles(server.LocalDir, sync.ListUploadFiles, sync.ListDeleteFiles, true);
                Wait(client);

                Assert.Equal(Tree(server.LocalDir), Tree(Path.Combine(server.ServerDir, "site")));
                Assert.Equal(new[] { "old/gone.html" }, deleted);
                Assert.Equal(new[] { "old/gone.html" }, client.FTP.ListDeletedItems);
            }
        }

        [Fact]
        public void WrongPasswordIsReportedAsError()
        {
            using (var server = new FtpServer())
            {
                WriteSite(server);
                // The password is changed after the server fixture is built, so the login is
                // refused.
                server.Setting.Password = "wrong";
                var errors = new List<ErrorProgress>();
                var client = new FTPAsyncClass(server.Setting);
                client.FTP.NotifyErrorMessage += e => errors.Add(e);
                client.uploadFiles(server.LocalDir, Sync.CreateFileListWithoutPath(server.LocalDir));
                Wait(client);

                // Exactly one error is raised. Its message carries the FTP reply code 530 (not
                // logged in), and nothing counts as uploaded.
                Assert.Single(errors);
                Assert.Contains("530", errors[0].Message);
                Assert.Empty(client.FTP.ListUploadedItems);
            }
        }

        [Fact]
        public void SettingsReadBackFromXml()
        {
            // Every field has a non-default value, so a field that is not written or read back
            // shows up in the compare.
            var setting = new FTPSetting { Server = "host", Port = 2121, User = "u", Password = "p", RemoteFolder = "www/help", Synchronize = true, AutoDelete = true };
            var document = new XmlDocument();
            XmlElement content = document.CreateElement("content");
            // Adds an "ftpsettings" element under content, which is the element read back below.
            setting.AddFTPSettingsToXML(document, content);

            var read = new FTPSetting();
            read.ReadFTPSettingsFromXML(content["ftpsettings"]);

            // Compared as one array so that a failure shows all seven values at once.
            Assert.Equal(new object[] { "host", 2121, "u", "p", "www/help", true, true },
                new object[] { read.Server, read.Port, read.User, read.Password, read.RemoteFolder, read.Synchronize, read.AutoDelete });
        }
    }
}
