using InformationManagerLogic.Model;

namespace InformationManagerLogic
{
    /// <summary>
    /// The node that was cut or copied in the tree and waits to be pasted.
    /// </summary>
    public class TreeCutCopyPaste
    {
        public static DirectoryNode Node { get; set; }

        public static bool IsCut { get; set; }

        /// <summary>
        /// Forgets the waiting node, e.g. when another project is loaded.
        /// </summary>
        public static void Init()
        {
            Node = null;
            IsCut = false;
        }
    }
}
