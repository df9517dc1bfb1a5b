using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class EquipItemManager
{
    public Dictionary<int, EquipItemDesc> EquipItemDescDictionary = new Dictionary<int, EquipItemDesc>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/EquipItem");
            foreach (XmlNode node in nodes)
            {
                EquipItemDesc equipItemDesc = new EquipItemDesc();
                equipItemDesc.LoadFromXml(node);
                EquipItemDescDictionary.Add(equipItemDesc.Id, equipItemDesc);
            }
        }

        return true;
    }

    public EquipItemDesc GetEquipItemDesc(int id)
    {
        EquipItemDesc equipItemDesc = null;
        EquipItemDescDictionary.TryGetValue(id, out equipItemDesc);
        return equipItemDesc;
    }

    public EquipItemDesc GetRandomEquipItemDesc(Grade grade)
    {
        List<EquipItemDesc> equipItemDescList = new List<EquipItemDesc>();
        foreach (EquipItemDesc equipItemDesc in EquipItemDescDictionary.Values)
        {
            if (equipItemDesc.Grade == grade)
            {
                equipItemDescList.Add(equipItemDesc);
            }
        }

        if (equipItemDescList.Count == 0)
        {
            return null;
        }

        return equipItemDescList[Random.Range(0, equipItemDescList.Count)];
    }
}
