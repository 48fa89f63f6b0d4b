using UnityEngine;

/// <summary>
/// A box of the row's Width x Height x Depth centred on the shape.
/// </summary>
public class TriggerBox : TriggerShape
{
    public override bool IsHit(Bounds bounds)
    {
        return new Bounds(transform.position, new Vector3(Property.Width, Property.Height, Property.Depth)).Intersects(bounds);
    }
}
