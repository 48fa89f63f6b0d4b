using UnityEngine;

/// <summary>
/// Sells cubic sets: each button requests one product of the game's ItemProductID, with this box
/// as the purchase's observer. Closing goes through the shop, which holds the open box.
/// </summary>
public class CubicMessageBox : MonoBehaviour
{
    private GameShop m_target;

    public GameShop Target
    {
        get { return m_target; }
        set { m_target = value; }
    }

    public void RequestCubicSet1() { RequestCubicSet(0); }
    public void RequestCubicSet2() { RequestCubicSet(1); }
    public void RequestCubicSet3() { RequestCubicSet(2); }
    public void RequestCubicSet4() { RequestCubicSet(3); }

    private void RequestCubicSet(int index)
    {
        InAppPurchase inAppPurchase = GameObject.Find("GameApplication").GetComponent<InAppPurchase>();
        inAppPurchase.Observer = this;
        inAppPurchase.RequestItem(inAppPurchase.ProductID.GetProductID(index));
    }

    public void Close()
    {
        m_target.CloseCubicMessageBox();
    }

    // Answers of the purchase, sent to its observer.
    public void TransactionSucceess()
    {
        Close();
    }
    public void TransactionFaild()
    {
    }
}
