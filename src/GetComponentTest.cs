using UnityEngine;

public class GetComponentTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InputTest[] rootInputTestScripts = gameObject.GetComponents<InputTest>();
		// GetComponentsInChildren also includes this object's own components, so this count is
		// never below the root count.
		InputTest[] childInputTestScripts = gameObject.GetComponentsInChildren<InputTest>();

		Debug.Log(string.Format("root transform Count : {0}", rootInputTestScripts.Length));
		Debug.Log(string.Format("children transform Count : {0}", childInputTestScripts.Length));

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
