/*
 * Tree navigation variant under its own marker that changes how a subtree is emitted.
 */
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export.Macro
{
    /// <summary>
    /// Expand alle Knoten ohne Einschränkung und zeige den aktuellen dann auch expanded.
    /// 
    /// </summary>
    public class ExpandedTreeNavMacro : TreeNavigationMacro
    {
        /// <summary>
        /// Appends an ordered list holding the whole subtree of currentNode every time, with no
        /// test against the selected node, so every branch is written out. Only s is reassigned,
        /// despite the ref parameters.
        /// </summary>
        protected override void GenerateSubTree(ref DirectoryNode selectedNode, ref string s,
            ref DirectoryNode currentNode)
        {
            s = s + "<ol>" + System.Environment.NewLine;
            s = s + GenerateTree(currentNode, selectedNode);
            s = s + "</ol>" + System.Environment.NewLine;
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_ExpandedTreeNavDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_ExpandedTreeNav;
        }

        public override string GetTag()
        {
            return "<!--expandedtreenav-->";
        }
    }
}
