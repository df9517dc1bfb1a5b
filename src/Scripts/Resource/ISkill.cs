public interface ISkill
{
    void Use(Ranger ranger, SkillData skillData, int functionId, float functionValue);
}
