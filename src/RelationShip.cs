/// <summary>
/// Two relations, Friendly and Hostile, valued 0 and 1 in that order.
/// </summary>
public enum RelationShip
{
    Friendly,
    Hostile,
}
