using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class BonusStageInfoManager : IEnumerable<BonusStageInfo>
{
    private Dictionary<int, BonusStageInfo> _bonusStageInfoDictionary = new Dictionary<int, BonusStageInfo>();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/BonusStageInfo");
            foreach (XmlNode node in nodes)
            {
                BonusStageInfo bonusStageInfo = new BonusStageInfo();
                bonusStageInfo.LoadFromXml(node);
                _bonusStageInfoDictionary.Add(bonusStageInfo.Id, bonusStageInfo);
            }
        }

        return true;
    }

    // In file order.
    public IEnumerator<BonusStageInfo> GetEnumerator()
    {
        return _bonusStageInfoDictionary.Values.GetEnumerator();
    }
}
