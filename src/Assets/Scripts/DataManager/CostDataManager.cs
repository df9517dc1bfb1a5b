using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class CostDataManager
{
    private Dictionary<string, CostData> _costDataDictionary = new Dictionary<string, CostData>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/CostData");
            foreach (XmlNode node in nodes)
            {
                CostData costData = new CostData();
                costData.LoadFromXml(node);
                _costDataDictionary.Add(costData.Id, costData);
            }
        }

        return true;
    }

    // Null for an unknown key.
    public CostData GetCostData(string id)
    {
        CostData costData = null;
        _costDataDictionary.TryGetValue(id, out costData);
        return costData;
    }
}
