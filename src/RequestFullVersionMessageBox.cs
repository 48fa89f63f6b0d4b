/*
 * Replaces this box with the payment-method box: it sends "DestroySelf" to its own object, then
 * instantiates that popup prefab.
 */
using UnityEngine;

public class RequestFullVersionMessageBox : MonoBehaviour 
{    
    public void RequestPaymentMessageBox()
    {    
        gameObject.SendMessage("DestroySelf");

        GameObject paymentPopup 
            = ResourceManager.Instance.RetrieveUI("SelectPayMethodMessageBox");
    
        Instantiate(paymentPopup);
    }
}
