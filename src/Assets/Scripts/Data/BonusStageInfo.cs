using System.Xml;

// A monster of the bonus mini game (the first one is fought).
public class BonusStageInfo
{
    public int Id;
    public int NpcDataId;

    public void LoadFromXml(XmlNode node)
    {
        Id = Helper.Xml.LoadAttributeInt(node, "id");
        NpcDataId = Helper.Xml.LoadAttributeInt(node, "npc_data_id");
    }
}
