using System.Xml;

// One stage of a run: the map patterns it plays and the weights on its monsters.
public class StageInfo
{
    public int Id;
    public int StageNo;
    public int PatternMap1;
    public int PatternMap2;
    public int PatternMap3;
    public int PatternMap4;
    public int PatternMap5;
    public float HpWeight;
    public float ScoreWeight;

    public void LoadFromXml(XmlNode node)
    {
        Id = Helper.Xml.LoadAttributeInt(node, "id");
        StageNo = Helper.Xml.LoadAttributeInt(node, "stage_no");
        PatternMap1 = Helper.Xml.LoadAttributeInt(node, "pattern_map_1");
        PatternMap2 = Helper.Xml.LoadAttributeInt(node, "pattern_map_2");
        PatternMap3 = Helper.Xml.LoadAttributeInt(node, "pattern_map_3");
        PatternMap4 = Helper.Xml.LoadAttributeInt(node, "pattern_map_4");
        PatternMap5 = Helper.Xml.LoadAttributeInt(node, "pattern_map_5");
        HpWeight = Helper.Xml.LoadAttributeFloat(node, "hp_weight");
        ScoreWeight = Helper.Xml.LoadAttributeFloat(node, "score_weight");
    }
}
