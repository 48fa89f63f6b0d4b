/*
 * Spawns and removes named effect pieces under this object. Each Play method builds a name from
 * the object's name, a kind and a suffix, clones the matching prefab from m_ownedEffects and
 * starts it. Each Stop method finds the live clone by that name and destroys it. Non-sound clones
 * are tracked in m_effectList with this Effect as owner and report back through OnDislabeCallback
 * when disabled. After RequestDestroy no new effects start, and Update removes the GameObject once
 * the reports match the tracked count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Holoville.HOTween;

[RequireComponent(typeof(Animation))]
public class Effect : MonoBehaviour {
    public static string EffectPath = "Resources/Effects/";
    private static string EffectResourcePath = "Resources/Effects/Element/";

    [SerializeField]
    List<GameObject> m_ownedEffects = new List<GameObject>();
    [SerializeField]    
    List<EffectElement> m_effectList = new List<EffectElement>();
    [SerializeField]    
    List<EffectElement> m_destroyedEffectList = new List<EffectElement>();

    private int IsPlaySound;

	bool m_isReserveToDestroy;

    public void Awake() { 
        // PlayerPrefs.GetInt returns 0 for a key that was never saved, so sound stays off until a
        // non-zero value is stored. The value is read only once, in Awake.
        IsPlaySound = PlayerPrefs.GetInt("Sound");
    }

    public void PlayParticle(string suffix) { 
        string effectName = string.Format("{0}_particle_{1:2d}", name, suffix);
        PlayEffect(effectName);
    }

    public void PlaySound(string suffix)
    {
        // 사운드가 Off되어 있다면, 사운드는 채생하지 않는다.
        if (IsPlaySound == 0) return;

        string effectName = string.Format("{0}_sound_{1:2d}", name, suffix);
        PlayEffect(effectName);
    }

    public void PlayTrail(string suffix) { 
        string effectName = string.Format("{0}_trail_{1:2d}", name, suffix);
        PlayEffect(effectName);
    }

    public void PlayObjectEffect(string suffix) {
        string effectName = string.Format("{0}_object_{1:2d}", name, suffix);
        PlayEffect(effectName);
    }



    public void StopParticle(string suffix) {
        string effectName = string.Format("{0}_particle_{1:2d}", name, suffix);
        StopEffect(effectName);
    }

    public void StopSound(string suffix) {
        string effectName = string.Format("{0}_sound_{1:2d}", name, suffix);
        StopEffect(effectName);
    }

    public void StopTrail(string suffix) { 
        string effectName = string.Format("{0}_trail_{1:2d}", name, suffix);
        StopEffect(effectName);
    }

    public void StopObjectEffect(string suffix) { 
        string effectName = string.Format("{0}_object_{1:2d}", name, suffix);
        StopEffect(effectName);
    }

    private void PlayEffect(string effectName)
    {
		if(m_isReserveToDestroy) return;
		
        // Unknown names are ignored, so a Play call for an effect this object does not own does
        // nothing.
        GameObject origin = m_ownedEffects.Find((GameObject rhs) => { return rhs.name == effectName; });
        if (null == origin) return;

        GameObject particle = Instantiate(origin) as GameObject;
        // Assigning transform.parent keeps the world pose, so the prefab's local position and
        // rotation are saved first and reapplied relative to this object.
        Vector3 tempVec = particle.transform.localPosition;
        Quaternion tempRot = particle.transform.localRotation;

        particle.transform.parent = this.transform;

        particle.transform.localPosition = tempVec;
        particle.transform.localRotation = tempRot;

        // Instantiate names the copy with a "(Clone)" suffix; renaming it lets StopEffect find it
        // by the same name.
        particle.name = effectName;
        EffectElement element = particle.GetComponent<EffectElement>();
        element.Play();

        // Sound elements return here with no owner and no list entry, so they never count toward
        // the destroy check in Update.
        if (element.m_effectType == EffectElementType.Sound) return;

        element.Owner = this;
        m_effectList.Add(element);        
    }

    private void StopEffect(string effectName)
    {
        EffectElement element = m_effectList.Find((EffectElement rhs) => { return rhs.name == effectName; });
        if (null == element) return;

        // A stopped element leaves the list and no longer reports, so a later stop finds the newer
        // instance and the destroy count in Update still matches.
        m_effectList.Remove(element);
        element.Owner = null;
        element.Destroy();

        return;
    }

    public void RequestDestroy()
    {
		// Repeated calls return here, so elements are destroyed only once. The flag also stops
		// PlayEffect from adding new elements.
		if(m_isReserveToDestroy) return;
		
        foreach (EffectElement element in m_effectList)
        {
            if (null == element) continue;
            element.Destroy();
        }

		m_isReserveToDestroy = true;
    }

    public void Update()
    {
        // Example: with three tracked elements, the object is destroyed on the first Update after
        // the third OnDisable report. With none tracked, it is destroyed on the next Update.
        if (m_isReserveToDestroy && m_destroyedEffectList.Count == m_effectList.Count)
        {
            Destroy(this.gameObject);
        }        
    }

    public void OnDislabeCallback(EffectElement element)
    {
        m_destroyedEffectList.Add(element);
    }
}
