/*
 * Variant of the tree navigation under its own marker. Its GenerateLeaf override yields empty
 * text, so nothing the base class builds through GenerateLeaf reaches the output.
 */
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export.Macro
{
    public class DirectoryTreeNavMacro : TreeNavigationMacro
    {
        protected override string GenerateLeaf(string link, string label)
        {
            return "";
        }

        public override string GetTag()
        {
            return "<!--directorytreenav-->";
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_DirectoryTreeNavDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_DirectoryTreeNav;
        }
    }
}
