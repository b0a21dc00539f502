using HtmlAgilityPack;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.HtmlSearch
{
    public class SearchExtractor
    {
        /// <summary>
        /// The readable text of a page for the search index: tags, scripts, styles and comments
        /// removed, entities decoded, white space collapsed to single blanks.
        /// </summary>
        public static string ExtractText(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html ?? "");
            foreach (HtmlNode node in doc.DocumentNode.SelectNodes("//script|//style|//comment()") ?? new HtmlNodeCollection(null))
            {
                node.Remove();
            }
            HtmlNodeCollection texts = doc.DocumentNode.SelectNodes("//text()") ?? new HtmlNodeCollection(null);
            string text = WebUtility.HtmlDecode(string.Join(" ", texts.Select(node => node.InnerText)));
            return Regex.Replace(text, @"\s+", " ").Trim();
        }
    }
}
