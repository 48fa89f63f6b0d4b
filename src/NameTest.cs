using UnityEngine;

[AddComponentMenu("")]
public class NameTest : MonoBehaviour {

	NameTest()
	{
		Debug.Log("NameTest Constructor()");
	}

	void Awake () 
	{
		Debug.Log("NameTest Awake()");
	
		KeyCode k = KeyCode.LeftArrow;
		
		Debug.Log(k.ToString());
	}
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log("NameTest Start()");
		
		Debug.Log(gameObject.name);
		// A component's name is its GameObject's name, so both lines print the same.
		Debug.Log(name);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
