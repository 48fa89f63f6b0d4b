/// <summary>
/// Areas of the map: HotSpot is where the elevator drops; None in an AI row means anywhere.
/// </summary>
public enum ZoneType
{
    None,
    HotSpot,
    Near,
    Far,
    OutOfSight,
}
