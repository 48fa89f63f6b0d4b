/*
 * Deactivates its own game object at Start when Genuine.IsGenuine reports true.
 */
using UnityEngine;

public class GenuineDisabler : MonoBehaviour 
{
	
	private void Start()
	{
		if( true == Genuine.IsGenuine )
		{
			GameUtil.SetActiveGameObject ( gameObject, false );
		}
	}
}
