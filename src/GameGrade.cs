/*
 * Shows this object's mesh only when the purchase product's platform flags include
 * Platform.Domestic, and hides it otherwise.
 */
using UnityEngine;

public class GameGrade : MonoBehaviour
{
	void Start()
	{ 
		InAppPurchase inAppPurchase = GameObject.Find("GameApplication").GetComponent<InAppPurchase>(); 

		if(0 != (inAppPurchase.ProductID.platform & Platform.Domestic))
			gameObject.GetComponent<MeshRenderer>().enabled = true;
		else
			gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
}
