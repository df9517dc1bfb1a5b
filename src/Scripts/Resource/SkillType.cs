// The XML "skill_type" column of SkillData holds these numbers. Passive and DisappearDie states never time out.
public enum SkillType
{
    Active = 1,
    Passive = 2,
    DisappearDie = 3,
}
