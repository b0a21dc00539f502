using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FTP.Logic;

namespace FTPLogic.Tests
{
    /// <summary>
    ///   A pyftpdlib server on 127.0.0.1 and a free port, serving a fresh temp folder, with a
    ///   local folder beside it for the files to upload. Dispose stops the server by its PID.
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        private readonly Process _process;

        public string Root { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public string ServerDir => Path.Combine(Root, "server");
        public string LocalDir => Path.Combine(Root, "local");

        public FtpServer()
        {
            Directory.CreateDirectory(ServerDir);
            Directory.CreateDirectory(LocalDir);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p {port} -w -u tester -P secret -d {ServerDir}")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            });
            // The log goes to stderr; it is read so the pipe never fills.
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginErrorReadLine();
            Setting = new FTPSetting { Server = "127.0.0.1", Port = port, User = "tester", Password = "secret", RemoteFolder = "site" };

            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        break;
                    }
                }
                catch (SocketException) when (i < 100 && !_process.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public FTPSetting Setting { get; }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            Directory.Delete(Root, true);
        }
    }
}
