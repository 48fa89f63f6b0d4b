using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill buttons of the HUD: each child button sends its skill's ID (UseSkill to the virtual
/// input controller, as its target and action say) and is enabled while the owner has the SP.
/// </summary>
public class SkillSlot : MonoBehaviour
{
    private Character m_owner;
    private List<SkillProperty> m_skills = new List<SkillProperty>();

    public Character Owner
    {
        get { return m_owner; }
        set { m_owner = value; }
    }

    public void SetSkills(List<SkillProperty> skills)
    {
        m_skills = skills;
        Button[] buttons = GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length && i < skills.Count; ++i)
            buttons[i].Parameter.parameter1 = skills[i].ID;
    }

    public void Update()
    {
        if (null == m_owner)
            return;
        Button[] buttons = GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; ++i)
            buttons[i].SetEnable(i < m_skills.Count && m_owner.SkillPoint.Value >= m_skills[i].Cost);
    }
}
