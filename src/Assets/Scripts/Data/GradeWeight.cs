using System.Xml;

// Gacha chances (percent) of one grade, per kind of gacha.
public class GradeWeight
{
    public Grade Grade;
    public float GachaGoldWeight;
    public float GachaCashWeight;
    public float ItemGoldWeight;
    public float ItemCashWeight;
    public float RewardPointWeight;

    public void LoadFromXml(XmlNode node)
    {
        Grade = (Grade)Helper.Xml.LoadAttributeInt(node, "grade");
        GachaGoldWeight = Helper.Xml.LoadAttributeFloat(node, "gacha_gold_weight");
        GachaCashWeight = Helper.Xml.LoadAttributeFloat(node, "gacha_cash_weight");
        ItemGoldWeight = Helper.Xml.LoadAttributeFloat(node, "item_gold_weight");
        ItemCashWeight = Helper.Xml.LoadAttributeFloat(node, "item_cash_weight");
        RewardPointWeight = Helper.Xml.LoadAttributeFloat(node, "reward_point_weight");
    }
}
