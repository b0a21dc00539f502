/*
 * Prepares a folder for a standalone help viewer. It copies HelpExplorer.exe and
 * WebView2Loader.dll from the application's helpexplorer folder into the target, then writes
 * content/settings.ini from the project's HelpExporterData. Copy failures are ignored, so the
 * settings file is still written when a binary is missing or locked.
 */
using System;
using System.IO;
using DALogic;
using InformationManagerLogic.Model;

namespace InformationManagerLogic.HelpExport
{
    public class HelpExporter
    {
        /// <summary>
        /// Writes a single [Settings] section in INI key=value form. Booleans become 1 or 0, and
        /// Homepage is always index.html.
        /// </summary>
        public void WriteSettingsFile(HelpExporterData data, string fileName)
        {
            // write data to ini file
            string s="";
            s += "[Settings]" + Environment.NewLine;
            s += "Title=" + data.Title + Environment.NewLine;
            s += "ShowToolbar=" + GetBool(data.ShowToolbar) + Environment.NewLine;
            s += "Homepage=index.html" + Environment.NewLine;
            s += "WindowWidth=" + data.WindowWidth + Environment.NewLine;
            s += "WindowHeight=" + data.WindowHeight + Environment.NewLine;
            s += "WindowLeft=" + data.WindowLeft + Environment.NewLine;
            s += "WindowTop=" + data.WindowTop + Environment.NewLine;
            s += "WindowCenter=" + GetBool(data.WindowCenter) + Environment.NewLine;
            s += "StartMaximized=" + GetBool(data.StartMaximized) + Environment.NewLine;


            File.WriteAllText(fileName, s);
        }

        public void CreateHelpExport(string targetPath)
        {
            var sourcePath = Path.Combine(GlobalFunctions.GetApplicationPath(), "helpexplorer");

            var srcWebView2Loader = Path.Combine(sourcePath, "WebView2Loader.dll");
            var dstWebView2Loader = Path.Combine(targetPath, "WebView2Loader.dll");
            sourcePath = Path.Combine(sourcePath, "HelpExplorer.exe");
            
            var dst = Path.Combine(targetPath, "HelpExplorer.exe");
            // The content subfolder must already exist, because File.WriteAllText does not create
            // folders.
            var settingsFile = Path.Combine(targetPath, "content", "settings.ini");
            try
            {
                File.Copy(sourcePath, dst, true);
            }
            catch { }
            try
            {
                File.Copy(srcWebView2Loader, dstWebView2Loader, true);
            }
            catch { }
            WriteSettingsFile(ProjectLogic.Instance.ProjectData.HelpExporterData, settingsFile);
        }

        private string GetBool(bool b)
        {
            return b?"1" : "0";
        }
    }
}
