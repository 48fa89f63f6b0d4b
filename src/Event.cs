using System;

/// <summary>
/// What a skill or a periodic buff does: the class "Event" + the row's event name.
/// </summary>
public abstract class Event
{
    /// <summary>
    /// The event of that name, or null for "None".
    /// </summary>
    public static Event CreateEvent(string name)
    {
        if ("None" == name)
            return null;
        return Activator.CreateInstance(Type.GetType("Event" + name)) as Event;
    }

    public abstract void DoEvent(Character owner, string parameter1, string parameter2, string parameter3, int userParameter);
}
