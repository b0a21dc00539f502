using InformationManagerLogic.Model;
using System.Collections.Generic;
using System.IO;

namespace InformationManagerLogic
{
    /// <summary>
    /// Paths and relations of the nodes of the loaded project's tree.
    /// </summary>
    public class TreeHelper
    {
        /// <summary>
        /// The node's folder in the project, e.g. &lt;project&gt;/Intro/Details.
        /// </summary>
        public static string GetFullPathForNode(DirectoryNode node)
        {
            return Path.Combine(ProjectLogic.Instance.ProjectData.ProjectPath, node.Path);
        }

        public static string GetFullPathForNode(DirectoryNode node, string fileName)
        {
            return Path.Combine(GetFullPathForNode(node), fileName);
        }

        public static string GetFullPathForNode(FileNode file)
        {
            return GetFullPathForNode(file.Parent, file.Label);
        }

        /// <summary>
        /// The files in the node's folder as they are on disk now. withoutPageFiles leaves out
        /// the page itself (index.html, index.md), its _meta.xml and the project file; withWebP
        /// keeps the .webp copies that sit beside images.
        /// </summary>
        public static List<FileNode> GetFilesForNode(DirectoryNode node, bool withoutPageFiles, bool withWebP)
        {
            List<FileNode> files = new List<FileNode>();
            string folder = GetFullPathForNode(node);
            if (!Directory.Exists(folder))
            {
                return files;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                string name = Path.GetFileName(file);
                bool pageFile = name == "index.html" || name == ModelConsts.INDEX_FILE || name == NodeSettings.FILENAME
                    || file == ProjectLogic.Instance.ProjectData.ProjectFileName;
                if ((withoutPageFiles && pageFile) || (!withWebP && Path.GetExtension(name).ToLower() == ".webp"))
                {
                    continue;
                }
                FileNode fileNode = new FileNode();
                fileNode.Parent = node;
                fileNode.Label = name;
                files.Add(fileNode);
            }
            return files;
        }

        /// <summary>
        /// The root has depth 0, its children 1.
        /// </summary>
        public static int GetNodeDepth(DirectoryNode node)
        {
            int depth = 0;
            for (DirectoryNode tmp = node.Parent; tmp != null; tmp = tmp.Parent)
            {
                depth++;
            }
            return depth;
        }

        /// <summary>
        /// True when ancestor is node itself or lies on its way to the root.
        /// </summary>
        public static bool IsAncestor(ref DirectoryNode ancestor, ref DirectoryNode node)
        {
            for (DirectoryNode tmp = node; tmp != null; tmp = tmp.Parent)
            {
                if (tmp == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The node of the loaded project with the given Id, or null.
        /// </summary>
        public static DirectoryNode GetNode(string id)
        {
            return FindNode(ProjectLogic.Instance.ProjectData.Root, id);
        }

        private static DirectoryNode FindNode(DirectoryNode node, string id)
        {
            if (node.Id == id)
            {
                return node;
            }
            foreach (DirectoryNode child in node.Children)
            {
                DirectoryNode found = FindNode(child, id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
