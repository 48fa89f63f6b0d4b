/*
 * Defines its own private Start, which Unity calls instead of the parent's.
 */
using UnityEngine;

public class OverrideTest : OverrideTestParent {

	void  Start()
	{
		Debug.Log("OverrideTest Start()");
	}
}
