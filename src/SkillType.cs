/// <summary>
/// Skill kinds; SkillTable.GetSkill finds a row by kind and level.
/// </summary>
public enum SkillType
{
    None,
    Whirlwind,
    PowerStrike,
}
