using System.Xml;
using UnityEngine;

// Loads Data/RangerSelect; nothing in the game reads a row of it.
public class RangerSelectManager
{
    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);
        }

        return true;
    }
}
