using InformationManagerLogic.Model;
using System.Collections.Generic;

namespace InformationManagerLogic
{
    /// <summary>
    /// Merges a fresh scan of the project folder into the loaded tree.
    /// </summary>
    public class TreeSync
    {
        /// <summary>
        /// Nodes found in both trees (by Path) keep their object, order, Id, Expanded state and
        /// settings; folders gone from disk are removed, new ones are appended in scan order.
        /// Each kept node takes the scanned file list.
        /// </summary>
        public static void Syncronize(DirectoryNode loaded, DirectoryNode scanned)
        {
            Dictionary<string, DirectoryNode> scannedChildren = new Dictionary<string, DirectoryNode>();
            foreach (DirectoryNode child in scanned.Children)
            {
                scannedChildren[child.Path] = child;
            }

            loaded.Children.RemoveAll(child => !scannedChildren.ContainsKey(child.Path));

            HashSet<string> loadedPaths = new HashSet<string>();
            foreach (DirectoryNode child in loaded.Children)
            {
                loadedPaths.Add(child.Path);
                Syncronize(child, scannedChildren[child.Path]);
            }

            foreach (DirectoryNode child in scanned.Children)
            {
                if (!loadedPaths.Contains(child.Path))
                {
                    child.Parent = loaded;
                    loaded.Children.Add(child);
                }
            }

            loaded.Files = scanned.Files;
            foreach (FileNode file in loaded.Files)
            {
                file.Parent = loaded;
            }
        }
    }
}
