/*
 * Four public arrow-key methods, each of which only logs its own name when called.
 */
using UnityEngine;

public class WeldatoKeyTest : MonoBehaviour {

	public void DownArrowDown()
	{
		Debug.Log("WeldatoKeyTest DownArrowDown() is called..!");
	}

	public void UpArrowDown()
	{
		Debug.Log("WeldatoKeyTest UpArrowDown() is called..!");
	}

	public void LeftArrowDown()
	{
		Debug.Log("WeldatoKeyTest LeftArrowDown() is called..!");
	}

	public void RightArrowDown()
	{
		Debug.Log("WeldatoKeyTest RightArrowDown() is called..!");
	}
}
