/// <summary>
/// Two state messages: Enable and Disable.
/// </summary>
public enum StateMessage
{
    Enable,
    Disable,
}
