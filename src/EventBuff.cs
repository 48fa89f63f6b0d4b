/// <summary>
/// Gives the owner the buff named by parameter 1.
/// </summary>
public class EventBuff : Event
{
    public override void DoEvent(Character owner, string parameter1, string parameter2, string parameter3, int userParameter)
    {
        owner.GetComponent<BuffManager>().AddBuff(parameter1);
    }
}
