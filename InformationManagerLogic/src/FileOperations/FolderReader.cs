/*
 * Builds an in-memory DirectoryNode tree from a folder on disk by walking it depth-first. The
 * public DirSearch records the root path and starts with a parent-less root node. The private
 * overload then adds a FileNode for each file except index.md and a child DirectoryNode for each
 * folder that Ignore does not exclude, storing folder paths relative to the root.
 */
using System;
using System.IO;
using InformationManagerLogic.Model;

namespace InformationManagerLogic.FileOperations
{
    public class FolderReader
    {
        private string _rootPath = "";
        public DirectoryNode DirSearch(string dir)
        {
            _rootPath = dir;
            var root = new DirectoryNode(null);
            DirSearch(dir, root);
            return root;
        }

        private void DirSearch(string dir, DirectoryNode currentRoot)
        {
            // Any exception, for example on an unreadable folder, quietly ends the scan of that
            // folder and keeps the nodes already added.
            try
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    var file = Path.GetFileName(f);
                    if (file != "index.md")
                    {
                        var fn = new FileNode();
                        fn.Parent = currentRoot;
                        fn.Label = file;
                        currentRoot.Files.Add(fn);
                    }
                }
                foreach (string d in Directory.GetDirectories(dir))
                {
                    var dr = Path.GetFileName(d);
                    if (!Ignore.Instance().IsIgnoreDirectory(dr))
                    {
                        var dn = new DirectoryNode(currentRoot);
                        dn.Path = this.RemoveRoot(d);
                        currentRoot.Children.Add(dn);
                        DirSearch(d, dn);
                    }
                }
            }
            catch (System.Exception)
            {
                
            }
        }

        /// <summary>
        /// Strips the root prefix and leading separators, e.g. root "C:\proj" and
        /// "C:\proj\docs\img" give "docs\img".
        /// </summary>
        private string RemoveRoot(string fileName)
        {
            var s = fileName.Replace(_rootPath, "");
            s = s.TrimStart(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            return s;
        }

    }
}
