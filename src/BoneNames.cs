/*
 * Component that only stores an editable array of bone name strings.
 */
using UnityEngine;

public class BoneNames : MonoBehaviour {
	public string[] boneNames;
}
