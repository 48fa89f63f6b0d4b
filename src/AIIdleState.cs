using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The AI's default state. While its character is free it picks, every interval, one behaviour of
/// its AI set whose AI row's conditions hold, by the set's probabilities, and carries out the row's
/// Action: "Move" (the approach state), "Attack", "Skill" (the skill named by Parameter) or "Idle"
/// (waits Parameter seconds).
/// Condition values left out of a row (0, or the enum's first value) always hold; a "Move" row's
/// distance also holds while the target is off its line, out of the first blow's reach along z.
/// </summary>
public class AIIdleState : State
{
    public float m_interval = 1;

    private float m_thinkTime;
    private Dictionary<int, int> m_useCounts = new Dictionary<int, int>();
    private Dictionary<int, float> m_useTimes = new Dictionary<int, float>();

    public void Update()
    {
        m_thinkTime -= Time.deltaTime;
        Character character = GetComponent<Character>();
        Character target = FindTarget(character);
        if (0 < m_thinkTime || null == target || !GetComponent<StateController>().IsFree())
            return;
        m_thinkTime = m_interval;

        List<AIBehaviorData> behaviors = new List<AIBehaviorData>();
        float total = 0;
        foreach (AIBehaviorData behavior in Table<AISetProperty>.GetProperty(character.Property.AISet).GetBehaviorList())
        {
            if (IsSatisfied(Table<AIProperty>.GetProperty(behavior.name), character, target))
            {
                behaviors.Add(behavior);
                total += behavior.probablity;
            }
        }

        float pick = Random.Range(0f, total);
        for (int i = 0; i < behaviors.Count; ++i)
        {
            pick -= behaviors[i].probablity;
            if (0 >= pick || behaviors.Count - 1 == i)
            {
                Execute(Table<AIProperty>.GetProperty(behaviors[i].name), character, target);
                return;
            }
        }
    }

    private void Execute(AIProperty ai, Character character, Character target)
    {
        int count;
        m_useCounts.TryGetValue(ai.ID, out count);
        m_useCounts[ai.ID] = count + 1;
        m_useTimes[ai.ID] = Time.time;
        character.SetDirection(target.transform.position.x < transform.position.x ? Direction.Left : Direction.Right);

        if ("Move" == ai.Action)
            m_stateManager.EnableState(StateGroupType.AI, StateType.AIApproach);
        else if ("Attack" == ai.Action)
            m_stateManager.EnableState(StateGroupType.Character, StateType.Attack);
        else if ("Skill" == ai.Action)
            (m_stateManager.GetState(StateGroupType.Character, StateType.Skill) as SkillState).Use(Table<SkillProperty>.GetProperty(ai.Parameter));
        else if ("Idle" == ai.Action)
            m_thinkTime = float.Parse(ai.Parameter, CultureInfo.InvariantCulture);
    }

    private bool IsSatisfied(AIProperty ai, Character character, Character target)
    {
        int count;
        float time;
        State targetState = target.StateManager.GetCurrentState(StateGroupType.Character);
        return (0 == ai.MyHPLess || character.HP.Value < character.MaxHP.Value * ai.MyHPLess)
            && (0 == ai.TargetHPLess || target.HP.Value < target.MaxHP.Value * ai.TargetHPLess)
            && (default(ZoneType) == ai.ZoneOfMine || target.ZoneManager.GetZone(transform.position) == ai.ZoneOfMine)
            && (default(ZoneType) == ai.ZoneOfTarget || character.ZoneManager.GetZone(target.transform.position) == ai.ZoneOfTarget)
            && (0 == ai.LeftSPGreater || character.SkillPoint.Value > ai.LeftSPGreater)
            && (GameUtil.GetDistanceX(transform, target.transform) > ai.DistanceGreater || ("Move" == ai.Action && IsOffTheLine(character, target)))
            && (0 == ai.UseCount || !m_useCounts.TryGetValue(ai.ID, out count) || count < ai.UseCount)
            && (0 == ai.CoolTime || !m_useTimes.TryGetValue(ai.ID, out time) || Time.time - time >= ai.CoolTime)
            && (default(StateType) == ai.StateInRecord || (null != targetState && targetState.StateType == ai.StateInRecord))
            && (default(StateType) == ai.MyStateName || character.StateManager.IsEnable(StateGroupType.Character, ai.MyStateName));
    }

    /// <summary>
    /// Whether the target stands along z out of the reach of the character's first blow.
    /// </summary>
    private static bool IsOffTheLine(Character character, Character target)
    {
        TriggerShapeProperty shape = Table<TriggerShapeProperty>.GetProperty(character.WeaponTypeProperty.GetDamageData(1).shape);
        return Mathf.Abs(character.transform.position.z - target.transform.position.z) > (shape.Depth + target.Collider.bounds.size.z) / 2;
    }

    /// <summary>
    /// The nearest living character of the other side.
    /// </summary>
    public static Character FindTarget(Character character)
    {
        Character target = null;
        foreach (Character other in World.Instance.m_characterList)
        {
            if (!other.gameObject.active || other.RelationShip == character.RelationShip || 0 >= other.HP.Value)
                continue;
            if (null == target || GameUtil.GetDistanceX(character.transform, other.transform) < GameUtil.GetDistanceX(character.transform, target.transform))
                target = other;
        }
        return target;
    }
}
