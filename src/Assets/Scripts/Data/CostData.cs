using System.Xml;

// The price of one thing the lobby sells, by key (e.g. "NORMAL_GACHA", "UPGRADE_LEVEL2_C").
public class CostData
{
    public string Id;
    public CostType CostType;
    public long Price;

    public void LoadFromXml(XmlNode node)
    {
        Id = Helper.Xml.LoadAttributeString(node, "id");
        CostType = (CostType)Helper.Xml.LoadAttributeInt(node, "cost_type");
        Price = Helper.Xml.LoadAttributeInt(node, "price");
    }
}
