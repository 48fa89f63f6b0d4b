using UnityEngine;

public class LogTransform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Logs world position every frame.
		Debug.Log(string.Format("Position x {0} y {1} z {2}", 
		                        transform.position.x, 
		                        transform.position.y, 
		                        transform.position.z));
	}
}
