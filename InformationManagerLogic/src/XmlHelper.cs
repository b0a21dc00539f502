using System.Xml;

namespace InformationManagerLogic
{
    /// <summary>
    /// Writes settings as child elements and reads them back by XPath, falling back to a
    /// default when the element is missing or its text does not parse.
    /// </summary>
    public class XmlHelper
    {
        public static void AddElement(XmlDocument doc, XmlElement parent, string name, string value)
        {
            XmlElement element = doc.CreateElement(name);
            element.InnerText = value;
            parent.AppendChild(element);
        }

        public static void AddElement(XmlDocument doc, XmlElement parent, string name, bool value)
        {
            AddElement(doc, parent, name, value.ToString());
        }

        public static void AddElement(XmlDocument doc, XmlElement parent, string name, int value)
        {
            AddElement(doc, parent, name, value.ToString());
        }

        public static string GetNode(XmlDocument doc, string xpath, string defaultValue)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            return node == null ? defaultValue : node.InnerText;
        }

        public static bool GetNode(XmlDocument doc, string xpath, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetNode(doc, xpath, ""), out value) ? value : defaultValue;
        }

        public static int GetNode(XmlDocument doc, string xpath, int defaultValue)
        {
            int value;
            return int.TryParse(GetNode(doc, xpath, ""), out value) ? value : defaultValue;
        }
    }
}
