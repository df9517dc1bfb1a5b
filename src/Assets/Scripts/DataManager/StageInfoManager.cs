using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class StageInfoManager
{
    private Dictionary<int, StageInfo> _stageInfoDictionary = new Dictionary<int, StageInfo>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/StageInfo");
            foreach (XmlNode node in nodes)
            {
                StageInfo stageInfo = new StageInfo();
                stageInfo.LoadFromXml(node);
                _stageInfoDictionary.Add(stageInfo.Id, stageInfo);
            }
        }

        return true;
    }

    public StageInfo GetStageInfo(int id)
    {
        StageInfo stageInfo = null;
        _stageInfoDictionary.TryGetValue(id, out stageInfo);
        return stageInfo;
    }
}
