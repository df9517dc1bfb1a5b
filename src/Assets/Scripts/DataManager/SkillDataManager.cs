using System.Collections.Generic;
using System.Xml;
using UnityEngine;

// Serves both Data/SkillData (SkillData rows) and Data/SeriesSkillData (SeriesSkillData rows).
public class SkillDataManager
{
    private Dictionary<int, SkillData> _skillDataDictionary = new Dictionary<int, SkillData>();

    public Dictionary<int, SeriesSkillData> SeriesSkillDataDictionary = new Dictionary<int, SeriesSkillData>();

    public bool LoadFromXml(string filePath)
    {
        TextAsset text = Resources.Load(filePath) as TextAsset;
        if (text)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(text.text);

            XmlNodeList nodes = Helper.Xml.GetXmlNodes(xml, "xml/SkillData");
            foreach (XmlNode node in nodes)
            {
                SkillData skillData = new SkillData();
                skillData.LoadFromXml(node);
                _skillDataDictionary.Add(skillData.Id, skillData);
            }

            nodes = Helper.Xml.GetXmlNodes(xml, "xml/SeriesSkillData");
            foreach (XmlNode node in nodes)
            {
                SeriesSkillData seriesSkillData = new SeriesSkillData();
                seriesSkillData.LoadFromXml(node);
                SeriesSkillDataDictionary.Add(seriesSkillData.RangerSeries, seriesSkillData);
            }
        }

        return true;
    }

    public SkillData GetSkillData(int id)
    {
        SkillData skillData = null;
        _skillDataDictionary.TryGetValue(id, out skillData);
        return skillData;
    }

    public SeriesSkillData GetSeriesSkillData(int rangerSeries)
    {
        SeriesSkillData seriesSkillData = null;
        SeriesSkillDataDictionary.TryGetValue(rangerSeries, out seriesSkillData);
        return seriesSkillData;
    }

    // A skill that names no weapon type (weapon_type_1..5 all 0) suits every weapon.
    public bool CanSkillUseWeaponType(WeaponType weaponType, SkillData skillData)
    {
        if (skillData.WeaponType1 == 0 && skillData.WeaponType2 == 0 && skillData.WeaponType3 == 0 &&
            skillData.WeaponType4 == 0 && skillData.WeaponType5 == 0)
        {
            return true;
        }

        int type = (int)weaponType;
        return type == skillData.WeaponType1 || type == skillData.WeaponType2 || type == skillData.WeaponType3 ||
               type == skillData.WeaponType4 || type == skillData.WeaponType5;
    }
}
