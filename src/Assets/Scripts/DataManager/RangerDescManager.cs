using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class RangerDescManager
{
    public Dictionary<int, RangerDesc> RangerDescDictionary = new Dictionary<int, RangerDesc>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/Character");
            foreach (XmlNode node in nodes)
            {
                RangerDesc rangerDesc = new RangerDesc();
                rangerDesc.LoadFromXml(node);
                RangerDescDictionary.Add(rangerDesc.Id, rangerDesc);
            }
        }

        return true;
    }

    public RangerDesc GetRangerDesc(int id)
    {
        RangerDesc rangerDesc = null;
        RangerDescDictionary.TryGetValue(id, out rangerDesc);
        return rangerDesc;
    }

    // A random ranger of the grade among those the gacha gives (gacha column not 0).
    public RangerDesc GetRandomRangerDesc(Grade grade)
    {
        List<RangerDesc> rangerDescList = new List<RangerDesc>();
        foreach (RangerDesc rangerDesc in RangerDescDictionary.Values)
        {
            if (rangerDesc.Grade == grade && rangerDesc.Gacha != 0)
            {
                rangerDescList.Add(rangerDesc);
            }
        }

        if (rangerDescList.Count == 0)
        {
            return null;
        }

        return rangerDescList[Random.Range(0, rangerDescList.Count)];
    }

    // The same character (set id) one grade up: C to B, B to A, A to S.
    public RangerDesc GetNextGradeRangerDesc(RangerDesc rangerDesc)
    {
        Grade nextGrade = Grade.None;
        if (rangerDesc.Grade == Grade.C)
            nextGrade = Grade.B;
        else if (rangerDesc.Grade == Grade.B)
            nextGrade = Grade.A;
        else if (rangerDesc.Grade == Grade.A)
            nextGrade = Grade.S;

        foreach (RangerDesc nextRangerDesc in RangerDescDictionary.Values)
        {
            if (nextRangerDesc.SetId == rangerDesc.SetId && nextRangerDesc.Grade == nextGrade)
            {
                return nextRangerDesc;
            }
        }

        return null;
    }

    public List<RangerDesc> GetEqualRangerSeries(RangerSeries rangerSeries)
    {
        List<RangerDesc> rangerDescList = new List<RangerDesc>();
        foreach (RangerDesc rangerDesc in RangerDescDictionary.Values)
        {
            if (rangerDesc.RangerSeries == rangerSeries)
            {
                rangerDescList.Add(rangerDesc);
            }
        }

        return rangerDescList;
    }
}
