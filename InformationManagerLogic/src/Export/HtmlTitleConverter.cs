using System.Text.RegularExpressions;

namespace InformationManagerLogic.Export
{
    public class HtmlTitleConverter
    {
        /// <summary>
        /// Ersetzt spezielle Zeichen im Title-Tag von HTML durch ein HTML-Äquivalent, so das der Umlaut
        /// auch richtig angezeigt wird.
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string ConvertUmlautsInTitle(string html)
        {
            // The lazy group stops at the first closing tag. Without Singleline, a title that
            // spans several lines is not matched and stays unchanged.
            Regex regex = new Regex(@"<title>(.*?)</title>", RegexOptions.IgnoreCase);
            // Only the text inside each title element is converted. The rest of the page keeps its
            // raw umlauts.
            return regex.Replace(html, new MatchEvaluator(ReplaceUmlautsInTitle));
        }

        private static string ReplaceUmlautsInTitle(Match match)
        {
            string content = match.Groups[1].Value;
            content = content.Replace("ü", "&uuml;").Replace("Ü", "&Uuml;").Replace("ä", "&auml;").Replace("Ä", "&Auml;")
                .Replace("ö", "&ouml;").Replace("Ö", "&Ouml;").Replace("ß", "&szlig;");

            // IgnoreCase also matches upper-case tags, but they are always written back in lower
            // case.
            return "<title>" + content + "</title>";
        }
    }
}
