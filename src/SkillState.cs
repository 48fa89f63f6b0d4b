/// <summary>
/// Uses a skill when the character has its SP: the SP is spent, the skill's clip plays and the clip's
/// events fire the skill's event.
/// </summary>
public class SkillState : CharacterState
{
    private SkillProperty m_skill;

    public void Use(SkillProperty skill)
    {
        Character character = GetComponent<Character>();
        if (character.SkillPoint.Value < skill.Cost)
            return;

        character.SkillPoint.Value -= skill.Cost;
        m_skill = skill;
        EnableState();
    }

    public override void OnEnable()
    {
        m_character = GetComponent<Character>();
        Play(m_skill.Animation);
    }

    public void DoEvent(int userParameter)
    {
        Event skillEvent = Event.CreateEvent(m_skill.Event);
        if (null != skillEvent)
            skillEvent.DoEvent(m_character, m_skill.Parameter1, m_skill.Parameter2, m_skill.Parameter3, userParameter);
    }
}
