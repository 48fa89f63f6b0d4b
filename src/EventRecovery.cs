using System.Globalization;
using UnityEngine;

/// <summary>
/// Gives the owner back parameter 1 HP, up to its MaxHP.
/// </summary>
public class EventRecovery : Event
{
    public override void DoEvent(Character owner, string parameter1, string parameter2, string parameter3, int userParameter)
    {
        owner.HP.Value = Mathf.Min(owner.MaxHP.Value, owner.HP.Value + float.Parse(parameter1, CultureInfo.InvariantCulture));
    }
}
