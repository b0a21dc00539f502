/*
 * Walks the project's node tree depth-first so every DirectoryNode has its settings loaded.
 */
using InformationManagerLogic.Model;
using System.Collections.Generic;

namespace HelpCreatorExporter
{
    public class Utils
    {
        /// <summary>
        /// Loads each node, then recurses into its children; an empty list does nothing.
        /// </summary>
        public static void LoadNodeSettings(List<DirectoryNode> nodes)
        {
            foreach (DirectoryNode node in nodes)
            {
                node.NodeSettings.Load();
                if (node.Children.Count > 0)
                {
                    Utils.LoadNodeSettings(node.Children);
                }
            }
        }
    }
}
