/*
 * SitemapMacro under its own marker. Its GetLabel override makes every sitemap entry show the
 * node's first markdown line instead of its label, while the links and the draft filtering stay
 * those of the base class.
 */
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export.Macro
{
    public class FirstLineSitemap : SitemapMacro
    {
        protected override string GetLabel(DirectoryNode node)
        {
            return ExportHelper.GetFirstLineFromMD(node);
        }

        public override string GetTag()
        {
            return "<!--firstlinesitemap-->";
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_FirstLineSitemapDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_FirstLineSitemap;
        }
    }
}
