/*
 * Deactivates its own object at Start unless the product ID of the GameApplication's InAppPurchase
 * has the Platform.Global bit set.
 */
using UnityEngine;

public class GlobalDisabler : MonoBehaviour 
{
	
	private void Start()
	{
		InAppPurchase inAppPurchase = GameObject.Find("GameApplication").GetComponent<InAppPurchase>();
		if( 0 == (inAppPurchase.ProductID.platform & Platform.Global) )
		{
			GameUtil.SetActiveGameObject ( gameObject, false );
		}
	}
}
