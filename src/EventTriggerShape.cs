using System.Globalization;

/// <summary>
/// Spawns the shape named by parameter 1 from the owner, for its attack power x parameter 2.
/// </summary>
public class EventTriggerShape : Event
{
    public override void DoEvent(Character owner, string parameter1, string parameter2, string parameter3, int userParameter)
    {
        float damage = GameUtil.GetDamage(owner, float.Parse(parameter2, CultureInfo.InvariantCulture));
        GameObjectGenerator.Instance.GenerateTriggerShape(owner.transform, parameter1, owner.Collider.bounds.size, damage);
    }
}
