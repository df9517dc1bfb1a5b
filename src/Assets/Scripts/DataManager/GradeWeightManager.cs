using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class GradeWeightManager
{
    private Dictionary<Grade, GradeWeight> _gradeWeightDictionary = new Dictionary<Grade, GradeWeight>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/GradeWeight");
            foreach (XmlNode node in nodes)
            {
                GradeWeight gradeWeight = new GradeWeight();
                gradeWeight.LoadFromXml(node);
                _gradeWeightDictionary.Add(gradeWeight.Grade, gradeWeight);
            }
        }

        return true;
    }

    public GradeWeight GetGradeWeight(Grade grade)
    {
        GradeWeight gradeWeight = null;
        _gradeWeightDictionary.TryGetValue(grade, out gradeWeight);
        return gradeWeight;
    }
}
