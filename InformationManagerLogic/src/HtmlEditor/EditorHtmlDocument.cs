/*
 * Splits an HTML page into a head part, which is everything up to and including the opening body
 * tag, and the body content an editor changes, then joins them back into a full page. A new
 * instance starts with a minimal html/head/body skeleton as its head.
 */
using System;

namespace InformationManagerLogic.HtmlEditor
{
    /// <summary>
    /// A html document that is in editable form. So only body content
    /// </summary>
    public class EditorHtmlDocument
    {
        private const string BODY = "<body>";
        private const string BODY_END = "</body>";
        private const string HTML_END = "</html>";

        public EditorHtmlDocument()
        {
            _head = $"<html>{System.Environment.NewLine}<head>{System.Environment.NewLine}</head>{System.Environment.NewLine}<body>";
        }


        public EditorHtmlDocument(string s) : this()
        {
            SetHTML(s);
        }

        /// <summary>
        /// The body tag is searched case-insensitively but literally, so "&lt;body class=x&gt;" is
        /// not found, the whole string becomes the body and the previous head is kept. Example:
        /// "&lt;html&gt;&lt;body&gt; hi &lt;/body&gt;&lt;/html&gt;" gives head
        /// "&lt;html&gt;&lt;body&gt;" and body "hi".
        /// </summary>
        public void SetHTML(string s)
        {
            var start = s.IndexOf(BODY, StringComparison.OrdinalIgnoreCase);
            if (start != -1)
            {
                _head = s.Substring(0, start + BODY.Length);
                _body = s.Substring(start+BODY.Length);

                var end = _body.IndexOf(BODY_END, StringComparison.OrdinalIgnoreCase);
                if (end != -1)
                {
                    _body = _body.Substring(0, end);
                }
                _body = _body.Trim();
                return;
            }
            _body = s;
        }

        /// <summary>
        /// Anything that followed &lt;/body&gt; in the input is not kept; the page is closed with
        /// fresh &lt;/body&gt; and &lt;/html&gt; tags.
        /// </summary>
        public string GetHTMLDocument()
        {
            return Head + System.Environment.NewLine
                + System.Environment.NewLine + Body + System.Environment.NewLine
                + BODY_END+ System.Environment.NewLine + HTML_END;
        }

        private string _body="";

        public string Body { get => _body; set => _body = value; }

        private string _head="";

        public string Head { get => _head; set => _head = value; }
    }
}
