/*
 * Drives in-app purchases and applies their results to Main's save data. RequestItem starts a
 * purchase, natively on iPhone or through a pay-method message box elsewhere. OnReceiveProvideItem
 * parks the product ID under the ReservedItem preference until ProvideItem credits its cubic
 * count, saves, reports the purchase and notifies the observer. Awake must run first, because it
 * picks the first enabled ItemProductID on the GameObject, and that component supplies the product
 * codes and counts.
 */
using UnityEngine;

public class InAppPurchase : MonoBehaviour {
/// <summary>
/// Marker written under IsConfirmed after the device confirm is sent; any other stored value,
/// including 0 for a missing key, means unconfirmed.
/// </summary>
public const int Confirmed = 1010101010;

	[SerializeField] private string m_nationCode = "KR\0";
	[SerializeField] private ItemProductID m_currentProductID;
	[SerializeField] private Main m_main;

	private Component m_observer; // for callback.

	public ItemProductID ProductID
	{
		get { return m_currentProductID; }
	}

	public string NationCode
	{
		get { return m_nationCode; }
	}

	public Component Observer
	{
		get { return m_observer; }
		set { m_observer = value; }
	}

	public void Awake()
	{
		ItemProductID[] allComponents = gameObject.GetComponents<ItemProductID>();
		foreach(ItemProductID component in allComponents)
		{
			if(component.enabled)
			{
				m_currentProductID = component;
				break;
			}
		}
		m_main = GetComponent<Main>();

		// Platform is tested as a bit flag. Reading with a default and writing the value back
		// keeps any saved ControllerSize, and otherwise stores 1.0 on iPad and 1.2 elsewhere.
		if(0 != (m_currentProductID.platform & Platform.IPad))
		{
			float cacheScale = PlayerPrefs.GetFloat("ControllerSize", 1.0f);
			PlayerPrefs.SetFloat("ControllerSize", cacheScale);
		}
		else
		{
			float cacheScale = PlayerPrefs.GetFloat("ControllerSize", 1.2f);
			PlayerPrefs.SetFloat("ControllerSize", cacheScale);
		}
	}

	public void RequestItem(string productID)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Native API 호출.
			NativeToolkitBinding.purchaseItem(productID, 1);
		}
		else
		{
			GameObject selectTarget = ResourceManager.Instance.RetrieveUI("SelectPayMethodMessageBox");
			selectTarget = Instantiate(selectTarget) as GameObject;
			
			// Stores a 1-based index; an unknown product ID gives -1 from GetProductIndex, so 0.
			SelectPayMethodMessageBox.selectedItemID = ProductID.GetProductIndex(productID) + 1;
		}
	}
	
	public void OpenMarket()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Native API 호출.
			NativeToolkitBinding.openMarket();
		}
	}

	public void CloseMarket()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Native API 호출.
			NativeToolkitBinding.closeMarket();
		}
	}

	public void ProvideItem()
	{
		string reservedItem = PlayerPrefs.GetString("ReservedItem");
		if(reservedItem.Length == 0)
			return;

		// Cleared before the count is checked, so a product ID is credited at most once and an
		// unknown one is dropped as well.
		PlayerPrefs.SetString("ReservedItem", string.Empty);
		
		int count = m_currentProductID.GetCubicCount(reservedItem);
		if(count == 0)
		{
			Debug.Log("Invalid Product ID : " + reservedItem);
			return;
		}

		m_main.Load();
		m_main.SaveProperty.Cubic.Value += count;
		m_main.Save();

		int itemIndex = m_currentProductID.GetProductIndex(reservedItem);
		// The server gets the 1-based product index as a short, so the CubicSet at index 2 sends
		// 3.
		m_main.SendBuyItem(System.Convert.ToInt16(itemIndex + 1), 1);

		if(null != m_observer)
		{
			m_observer.SendMessage("TransactionSucceess");
		}

		reservedItem = "None";
	}

	public void OnReceiveTransactionFailed(string errorCode)
	{
		Debug.Log("Transaction Failed..!");
		Debug.Log("ErrorCode : " + errorCode);

		if(null != m_observer)
		{
			m_observer.SendMessage("TransactionFaild");
		}
	}

	public void OnReceiveReceipt(string receipt)
	{
		Debug.Log("ReceiptCode received");
		m_main.SaveProperty.HasReceipt.Value = 1;
		m_main.Save();
		PlayerPrefs.SetString("ReceiptCode", receipt);
		m_main.SendPayCheck(receipt);
	}

	public void OnReceiveProvideItem(string productID)
	{
		Debug.Log("Provide Product : " + productID);
		
		PlayerPrefs.SetString("ReservedItem", productID);
	}

	public void SetNationCode(string nationCode)
	{
		// Keeps the first two characters and ends the code with a null char, so KRW becomes KR\0;
		// input shorter than two characters makes Substring throw.
		nationCode = nationCode.Substring(0, 2);
		m_nationCode = nationCode;
		m_nationCode += "\0";

		if(null != m_main)
		{
			// 인앱이 끝난 후에 국가코드를 가져오면 다시 Confirm을 해서 문제를 만나게 된다.
			// 그래서 Confirm을 했는지 여부를 확인해서 처리하도록 했다.
			// DeviceConfirm과 GetPrimary를 확인된 후 순차적으로 실행되게 한다.
			int isConfirmed = PlayerPrefs.GetInt("IsConfirmed");
			if(isConfirmed != InAppPurchase.Confirmed)
			{
				Debug.Log("Request Confirm..!");
				m_main.SendDeviceConfirm();
				PlayerPrefs.SetInt("IsConfirmed", InAppPurchase.Confirmed);
			}
			else
			{
				Debug.Log("Already Confirmed..!");
				m_main.SendGetPrimary();
			}
		}
	}

	public void Log(string log)
	{
		Debug.Log(log);
	}

	public void OnResume()
	{
		// A missing Purchasing key reads as 0. When a purchase was left at Start and the logo
		// state is not active, the phase moves to Recover and Main is asked for the cubic count.
		Purchase_Phase purchasePhase = (Purchase_Phase)PlayerPrefs.GetInt("Purchasing");

		if(purchasePhase == Purchase_Phase.Start)
		{
			if(m_main.m_stateManager.IsEnable(StateGroupType.Game, StateType.GameLogo))
			{
				return;
			}
			
			PlayerPrefs.SetInt("Purchasing", (int)Purchase_Phase.Recover);
			m_main.SendGetCubic();
		}
	}
}
