using InformationManagerLogic.Model;
using System.Collections.Generic;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
	/// <summary>
	/// Der MacroProcessor verwaltet alle Macros, reimmt alle zur Bearbeitung entgegen, verfügt über
	/// alle macros und liefert die IExportMakro-Objekte.
	/// </summary>
	public class MacroProcessor
    {
        /// <summary>
        /// List order is processing order. Markup produced by one macro is seen by every macro
        /// after it in the same pass.
        /// </summary>
        private List<IExportMacro> _macros = new List<IExportMacro>();

        public MacroProcessor()
        {
            _macros.Add(new DateMacro());
            _macros.Add(new TimeMacro());
            _macros.Add(new FirstLineTocMacro());
            _macros.Add(new TOCMacro());
            _macros.Add(new BreadcrumpMacro());
            _macros.Add(new NavBarMacro());
            _macros.Add(new TopLevelNavMacro());
            _macros.Add(new SitemapMacro());
            _macros.Add(new FirstLineSitemap());
            _macros.Add(new TreeNavigationMacro());
            _macros.Add(new DirectoryTreeNavMacro());
            _macros.Add(new MenuBarNavMacro());
            _macros.Add(new TopLevelTreeNavMacro());
            _macros.Add(new ExpandedTreeNavMacro());
            _macros.Add(new FirstLineHeadingMacro());
            _macros.Add(new CenterMacro());
            _macros.Add(new RightMacro());
            _macros.Add(new JustifyMacro());
            // Include runs late, so tags in included files are expanded only for macros listed
            // after it, or for preprocess macros if this pass comes first.
            _macros.Add(new IncludeMakro());
            _macros.Add(new CreatedWithMacro());
            _macros.Add(new PageToc());
            _macros.Add(new NodeNameMacro());
            _macros.Add(new InternalMenuNavBarMacro());
            _macros.Add(new InternalTwoLevelNav());
        }

        #region Properties

        public List<IExportMacro> Macros
        {
            get { return _macros; }
            // Replacing the list changes which macros run and in what order.
            set { _macros = value; }
        }

        #endregion Properties

        /// <summary>
        /// Bearbeite einen StringBuilder mit dem übergebenen Knoten
        /// </summary>
        /// <param name="input"></param>
        /// <param name="node"></param>
        /// <param name="onlyPreprocess">true, wenn nur Macros bearbeitet werden sollen, die für die Vorverarbeitung markiert sind.</param>
        public void Process(ref StringBuilder input, DirectoryNode node, bool onlyPreprocess)
        {
            foreach (var macro in _macros)
            {
                // Each macro runs in exactly one pass, the one whose flag equals its IsPreprocess
                // value.
                if (macro.IsPreprocess == onlyPreprocess)
                {
                    macro.Process(ref input, node);
                }
            }
        }

        /// <summary>
        /// The Wiki-Syntax doesn't allow angle brackets. That's why I choose &#xx; ~ So you have
        /// to replace them for HTML-bases usage with their corresponding HTML-Entity-Codes. This is
        /// the reason for this function.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        static public string ConvertToHtmlMakro(string s)
        {
            // Turns "<!--toc-->" into "&lt;!--toc--&gt;", the escaped form used to find tags that
            // were HTML-encoded.
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }

        /// <summary>
        /// Restores escaped macro tags to their literal form so Process can find them.
        /// </summary>
        public string ConvertHtmlMacros(string s)
        {
            // The cast throws if the list holds an IExportMacro that does not derive from
            // AExportMacro.
            foreach (AExportMacro macro in _macros)
            {
                s = s.Replace(ConvertToHtmlMakro(macro.GetTag()), macro.GetTag());
            }
            return s;
        }
    }
}
