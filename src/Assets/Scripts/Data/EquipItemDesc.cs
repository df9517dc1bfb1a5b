using System.Xml;

// An equipment item (gem): its skills raise a ranger's attack and attack speed.
public class EquipItemDesc
{
    public int Id;
    public int Name;
    public int Description;
    public Grade Grade;
    public string ItemIconName;
    public int SellPrice;
    public int Show;
    public int Skill1;
    public int Skill2;
    public int Skill3;
    public int Skill4;

    public void LoadFromXml(XmlNode node)
    {
        Id = Helper.Xml.LoadAttributeInt(node, "id");
        Name = Helper.Xml.LoadAttributeInt(node, "name");
        Description = Helper.Xml.LoadAttributeInt(node, "dec");
        Grade = (Grade)Helper.Xml.LoadAttributeInt(node, "grade");
        ItemIconName = Helper.Xml.LoadAttributeString(node, "item_icon");
        SellPrice = Helper.Xml.LoadAttributeInt(node, "sell_price");
        Show = Helper.Xml.LoadAttributeInt(node, "show");
        Skill1 = Helper.Xml.LoadAttributeInt(node, "skill_1");
        Skill2 = Helper.Xml.LoadAttributeInt(node, "skill_2");
        Skill3 = Helper.Xml.LoadAttributeInt(node, "skill_3");
        Skill4 = Helper.Xml.LoadAttributeInt(node, "skill_4");
    }

    // Attack added by the skills with function 114 (attack increase), as RangerFactory.GetTotalAttack counts ranger skills.
    public float GetIncreaseAttackValue()
    {
        return GetFunctionValue((int)StateType.AttackDamageIncrease);
    }

    // Attack-speed ratio of the skills with function 115 (attack-speed increase).
    public float GetIncreaseAttackSpeedValue()
    {
        return GetFunctionValue((int)StateType.AttackSpeedIncrease);
    }

    private float GetFunctionValue(int function)
    {
        float value = 0f;
        int[] skills = { Skill1, Skill2, Skill3, Skill4 };
        foreach (int skillId in skills)
        {
            if (skillId <= 0)
            {
                continue;
            }

            SkillData skillData = Persistent.Static.SkillDataManager.GetSkillData(skillId);
            if (skillData.Function1 == function)
                value += skillData.FunctionValue1;
            else if (skillData.Function2 == function)
                value += skillData.FunctionValue2;
            else if (skillData.Function3 == function)
                value += skillData.FunctionValue3;
        }

        return value;
    }
}
