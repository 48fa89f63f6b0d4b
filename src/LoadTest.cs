/*
 * Only the first Start in the process disables the script, loads the data tables and loads scene
 * 0; the static flag skips this on later instances.
 */
using UnityEngine;


public class LoadTest : MonoBehaviour
{
	private static bool isInitialize = false;
	
	void Start()
	{	
		if(true == isInitialize)
			return;

		// Script Disable
		enabled = false;

		DataTable.LoadTable();
		Application.LoadLevel(0);

		isInitialize = true;
	}
	
	void Update()
	{
	
	}
}
