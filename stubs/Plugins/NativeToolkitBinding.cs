// Stand-in for the native store toolkit of the phone (iOS only): no store is reached. A purchase answers
// unpaid (OnReceiveTransactionFailed to the "GameApplication" object) unless a test's own call sets
// PayNextPurchase, when it answers as the device does after a paid purchase: OnReceiveProvideItem, then
// OnReceiveReceipt. The market and web view calls print what they open.
using UnityEngine;

public static class NativeToolkitBinding
{
	/// <summary>Set by a test: the next purchase pays.</summary>
	public static bool PayNextPurchase;

	public static void purchaseItem(string productID, int quantity)
	{
		GameObject application = GameObject.Find("GameApplication");
		if (!PayNextPurchase)
		{
			application.SendMessage("OnReceiveTransactionFailed", "PaymentCancelled");
			return;
		}
		PayNextPurchase = false;
		application.SendMessage("OnReceiveProvideItem", productID);
		application.SendMessage("OnReceiveReceipt", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("receipt:" + productID)));
	}

	public static void openMarket() { System.Console.WriteLine("NativeToolkit: open market"); }
	public static void closeMarket() { System.Console.WriteLine("NativeToolkit: close market"); }
	public static void openWebView(string url, float x, float y, float width, float height, bool showControls)
	{
		System.Console.WriteLine(string.Format("NativeToolkit: open web view {0} at {1},{2} size {3}x{4}", url, x, y, width, height));
	}
}
