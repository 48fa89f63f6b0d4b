/*
 * Deactivates its own GameObject at start when the purchase product's platform flags lack the
 * Domestic bit.
 */
using UnityEngine;

public class DomesticDisabler : MonoBehaviour
{
    void Start()
    {
        InAppPurchase iap = GameObject.Find("GameApplication").GetComponent<InAppPurchase>();
        if ((iap.ProductID.platform & Platform.Domestic) == 0)
        {
            GameUtil.SetActiveGameObject(gameObject, false);
        }
    }
}
