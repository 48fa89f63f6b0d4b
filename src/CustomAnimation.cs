/*
 * Blends each clip named in the inspector list when the object starts, layering all of them on the
 * Animation component.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent( typeof( Animation ) )]
public class CustomAnimation : MonoBehaviour
{
    public List<string> animations;

    // Use this for initialization
    void Start()
    {
        Debug.Log( "Start" );
        foreach( string animation in animations )
        {
            this.animation.Blend( animation );
        }
    }
}
