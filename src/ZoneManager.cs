using UnityEngine;

/// <summary>
/// The zones of the map around a character, by distance along x: Near (and HotSpot) within
/// NearDistance, Far up to the edge of sight, OutOfSight beyond it.
/// </summary>
public class ZoneManager
{
    private const float NearDistance = 200;
    private const float SightDistance = 480;

    private Character m_owner;

    public ZoneManager(Character owner)
    {
        m_owner = owner;
    }

    public ZoneType GetZone(Vector3 position)
    {
        float distance = Mathf.Abs(position.x - m_owner.transform.position.x);
        return distance <= NearDistance ? ZoneType.Near : distance <= SightDistance ? ZoneType.Far : ZoneType.OutOfSight;
    }

    /// <summary>
    /// A random place of the zone on either side, inside the map.
    /// </summary>
    public Vector3 GetRandomPosition(ZoneType zone)
    {
        float min = ZoneType.Far == zone ? NearDistance : ZoneType.OutOfSight == zone ? SightDistance : 0;
        float max = ZoneType.Far == zone ? SightDistance : min + NearDistance;
        Rect map = MapSize.MapRect;
        Vector3 position = m_owner.transform.position;
        position.x += (0.5f > Random.value ? -1 : 1) * Random.Range(min, max);
        position.z = Random.Range(map.yMin, map.yMax);
        return PositionLimiter.LimitPosition(position, 0, 0);
    }

    public Vector3 GetRandomPositionOutOfSight()
    {
        return GetRandomPosition(ZoneType.OutOfSight);
    }
}
