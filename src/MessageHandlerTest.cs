/*
 * Adds four components that each define ProcessMessage, then calls that method by name with
 * SendMessage, first on the game object and then on one component.
 */
using UnityEngine;

public class MessageHandlerTest : MonoBehaviour {

	// Use this for initialization
	public void Start () 
	{
		AAA aaa = gameObject.AddComponent<AAA>();
		gameObject.AddComponent<BBB>();
		gameObject.AddComponent<CCC>();
		gameObject.AddComponent<DDD>();
		
		gameObject.SendMessage("ProcessMessage");
		// Component.SendMessage also reaches every script on the same game object, so all four
		// handlers run again, not only AAA's.
		aaa.SendMessage("ProcessMessage");
	}
}

public class AAA : MonoBehaviour
{
	public void ProcessMessage()
	{
		Debug.Log("called ProcessMessage of AAA");
	}
}
public class BBB : MonoBehaviour
{
	public void ProcessMessage()
	{
		Debug.Log("called ProcessMessage of BBB");
	}
}
public class CCC : MonoBehaviour
{
	public void ProcessMessage()
	{
		Debug.Log("called ProcessMessage of CCC");
	}
}
public class DDD : MonoBehaviour
{
	public void ProcessMessage()
	{
		Debug.Log("called ProcessMessage of DDD");
	}
}
