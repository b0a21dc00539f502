/*
 * Loads a help project from the command line and exports it either as HTML into a folder or as a
 * compiled CHM file. Main resolves relative paths against the working directory and loads the
 * project through the ProjectLogic singleton. Utils then loads each node's settings and
 * AppSettings is loaded, and an exporter is built from that shared project data. A successful
 * export ends the process with Environment.Exit(0).
 */
using InformationManagerLogic;
using InformationManagerLogic.CHM;
using InformationManagerLogic.Export;
using InformationManagerLogic.Model;
using FileSystem = DALogic.FileLogic.FileSystem;
using System;
using System.IO;

namespace HelpCreatorExporter
{
    class Program
    {
        static void Main(string[] args)
        {
            
            // GetCommandLineArgs puts the executable path at index 0, so the three user arguments
            // sit at indexes 1 to 3, unlike the args parameter.
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            
            //HelpCreatorExporter.exe projectfile exportdir exporttype

            if (commandLineArgs.Length == 4)
            {
                string projectfile = commandLineArgs[1];
                string exportdir = commandLineArgs[2];
                string exporttype = commandLineArgs[3];

                string currentdir = Directory.GetCurrentDirectory();
                
                if (FileSystem.IsFullPath(projectfile) == false)
                {
                    projectfile = FileSystem.GetAbsolutePath(currentdir, projectfile);
                }

                if (FileSystem.IsFullPath(exportdir) == false)
                {
                    exportdir = FileSystem.GetAbsolutePath(currentdir, exportdir);
                }

                string chmfilename = "";
                // A target ending in .html or .chm is split into name and folder, e.g.
                // C:\out\guide.chm gives chmfilename guide.chm and exportdir C:\out, so the folder
                // itself can be created below; the match is case-sensitive.
                if (exportdir.EndsWith(".html") || exportdir.EndsWith(".chm"))
                {
                    chmfilename = Path.GetFileName(exportdir);
                    exportdir = Path.GetDirectoryName(exportdir);
                }


                if (File.Exists(projectfile))
                {
                    ProjectLogic.Instance.LoadProject(projectfile);

                    // Needs LoadProject to have filled ProjectData first; settings are loaded over
                    // the whole node tree before any export.
                    Utils.LoadNodeSettings(ProjectLogic.Instance.ProjectData.Root.Children);

                    // The settings file names the help compiler (HelpCompilerPath).
                    AppSettings.Load();
                    AppSettings.Lang = "en";

                    if (!Directory.Exists(exportdir))
                    {
                        Directory.CreateDirectory(exportdir);
                    }

                    // The type is checked only after the project is loaded and the export folder
                    // created, so those steps run even for an unknown type.
                    if (exporttype != "html" && exporttype != "chm")
                    {
                        Console.WriteLine("Please define an export type: chm or html");
                        WriteUsage();
                        return;
                    }

                    if (exporttype == "html")
                    {
                        Console.WriteLine("Exporting HTML...");

                        // The exporter writes into exportdir; an .html file name split off earlier
                        // is not used here.
                        HtmlExporter exp = new HtmlExporter(true, true, ProjectLogic.Instance.ProjectData, exportdir);
                        exp.DoExport();

                        Console.WriteLine("Export done: " + exportdir);
                        Environment.Exit(0);
                    }


                    if (exporttype == "chm")
                    {
                        Console.WriteLine("Exporting to CHM...");

                        // Rejoins the name split off above, giving C:\out\guide.chm again.
                        if (chmfilename != "")
                        {
                            exportdir = Path.Combine(exportdir, chmfilename);
                        }

                        // If the target is still reported as a folder, the CHM is named after the
                        // project file, e.g. C:\docs\manual.helpcreator with C:\out gives
                        // C:\out\manual.chm.
                        if (FileSystem.IsFolder(exportdir, true))
                        {
                            String chmfilenameonly = Path.GetFileNameWithoutExtension(projectfile);
                            chmfilenameonly += ".chm";
                            exportdir = Path.Combine(exportdir, chmfilenameonly);
                        }

                        CHMExporter exp = new CHMExporter(true, true, ProjectLogic.Instance.ProjectData, exportdir);
                        exp.DoExport();

                        Console.WriteLine("Export done: " + exportdir);
                        Environment.Exit(0);
                        return;
                    }

                }
                else
                {
                    Console.WriteLine("Could not find project file: " + projectfile);
                    return;
                }
            }
            else
            {
                // Reached for any argument count other than three, too many as well as too few.
                Console.WriteLine("Not enough parameters:");
                WriteUsage();
            }
        }

        /// <summary>
        /// Prints the expected argument forms: a folder target for HTML, a .chm file path for CHM.
        /// </summary>
        private static void WriteUsage()
        {
            Console.WriteLine("-----------------------------------------------------------------------------------------");
            Console.WriteLine("Usage HTML export: HelpCreatorExporter.exe \"c:\\path\\to\\project.helpcreator\" \"c:\\path\\to\\export\" html");
            Console.WriteLine("Not trailing \\ at the end of the path!");
            Console.WriteLine("-----------------------------------------------------------------------------------------");
            Console.WriteLine("Usage CHM export: HelpCreator.exe \"c:\\path\\to\\project.helpcreator\" \"c:\\path\\to\\export\\filename.chm\" chm");
            Console.WriteLine("-----------------------------------------------------------------------------------------");
        }
    }
}
