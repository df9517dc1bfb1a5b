using System.Globalization;
using System.Xml;

namespace Helper
{
    // Reads the game's XML data: nodes by path and typed attributes (invariant culture).
    public static class Xml
    {
        public static XmlDocument LoadXmlText(string text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text);
            return xml;
        }

        public static XmlNodeList GetXmlNodes(XmlDocument xml, string xpath)
        {
            return xml.SelectNodes(xpath);
        }

        public static string LoadAttributeString(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                return string.Empty;
            }

            return attribute.Value;
        }

        public static int LoadAttributeInt(XmlNode node, string name)
        {
            return ParseInt(LoadAttributeString(node, name));
        }

        public static float LoadAttributeFloat(XmlNode node, string name)
        {
            string value = LoadAttributeString(node, name);
            if (value.Length == 0)
            {
                return 0f;
            }

            return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static bool LoadAttribute(XmlNode node, string name, ref string value)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                return false;
            }

            value = attribute.Value;
            return true;
        }

        public static bool LoadAttribute(XmlNode node, string name, ref int value)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                return false;
            }

            value = ParseInt(attribute.Value);
            return true;
        }

        public static bool LoadAttribute(XmlNode node, string name, ref bool value)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                return false;
            }

            value = attribute.Value == "1" || attribute.Value.ToLowerInvariant() == "true";
            return true;
        }

        private static int ParseInt(string value)
        {
            if (value.Length == 0)
            {
                return 0;
            }

            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
