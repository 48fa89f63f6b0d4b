/*
 * Lets the player pick between two external payment pages for the item in the static
 * selectedItemID, which other code sets; -1 means no item, and both methods then do nothing. Each
 * method stores the same purchase category under the "Purchasing" PlayerPrefs key. It then opens a
 * page whose query carries the platform ID from InAppPurchase's ProductID, the device's unique
 * identifier and the item ID, and destroys this box. The two methods differ only in the paytype
 * value and one log line.
 */
using UnityEngine;

public class SelectPayMethodMessageBox : MonoBehaviour 
{
    public static int selectedItemID = -1;
    
    public void OpenDanalPaymentPage()
    {
        if(selectedItemID == -1)        // no id
            return;
            
        InAppPurchase inAppPurchase 
            = GameObject.Find("GameApplication").GetComponent<InAppPurchase>();
            
        Debug.Log("SelectedItemID : " + selectedItemID);    
        PlayerPrefs.SetInt("Purchasing", (int)PurchaseCategory.Danal);

        string address = string.Format(
        "https://payment.example/default.aspx?gameid=0007&platform={0}&deviceid={1}&itemid={2}&paytype=1",
                inAppPurchase.ProductID.platformID, SystemInfo.deviceUniqueIdentifier, (int)selectedItemID);
            
             
        Application.OpenURL(address);
        
        Destroy(gameObject);
    }
    public void OpenGiftCardPaymentPage()
    {
        if(selectedItemID == -1)        // no id
            return;
            
        InAppPurchase inAppPurchase 
            = GameObject.Find("GameApplication").GetComponent<InAppPurchase>();
            
        PlayerPrefs.SetInt("Purchasing", (int)PurchaseCategory.Danal);
        
        string address = string.Format(
        "https://payment.example/default.aspx?gameid=0007&platform={0}&deviceid={1}&itemid={2}&paytype=2",
                inAppPurchase.ProductID.platformID, SystemInfo.deviceUniqueIdentifier, (int)selectedItemID);
        
        Application.OpenURL(address);
        
        Destroy(gameObject);
    }
}
