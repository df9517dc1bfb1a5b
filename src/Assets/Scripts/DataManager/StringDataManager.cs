using System.Collections.Generic;
using System.Xml;
using UnityEngine;

// The game's texts by id, one attribute per language.
public class StringDataManager
{
    // Attribute of each Language, in the enum's order.
    private static readonly string[] LanguageAttributes = { "eng", "kor", "fra", "deu", "esp", "esp_kastiya", "ita", "por", "chi_can", "chi_bun" };

    private Dictionary<int, string[]> _textDictionary = new Dictionary<int, string[]>();

    public Language Language { get; set; }

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/StringData");
            foreach (XmlNode node in nodes)
            {
                string[] texts = new string[LanguageAttributes.Length];
                for (int i = 0; i < LanguageAttributes.Length; i++)
                {
                    texts[i] = Helper.Xml.LoadAttributeString(node, LanguageAttributes[i]);
                }
                _textDictionary.Add(Helper.Xml.LoadAttributeInt(node, "id"), texts);
            }
        }

        return true;
    }

    // The text in the current language ("" for an unknown id); formatted with args when there are any.
    public string GetText(int id, params object[] args)
    {
        string[] texts;
        if (!_textDictionary.TryGetValue(id, out texts))
        {
            return string.Empty;
        }

        string text = texts[(int)Language];
        if (args.Length > 0)
        {
            text = string.Format(text, args);
        }

        return text;
    }
}
