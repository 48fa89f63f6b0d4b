using UnityEngine;

[AddComponentMenu("")]
public class FunctionCallOrderTest2 : MonoBehaviour {
	
	/// <summary>
	/// Logs let Awake/Start order be compared against FunctionCallOrderTest1 in the console.
	/// </summary>
	void Awake () 
	{
		Debug.Log("FunctionCallOrderTest2 Awake()");
	}
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("FunctionCallOrderTest2 Start()");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
