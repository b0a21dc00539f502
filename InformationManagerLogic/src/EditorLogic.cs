using System;

namespace InformationManagerLogic
{
    public class EditorLogic
    {
        public string GenerateDateString()
        {
            // The format follows the current culture. DateTime.Now is read once, so the date and
            // the time come from the same reading.
            DateTime now = DateTime.Now;
            return now.ToShortDateString() + " - " + now.ToShortTimeString();
        }

        /// <summary>
        ///   Generiert einen Link in der Form [linkText](Datei "title")
        /// </summary>
        /// <param name="linkText">Der Linktext im Hlpfile</param>
        /// <param name="link">Pfad zu einer Datei im Hlpfile</param>
        /// <param name="title">Title-Attribut vom Link im Hlpfile</param>
        /// <returns>Der generierte Link</returns>
        public string GenerateLink(string linkText, string link, string title, bool blank, string rel)
        {
            // Markdown link syntax has no target or rel, so either option forces an HTML anchor.
            // rel must not be null because Trim is called on it.
            if (blank || rel.Trim() != "")
            {
                return GenerateHTMLLink(linkText, link, title, blank, rel);
            }
            else
            {
                return GenerateMarkdownLink(linkText, link, title);
            }

        }

        /// <summary>
        /// Example: ("", "page.htm", "") gives [page.htm](page.htm ""). The quoted title is always
        /// written, even when it is empty.
        /// </summary>
        private string GenerateMarkdownLink(string linkText, string link, string title)
        {
            string str = "[";

            // LinkText
            if (linkText != "")
            {
                str = str + linkText;
            }
            else
            {
                str = str + link;
            }

            str = str + "](" + link;
            str = str + " \"" + title + "\"";
            str = str + ")";

            return str;
        }

        /// <summary>
        /// Example: ("Home", "index.htm", "", true, "") gives &lt;a href="index.htm"
        /// target="_blank"&gt;Home&lt;/a&gt;. Attribute values are inserted as given.
        /// </summary>
        private string GenerateHTMLLink(string linkText, string link, string title, bool blank, string rel)
        {
            string str = "<a";

            // href
            str = str + " href=\"" + link + "\"";

            // title
            if (title != "")
            {
                str = str + " title=\"" + title + "\"";
            }

            // blank
            if (blank)
            {
                str = str + " target=\"_blank\"";
            }

            // rel
            if (rel != "")
            {
                str = str + " rel=\"" + rel + "\"";
            }

            // >
            str = str + ">";

            // LinkText
            if  (linkText != "")
            {
                str = str + linkText;
            }
            else
            {
                str = str + link;
            }

            // </a>
            str = str + "</a>";

            return str;
        }

        /// <summary>
        /// Markdown image syntax cannot carry a figcaption, so a caption switches the output to an
        /// HTML figure. Example without caption: ("a.png", "Alt", "T") gives ![Alt](a.png "T").
        /// </summary>
        public string GenerateImage(string img, string alternateText, string title, string caption = "")
        {
            string result;

            if (string.IsNullOrWhiteSpace(caption))
            {
                result = "![" + alternateText + "](" + img + " \"" + title + "\")";
            }
            else
            {
                result = "<figure role=\"group\">";
                result = result + ImageHTMLCode(img, alternateText, title);
                result = result + "<figcaption>" + caption + "</figcaption></figure>";
            }

            return result;
        }

        public string GenerateImageHTML(string img, string alternateText, string title, string caption = "")
        {
            string result;

            if (string.IsNullOrWhiteSpace(caption))
            {
                result = ImageHTMLCode(img, alternateText, title);
            }
            else
            {
                result = "<figure role=\"group\">";
                result = result + ImageHTMLCode(img, alternateText, title);
                result = result + "<figcaption>" + caption + "</figcaption></figure>";
            }

            return result;
        }

        /// <summary>
        ///   Erstellen des Image-HTML-Codes
        /// </summary>
        /// <param name="img">Dateiname des Images</param>
        /// <param name="alternateText">Alternativtext</param>
        /// <param name="title">Title-Attribute</param>
        /// <returns></returns>Generierter Html-Code für das Image
        private string ImageHTMLCode(string img, string alternateText, string title)
        {
            string str = "<img src=\"" + img + "\"";

            // Alternativtext
            if (!string.IsNullOrWhiteSpace(alternateText))
            {
                str = str + " alt=\"" + alternateText + "\"";
            }

            // Title
            if (!string.IsNullOrWhiteSpace(title))
            {
                str = str + " title=\"" + title + "\"";
            }
            str = str + ">";

            return str;
        }

        /// <summary>
        ///   Generiert eine Abkürzung in der HTML-Form
        /// </summary>
        /// <param name="abbr">Abkürzung</param>
        /// <param name="fullText">Ausgeschriebener Text</param>
        /// <returns></returns>Html-Code der Abkürzung
        public string GenerateAbbreviation(string abbr, string fullText)
        {
            return "<abbr title=\"" + fullText + "\">" + abbr + "</abbr>";
        }

        /// <summary>
        ///   liefert zugehörigen schließene Buchstaben wie ")" bzw. "}" oder
        ///   "*" genau in dieser Syntax - nicht mit "<" und ">", weil dann im Editor alles korrigiert werden würde
        /// </summary>
        /// <param name="letter">der zu schließende Buchstabe</param>
        /// <returns>der gefundene Buchstabe, ansonsten null</returns>
        public string GetClosingLetter(string letter, string nextChar = "")
        {
            string result = null;

            if (  string.IsNullOrWhiteSpace(nextChar) 
               || nextChar == ")" 
               || nextChar == "*" 
               || nextChar == "}" 
               || nextChar == "]"
               || nextChar == "\""
               )
            {
                switch (letter)
                {
                    case "(":
                        result = ")";
                        break;
                    case "*":
                        result = "*";
                        break;
                    case "{":
                        result = "}";
                        break;
                    case "[":
                        result = "]";
                        break;
                    case @"""":
                        result = @"""";
                        break;
                    default:
                        return null;
                }
            }

            return result;
        }
    }
}
