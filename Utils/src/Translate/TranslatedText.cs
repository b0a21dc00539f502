using System.Collections.Generic;
using System.Xml;

namespace Utils.Translate
{
    /// <summary>
    /// A text in several languages, read from an element with one child per language code,
    /// e.g. &lt;name&gt;&lt;en&gt;Company&lt;/en&gt;&lt;de&gt;Firma&lt;/de&gt;&lt;/name&gt;.
    /// </summary>
    public class TranslatedText
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public void LoadXml(XmlNode node)
        {
            _texts.Clear();
            if (node == null)
            {
                return;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    _texts[child.Name] = child.InnerText;
                }
            }
        }

        /// <summary>
        /// The text in the given language; English, then the first language, when it is missing.
        /// </summary>
        public string GetText(string lang)
        {
            string text;
            if (_texts.TryGetValue(lang ?? "", out text) || _texts.TryGetValue("en", out text))
            {
                return text;
            }
            foreach (string first in _texts.Values)
            {
                return first;
            }
            return "";
        }
    }
}
