/*
 * Handles incoming packets for a Main object. OnPacket splits each packet into a fixed-size header
 * and a payload, decodes the payload with the key from the header, reads a 16-bit ID from its
 * first two bytes and dispatches on it. A negated ID is the failure reply to the request with the
 * positive ID. Handlers log, update saved state through Main and usually disconnect. Some send the
 * next request instead: confirm leads to get-primary and then to a pay check, and get-cubic leads
 * to set-cubic-log and then to buy-item.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net.Sockets;
using Network;

public class LoDPacketProcessor : IPacketProcessor
{
	/// <summary>
	/// Gives the handlers the client connections, the saved properties and the methods that send
	/// requests.
	/// </summary>
	Main m_main;

	/// <summary>
	/// Ranking board created on the first ranking reply and reused for later pages.
	/// </summary>
	GameObject m_rankingBoardObject;

    public LoDPacketProcessor(Main main)
    {
		m_main = main;
    }
	
	/// <summary>
	/// The stream must hold at least packetSize bytes, and packetSize must leave at least two
	/// payload bytes after the header; otherwise the copy or ToInt16 throws. Returns true for every
	/// ID, including unknown ones.
	/// </summary>
	public bool OnPacket(byte[] stream, int packetSize)
	{
		byte[] headerStream = new byte[LoDPacketHeader.HeaderSize];
		System.Buffer.BlockCopy(stream, 0, headerStream, 0, LoDPacketHeader.HeaderSize);
		
		LoDPacketHeader header = new LoDPacketHeader();
		header.DerializeHeader(headerStream);
		
		// The payload is everything after the header; e.g. if the header were 10 bytes, a 40-byte
		// packet would give a 30-byte payload.
		int size = packetSize - LoDPacketHeader.HeaderSize;
		byte[] payload = new byte[size];
		System.Buffer.BlockCopy(stream, LoDPacketHeader.HeaderSize, payload, 0, size);
		// Decoding runs before the ID is read, so the ID and the fields the handlers read come
		// from the payload as it stands after this call.
		Weldato.Security.RC4DeCode(payload, 0, size, header.cipherKey);
			   	
		// The handlers receive the whole payload, so their deserializers start at the ID bytes.
		Int16 packetID = BitConverter.ToInt16(payload, 0);
		Debug.Log("Packet Received.. ID : " + packetID);

		// IDs that are not listed fall through to the default case and are ignored.
		switch (packetID)
		{
		case -PacketID.IDHP_T_LODDEVICECONFIRM:
			OnReceiveConfirmFail();
			break;
		case PacketID.IDHP_T_LODDEVICECONFIRM:
			OnReceiveConfirm();
			break;
		case PacketID.IDHP_T_GETPRIMARY:
			OnReceiveGetPrimary(payload);
			break;
		case 10100:
			OnReceiveCheckPaySuccess(payload);
			break;
		case -10100:
			OnReceiveCheckPayFailed(payload);
			break;
		case 2012:
			OnReceiveGetCubicSuccess(payload);
			break;
		case -2012:
			OnReceiveGetCubicFail(payload);
			break;
		case 2022:
			OnReceiveSetCubicSuccess(payload);
			break;
		case -2022:
			OnReceiveSetCubicFail(payload);
			break;
		
		case PacketID.IDHP_T_LODGETRANKING:
			OnReceiveRanking(payload);
			break;
		case -PacketID.IDHP_T_LODGETRANKING:
			OnReceiveRankingFail(payload);
			break;
		case PacketID.IDHP_T_LODSETRANKING:
			OnReceiveSetRanking();
			break;
		case -PacketID.IDHP_T_LODSETRANKING:
			OnReceiveSetRankingFail();
			break;
		case 2003:
			OnReceiveBuyItem();
			break;
		case -2003:
			OnReceiveBuyItemFail();
			break;
		default:
			break;
			
		}
		
		return true;
	}
	
	public void OnReceiveRanking(byte[] data)
	{
		Debug.Log("Success GetRanking");
		SC_AcquireRank packet = new SC_AcquireRank();
		packet.Derialize(data);
		
		// The game server connection closes as soon as the reply is read, before any UI work.
		m_main.Client.GameServer.Disconnect();

		// The board is created once and placed under the HUD object, keeping the prefab's local
		// position and forcing unit scale.
		if (null == m_rankingBoardObject)
		{
			GameObject rankingBoardPrefab = ResourceManager.Instance.RetrieveUI("RankingBoard");
			m_rankingBoardObject = GameObject.Instantiate(rankingBoardPrefab) as GameObject;
			GameObject hud = GameObject.Find("HUD");
			// Assigning transform.parent keeps the world position, so the local position is saved
			// first and restored after reparenting.
			Vector3 pos = m_rankingBoardObject.transform.localPosition;
			m_rankingBoardObject.transform.parent = hud.transform;
			m_rankingBoardObject.transform.localPosition = pos;
			m_rankingBoardObject.transform.localScale = Vector3.one;
		}
		
		RankingBoard rankingBoard = m_rankingBoardObject.GetComponent<RankingBoard>();
		rankingBoard.SetRanking(packet.totalCount, packet.resultList);
		// Later page requests from the board go through Main.SendRequestRank.
		rankingBoard.PageRequester = m_main.SendRequestRank;
		
	}
	
	public void OnReceiveRankingFail(byte[] data)
	{
		Debug.Log("Fail GetRanking");
		m_main.Client.GameServer.Disconnect();
		
	}
	
	public void OnReceiveSetRanking()
	{
		Debug.Log("Success SetRanking");
		m_main.Client.GameServer.Disconnect();
	}
	
	public void OnReceiveSetRankingFail()
	{
		Debug.Log("Fail SetRanking");
		m_main.Client.GameServer.Disconnect();
	}
	
	public void OnReceiveBuyItem()
	{
		Debug.Log("Success BuyItem");
		m_main.Client.GameServer.Disconnect();
	}
	
	public void OnReceiveBuyItemFail()
	{
		Debug.Log("Fail BuyItem");
		m_main.Client.GameServer.Disconnect();
	}

	/// <summary>
	/// A successful confirm keeps the connection open and sends get-primary; OnReceiveGetPrimary
	/// handles the reply.
	/// </summary>
	public void OnReceiveConfirm()
	{
		Debug.Log("Success Confirm");

		m_main.SendGetPrimary();
	}

	public void OnReceiveConfirmFail()
	{
		Debug.Log("Fail Confirm");
		
		m_main.Client.GameServer.Disconnect();
	}

	/// <summary>
	/// After the primary page opens and saved data loads, an iPhone build with a pending receipt
	/// resends the stored receipt code for checking. This happens only when both the reserved item
	/// name and the receipt code are nonempty in PlayerPrefs.
	/// </summary>
	public void OnReceiveGetPrimary(byte[] data)
	{
		SC_GetPrimary sc_getprimary = new SC_GetPrimary();
		sc_getprimary.Derialize(data);
		
		m_main.Client.GameServer.Disconnect();
		
		m_main.OpenWeldatoPrimaryPage(sc_getprimary.eventIndex);
		m_main.Load();
		
		if (1 == m_main.SaveProperty.HasReceipt.Value	
				&& Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string itemName = PlayerPrefs.GetString("ReservedItem");
			if (itemName.Length == 0)
				return;
			
			string receiptCode = PlayerPrefs.GetString("ReceiptCode");
			if (receiptCode.Length == 0)
				return;
			
			m_main.SendPayCheck(receiptCode);
		}
	}

	/// <summary>
	/// The success payload is not deserialized. The early return on a cleared receipt flag means a
	/// repeated success reply does not provide the item twice. Otherwise the item is provided, the
	/// pay server is closed and the receipt flag and code are cleared.
	/// </summary>
	public void OnReceiveCheckPaySuccess(byte[] data)
	{
		SC_CheckPaySuccess sc_checkpaysuccess = new SC_CheckPaySuccess();
		
		Debug.Log("Pay Check Success..!");
		
		if (0 == m_main.SaveProperty.HasReceipt.Value)
			return;
		
		InAppPurchase cs_inapppurchase = m_main.GetComponent<InAppPurchase>();
		cs_inapppurchase.ProvideItem();
		
		m_main.Client.PayServer.Disconnect();
		
		m_main.Load();
		m_main.SaveProperty.HasReceipt.Value = 0;
		m_main.Save();
		
		PlayerPrefs.SetString("ReceiptCode", string.Empty);
	}
	
	/// <summary>
	/// Clears the pending receipt just as a success does, so the HasReceipt check in
	/// OnReceiveGetPrimary will not resend it.
	/// </summary>
	public void OnReceiveCheckPayFailed(byte[] data)
	{
		SC_CheckPayError sc_checkpaysuccess = new SC_CheckPayError();
		sc_checkpaysuccess.Derialize(data);
		
		Debug.Log("Pay Check Failed..!");
		Debug.Log("Error Code " + sc_checkpaysuccess.errorCode);
		
		m_main.Client.PayServer.Disconnect();
		
		m_main.Load();
		m_main.SaveProperty.HasReceipt.Value = 0;
		m_main.Save();
		
		PlayerPrefs.SetString("ReceiptCode", string.Empty);
	}

	/// <summary>
	/// A nonzero count is added to the saved Cubic total, Purchasing is set to 6 and the log
	/// request follows on the same connection. A zero count only disconnects.
	/// </summary>
	public void OnReceiveGetCubicSuccess(byte[] data)
	{
		Debug.Log("GetCubic Success");

		SC_GetCubicSuccess sc_getcubicsuccess = new SC_GetCubicSuccess();
		sc_getcubicsuccess.Derialize(data);

		if (0 != sc_getcubicsuccess.cubicCount)
		{
			GameObject resourceObject = ResourceManager.Instance.RetrieveUI("PurchaseDoneMessageBox");

			GameObject.Instantiate(resourceObject);

			m_main.Load();
			m_main.SaveProperty.Cubic.Value += sc_getcubicsuccess.cubicCount;
			m_main.Save();

			// Purchasing stays 6 until either set-cubic-log reply resets it to 0.
			PlayerPrefs.SetInt("Purchasing", 6);
			m_main.SendSetCubicLog();
		}
		else
			m_main.Client.GameServer.Disconnect();
	}
	
	/// <summary>
	/// Resets Purchasing and disconnects; the saved Cubic total is left unchanged.
	/// </summary>
	public void OnReceiveGetCubicFail(byte[] data)
	{
		Debug.Log("GetCubic Failed");

		SC_GetCubicFail sc_getcubicfail = new SC_GetCubicFail();
		sc_getcubicfail.Derialize(data);

		PlayerPrefs.SetInt("Purchasing", 0);
		m_main.Client.GameServer.Disconnect();
	}
	
	/// <summary>
	/// Continues the chain by buying the item ID held statically in SelectPayMethodMessageBox,
	/// narrowed to short.
	/// </summary>
	public void OnReceiveSetCubicSuccess(byte[] data)
	{
		SC_SetCubicLogSuccess sc_setcubiclogsuccess = new SC_SetCubicLogSuccess();
		sc_setcubiclogsuccess.Derialize(data);
		
		Debug.Log("SetCubicLog Success");
		PlayerPrefs.SetInt("Purchasing", 0);
		
		m_main.SendBuyItem((short)SelectPayMethodMessageBox.selectedItemID, 1);
	}

	public void OnReceiveSetCubicFail(byte[] data)
	{
		SC_SetCubicLogFail sc_setcubiclogfail = new SC_SetCubicLogFail();
		sc_setcubiclogfail.Derialize(data);
		
		Debug.Log("SetCubicLog Failed");
		
		PlayerPrefs.SetInt("Purchasing", 0);
		m_main.Client.GameServer.Disconnect();
	}
}
