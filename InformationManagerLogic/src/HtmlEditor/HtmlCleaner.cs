/*
 * Normalises editor HTML. It first removes blank lines from the raw text, then parses the text
 * with HtmlAgilityPack and unwraps span elements, keeping their child content in place. The parser
 * instance is reused, and each call reloads it with the new input.
 */
using System;
using HtmlAgilityPack;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.HtmlEditor
{
    public class HtmlCleaner
    {
        private HtmlDocument _htmlDoc;

        public HtmlCleaner()
        {
            _htmlDoc = new HtmlDocument();
        }

        /// <summary>
        /// Unwraps only spans that have no attributes.
        /// </summary>
        public string Clean(string html)
        {
            html = RemoveEmptyPreLines(html);
            _htmlDoc.LoadHtml(html);

            RemoveSpans(_htmlDoc.DocumentNode);
            html = _htmlDoc.DocumentNode.OuterHtml;
            return html;
        }

        /// <summary>
        /// Unlike Clean, this removes every span, including ones with attributes, at every level.
        /// </summary>
        public string CleanWithSpans(string html)
        {
            html = RemoveEmptyPreLines(html);
            _htmlDoc.LoadHtml(html);

            RemoveSpans(_htmlDoc.DocumentNode, false);
            html = _htmlDoc.DocumentNode.OuterHtml;
            return html;

        }

        /// <summary>
        /// Deletes whitespace-only lines anywhere in the text, including inside pre blocks. Because
        /// \s also matches newlines, a run of blank lines goes in one match.
        /// </summary>
        private string RemoveEmptyPreLines(string html)
        {
            return Regex.Replace(html, @"^\s*\n", "", RegexOptions.Multiline);
        }

        private void RemoveSpans(HtmlNode node, bool onlyEmpty = true)
        {

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                HtmlNode childNode = node.ChildNodes[i];
                if (childNode.Name == "span")
                {
                    if (onlyEmpty && childNode.Attributes.Count == 0)
                    {
                        // Passing true moves the span's children into the parent in its place.
                        childNode.ParentNode.RemoveChild(childNode, true);
                    }

                    if (!onlyEmpty)
                    {
                        childNode.ParentNode.RemoveChild(childNode, true);
                    }
                }

                RemoveSpans(childNode, onlyEmpty);
            }
        }
    }
}
