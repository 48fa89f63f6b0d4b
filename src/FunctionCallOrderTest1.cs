using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add FunctionCallOrderTest2 alongside this component.
/// </summary>
[AddComponentMenu("")]
[RequireComponent(typeof(FunctionCallOrderTest2))]
public class FunctionCallOrderTest1 : MonoBehaviour {

	void Awake () 
	{
		Debug.Log("FunctionCallOrderTest1 Awake()");
	}
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("FunctionCallOrderTest1 Start()");
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
