/*
 * Replaces its marker with the current node's label, inserted as is, without HTML encoding.
 */
using InformationManagerLogic.Model;
using System;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public class NodeNameMacro : AExportMacro
    {
        /// <summary>
        /// Sets the default explicitly: this macro runs in the main pass, not with the
        /// preprocessing macros.
        /// </summary>
        public NodeNameMacro()
        {
            IsPreprocess = false;
        }

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            input.Replace(GetTag(), node.Label);
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_NodeNameDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_NodeName;
        }

        public override string GetTag()
        {
            return "<!--nodename-->";
        }   
    }
}
