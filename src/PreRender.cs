using UnityEngine;

/// <summary>
/// Has only an empty Start, so attaching it adds no behaviour.
/// </summary>
public class PreRender : MonoBehaviour {

	// Use this for initialization
	public void Start () {
	
	}
}
