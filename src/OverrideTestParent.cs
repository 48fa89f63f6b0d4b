using UnityEngine;

/// <summary>
/// Base component whose private Start logs a message when Unity runs it.
/// </summary>
public class OverrideTestParent : MonoBehaviour {

	void  Start()
	{
		Debug.Log("OverrideTestParent Start()");
	}
}
