/*
 * Object effect piece whose Play does nothing and whose Destroy removes its whole GameObject.
 */
using UnityEngine;

public class ElementObject : EffectElement {
    public void Awake()
    {
        m_effectType = EffectElementType.Object;
    }

    public override void Play()
    {
    }

    public override void Destroy()
    {
        Destroy(this.gameObject);
    }
}
