using UnityEngine;

/// <summary>
/// The weapon type's combo: clips attack1, attack2, ... (combo count 1 is the first blow). An attack
/// pressed during a blow that has hit goes on to the next blow when this one ends.
/// </summary>
public class AttackState : CharacterState
{
    private int m_currentComboCount;
    private bool m_isAttacked;
    private bool m_isReserved;

    public int CurrentComboCount
    {
        get { return m_currentComboCount; }
    }

    public bool IsAttacked
    {
        get { return m_isAttacked; }
        set { m_isAttacked = value; }
    }

    public void ReserveCombo()
    {
        m_isReserved = m_isAttacked;
    }

    public override void OnEnable()
    {
        m_character = GetComponent<Character>();
        m_currentComboCount = 1;
        PlayCombo();
    }

    public override void Update()
    {
        if (AnimationController.IsPlayAnimation())
            return;

        if (m_isReserved && m_currentComboCount < m_character.WeaponTypeProperty.ComboCount)
        {
            ++m_currentComboCount;
            PlayCombo();
            return;
        }
        m_stateManager.EnableState(StateGroupType.Character, StateType.Idle);
    }

    private void PlayCombo()
    {
        m_isAttacked = m_isReserved = false;
        Play("attack" + m_currentComboCount);
    }
}
