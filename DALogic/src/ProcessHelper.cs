using System.Diagnostics;

namespace DALogic
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Runs the program, waits for its end and returns what it wrote to standard output.
        /// </summary>
        public static string RunProcessStdOut(string fileName, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.CreateNoWindow = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
