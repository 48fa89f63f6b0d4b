using UnityEngine;

/// <summary>
/// Keeps positions inside the map (MapSize.MapRect on x and z); as a component it keeps its
/// character's collider inside.
/// </summary>
public class PositionLimiter : MonoBehaviour
{
    public static Vector3 LimitPosition(Vector3 position, float extentX, float extentZ)
    {
        Rect map = MapSize.MapRect;
        position.x = Mathf.Clamp(position.x, map.xMin + extentX, map.xMax - extentX);
        position.z = Mathf.Clamp(position.z, map.yMin + extentZ, map.yMax - extentZ);
        return position;
    }

    public void Update()
    {
        Vector3 extents = collider.bounds.extents;
        transform.position = LimitPosition(transform.position, extents.x, extents.z);
    }
}
