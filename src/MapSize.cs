/*
 * Publishes this component's map bounds through the static MapRect when Awake runs; the most
 * recently woken instance wins.
 */
using UnityEngine;

public class MapSize : MonoBehaviour {

	public static Rect mapRect;
	
	public float left	= 0.0f;
	public float bottom	= 0.0f;
	public float width	= 0.0f;
	public float height	= 0.0f;
	
	public static Rect MapRect
	{
		get { return mapRect; }
	}
	
	public void Awake()
	{
		mapRect = new Rect( left, bottom, width, height );
	}
}
