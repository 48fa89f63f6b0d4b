/*
 * Runs the game against a local server object on loopback ports and checks what each exchange
 * leaves in Host.Log, PlayerPrefs, the save and the scene. StartWithServer picks two free ports,
 * starts the game and points the GameServer and PayServer connections at them before Main.Load.
 * Dispose stops the server and drops both connections before the base cleanup. Most tests wait
 * with Until, which steps frames so the client can read answers. Some accept raw connections with
 * their own TcpListener to send hand-built answers or reset the peer. The Parser tests feed a
 * ClientNetService directly and record packet ids through Recorder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Weldato.Network;
using Xunit;

public class NetworkTests : GameTest
{
	/// <summary>
	/// Null unless StartWithServer ran; Dispose checks it and m_main before using them.
	/// </summary>
	private StandInServer m_server;
	private Main m_main;
	private InAppPurchase m_iap;

	/// <summary>The game with its Client pointed at a stand-in server on free loopback ports.</summary>
	private void StartWithServer(bool running = true)
	{
		int gamePort = FreePort(), payPort = FreePort();
		m_server = new StandInServer(gamePort, payPort);
		// With running false nothing listens, so a test can bind its own TcpListener on the game
		// port or watch every send fail.
		if (running)
			m_server.Start();
		m_main = StartGame();
		m_main.Client.GameServer.m_port = gamePort;
		m_main.Client.PayServer.m_port = payPort;
		m_iap = m_main.GetComponent<InAppPurchase>();
		// Load runs only after both ports are set, so whatever it sends goes to the test ports.
		m_main.Load();
	}

	public override void Dispose()
	{
		if (null != m_server)
			m_server.Stop();
		if (null != m_main)
		{
			m_main.Client.GameServer.Disconnect();
			m_main.Client.PayServer.Disconnect();
		}
		base.Dispose();
	}

	private static int FreePort()
	{
		// Port 0 makes the OS pick a free port. The listener is stopped at once so the caller can
		// bind that number.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>Steps frames until the condition holds, for at most about two seconds.</summary>
	private static bool Until(Func<bool> condition)
	{
		// 200 tries with a 10 ms sleep each, plus the frame time, make up the roughly two seconds.
		// The condition is checked once more on return, so a success on the last frame still
		// counts.
		for (int i = 0; i < 200 && !condition(); ++i)
		{
			Host.Step();
			Thread.Sleep(10);
		}
		return condition();
	}

	private static bool Logged(string line)
	{
		return Host.Log.Contains(line);
	}

	/// <summary>An answer as the servers send it: size, key, then the RC4-coded id and fields.</summary>
	private static byte[] Answer(short id, params byte[] fields)
	{
		// Example: Answer(9002) has a 2-byte payload, the id, coded in place with the fixed key.
		// The result is 4 size bytes holding 6, then the 4 key bytes, then the 2 coded bytes: 10
		// bytes in all. The size counts the key and payload but not itself.
		byte[] payload = BitConverter.GetBytes(id).Concat(fields).ToArray();
		byte[] key = { 11, 22, 33, 44 };
		Weldato.Security.RC4EnCode(payload, 0, payload.Length, key);
		return BitConverter.GetBytes(payload.Length + 4).Concat(key).Concat(payload).ToArray();
	}

	/// <summary>
	/// Hears the two purchase results by method name. A test makes it InAppPurchase.Observer and
	/// reads m_heard.
	/// </summary>
	private class Observer : MonoBehaviour
	{
		public List<string> m_heard = new List<string>();
		void TransactionSucceess() { m_heard.Add("succeeded"); }
		void TransactionFaild() { m_heard.Add("failed"); }
	}

	[Fact]
	public void DeviceConfirm_FirstRunConfirmsThenAsksThePrimary_LaterRunsAskThePrimaryAtOnce()
	{
		StartWithServer();
		// The number of "Send Primary" lines counts finished runs. The disconnect check makes sure
		// each exchange is over before the next run starts.
		Func<int, bool> primaryAnswered = runs => Host.Log.Count(l => l == "Send Primary") == runs && !m_main.Client.GameServer.IsConnected;

		// First run: the device is not yet confirmed, so a confirm request goes first and the
		// primary request follows. IsConfirmed ends at Confirmed, and no page opens because
		// EventIndex is not set.
		m_iap.SetNationCode("KR");
		Assert.True(Until(() => primaryAnswered(1)));
		Assert.True(Logged("Request Confirm..!") && Logged("Success Confirm"));
		Assert.Equal(InAppPurchase.Confirmed, PlayerPrefs.GetInt("IsConfirmed"));
		Assert.Empty(Host.OpenedUrls);

		// A page index opens its page in the browser, at most four times in a row.
		m_server.EventIndex = 7;
		// Five more runs skip confirmation and carry index 7. Only four URLs are opened, so the
		// fifth run opens none.
		for (int run = 2; run <= 6; ++run)
		{
			m_iap.SetNationCode("KR");
			Assert.True(Until(() => primaryAnswered(run)));
		}
		Assert.True(Logged("Already Confirmed..!"));
		Assert.Equal(Enumerable.Repeat("http://moregame.weldato.example/primary.aspx?idx=7", 4), Host.OpenedUrls);
	}

	[Fact]
	public void Primary_OnIPhoneOpensTheWebViewAndChecksAPendingReceiptAgain()
	{
		StartWithServer();
		m_server.EventIndex = 7;
		// The platform and the pending receipt (the HasReceipt save flag and the ReceiptCode pref)
		// must be in place before SetNationCode. The server refuses the receipt, so both are
		// cleared.
		Host.Platform = RuntimePlatform.IPhonePlayer;
		PlayerPrefs.SetInt("IsConfirmed", InAppPurchase.Confirmed);
		m_main.SaveProperty.HasReceipt.Value = 1;
		m_main.Save();
		PlayerPrefs.SetString("ReservedItem", m_iap.ProductID.GetProductID(0));
		PlayerPrefs.SetString("ReceiptCode", "receipt-1");

		m_iap.SetNationCode("KR");

		Assert.True(Until(() => Logged("Pay Check Failed..!")));
		Assert.Contains("Error Code -42", Host.Log);
		// The page opens in the web view, not the browser.
		Assert.True(Logged("OpenPrimaryPage"));
		Assert.Empty(Host.OpenedUrls);
		Assert.Equal(0, m_main.SaveProperty.HasReceipt.Value);
		Assert.Equal("", PlayerPrefs.GetString("ReceiptCode"));
	}

	private void SetRank(string userID, int wave, float playTime)
	{
		// Counts the earlier successes first, so the wait is for exactly one more and the calls
		// can run back to back.
		int done = Host.Log.Count(l => l == "Success SetRanking");
		m_main.SendSetRank(userID, wave, playTime);
		Assert.True(Until(() => Host.Log.Count(l => l == "Success SetRanking") == done + 1));
	}

	[Fact]
	public void Ranking_RecordsAreStoredAndPagedOnTheBoardUnderTheHud()
	{
		StartWithServer();
		// Sent without waiting for an answer. No record for First shows on the board, because page
		// 2 ends after the eleventh record.
		m_main.SendSetRank("First", 1, 1f);
		Assert.False(m_main.Client.GameServer.IsConnected);
		// Row order below: wave 5 comes before wave 3, and within wave 5 the time 11 comes before
		// 12.3456, which is shown cut to three decimals as 12.345.
		SetRank("Slow", 5, 12.3456f);
		SetRank("Fast", 5, 11f);
		for (int i = 0; i < 9; ++i)
			SetRank("Low" + i, 3, 20f + i);
		// Made before the request so the board can be placed under it; the parent check below
		// depends on this object.
		GameObject hud = new GameObject("HUD");

		m_main.SendRequestRank(1, 10);

		Assert.True(Until(() => null != GameObject.Find("RankingBoard(Clone)")));
		GameObject board = GameObject.Find("RankingBoard(Clone)");
		Assert.Same(hud.transform, board.transform.parent);
		TextBox[] rows = board.transform.FindChild("Rows").GetComponentsInChildren<TextBox>();
		Assert.Equal("1. Fast  Wave 5  11.000s", rows[0].Text);
		Assert.Equal("2. Slow  Wave 5  12.345s", rows[1].Text);
		Assert.Equal("10. Low7  Wave 3  27.000s", rows[9].Text);

		// Page 1 has no page before it; the next one holds the eleventh record and empty rows.
		Button previous = board.transform.FindChild("PreviousButton").GetComponent<Button>();
		// Page 1 has no previous page, so no request is sent and nothing stays connected.
		previous.Target.SendMessage(previous.Action);
		Assert.False(m_main.Client.GameServer.IsConnected);
		Button next = board.transform.FindChild("NextButton").GetComponent<Button>();
		next.Target.SendMessage(next.Action);
		Assert.True(Until(() => rows[0].Text == "11. Low8  Wave 3  28.000s"));
		Assert.Equal("", rows[1].Text);

		Button close = board.transform.FindChild("CloseButton").GetComponent<Button>();
		close.Target.SendMessage(close.Action);
		Host.Step();
		Assert.Null(GameObject.Find("RankingBoard(Clone)"));
	}

	/// <summary>A server that takes the next connection and resets it.</summary>
	private static void Reset(TcpListener listener)
	{
		// Accepts one connection and closes it with linger on and a zero timeout, which makes the
		// close a TCP reset instead of a normal shutdown. The sleep gives the client time to see
		// it.
		using (Socket peer = listener.AcceptSocket())
			peer.LingerState = new LingerOption(true, 0);
		Thread.Sleep(100);
	}

	[Fact]
	public void ResetConnection_TheGameGoesOnDisconnected()
	{
		StartWithServer(false);
		TcpListener listener = new TcpListener(IPAddress.Loopback, m_main.Client.GameServer.m_port);
		listener.Start();

		// Reset before a send, then before a receive.
		m_main.SendGetCubic();
		Reset(listener);
		// The first reset closed the connection before this send. The send must fail quietly and
		// leave the client disconnected.
		m_main.SendSetCubicLog();
		Assert.False(m_main.Client.GameServer.IsConnected);
		m_main.SendGetCubic();
		// This reset comes while the answer is awaited, and Until's frames let the client notice
		// it.
		Reset(listener);
		Assert.True(Until(() => !m_main.Client.GameServer.IsConnected));
		listener.Stop();
	}

	[Fact]
	public void BuyLog_ReachesTheServer()
	{
		StartWithServer();
		m_main.SendBuyItem(3, 1);
		Assert.True(Until(() => Logged("Success BuyItem")));
		Assert.False(m_main.Client.GameServer.IsConnected);
	}

	[Fact]
	public void CubicSync_CreditedCubicIsAddedLoggedAndReported_NothingCreditedDisconnects()
	{
		StartWithServer();
		// Credits 33 cubic for the device id. Purchasing set to Recover makes opening the lobby
		// request it.
		m_server.CreditCubic("test-device", 33);
		int cubic = m_main.SaveProperty.Cubic.Value;
		SelectPayMethodMessageBox.selectedItemID = 2;
		PlayerPrefs.SetInt("Purchasing", (int)Purchase_Phase.Recover);

		OpenLobby();

		Assert.True(Until(() => Logged("Success BuyItem")));
		Assert.True(Logged("SetCubicLog Success"));
		Assert.NotNull(GameObject.Find("PurchaseDoneMessageBox(Clone)"));
		Assert.Equal(cubic + 33, m_main.SaveProperty.Cubic.Value);
		Assert.Equal(0, PlayerPrefs.GetInt("Purchasing"));

		// With no purchase going, the lobby doesn't ask; the log cleared the credit: asked again, nothing is added.
		OpenLobby();
		Host.Step();
		Assert.False(m_main.Client.GameServer.IsConnected);
		m_main.SendGetCubic();
		// Two successes: the lobby's request and this one. The cubic stays at +33, so the
		// SetCubicLog cleared the credit.
		Assert.True(Until(() => Host.Log.Count(l => l == "GetCubic Success") == 2 && !m_main.Client.GameServer.IsConnected));
		Assert.Equal(cubic + 33, m_main.SaveProperty.Cubic.Value);
	}

	[Fact]
	public void CubicSync_AFailureAnswerClearsPurchasing()
	{
		StartWithServer(false);
		// Nothing else listens, so the test answers the game's connection itself.
		TcpListener listener = new TcpListener(IPAddress.Loopback, m_main.Client.GameServer.m_port);
		listener.Start();
		PlayerPrefs.SetInt("Purchasing", (int)Purchase_Phase.Start);

		m_main.SendGetCubic();
		// Poll's timeout is in microseconds, so this waits up to one second for the game's
		// connection to be pending.
		Assert.True(listener.Server.Poll(1000000, SelectMode.SelectRead));
		using (Socket server = listener.AcceptSocket())
		{
			// An answer with id -2012 and no fields. The game logs GetCubic Failed, clears
			// Purchasing and disconnects.
			server.Send(Answer(-2012));
			Assert.True(Until(() => Logged("GetCubic Failed")));
		}
		listener.Stop();
		Assert.Equal(0, PlayerPrefs.GetInt("Purchasing"));
		Assert.False(m_main.Client.GameServer.IsConnected);
	}

	[Fact]
	public void PayCheck_RefusedReceiptIsCleared_AcceptedOneProvidesTheReservedProduct()
	{
		StartWithServer();
		Observer observer = m_main.gameObject.AddComponent<Observer>();
		m_iap.Observer = observer;

		m_iap.OnReceiveReceipt("receipt-1");
		// The receipt is stored in the save flag and in ReceiptCode before any answer comes. Both
		// are cleared once the server refuses it.
		Assert.Equal(1, m_main.SaveProperty.HasReceipt.Value);
		Assert.Equal("receipt-1", PlayerPrefs.GetString("ReceiptCode"));
		Assert.True(Until(() => Logged("Pay Check Failed..!")));
		Assert.Equal(0, m_main.SaveProperty.HasReceipt.Value);
		Assert.Equal("", PlayerPrefs.GetString("ReceiptCode"));

		// With payments accepted, the second check passes. The reserved product 1 adds 33 cubic,
		// tells the observer once, and clears the receipt and ReservedItem.
		m_server.AcceptPayments = true;
		int cubic = m_main.SaveProperty.Cubic.Value;
		m_iap.OnReceiveProvideItem(m_iap.ProductID.GetProductID(1));
		m_iap.OnReceiveReceipt("receipt-2");
		Assert.True(Until(() => Logged("Success BuyItem")));
		Assert.Equal(cubic + 33, m_main.SaveProperty.Cubic.Value);
		Assert.Equal(new[] { "succeeded" }, observer.m_heard);
		Assert.Equal(0, m_main.SaveProperty.HasReceipt.Value);
		Assert.Equal("", PlayerPrefs.GetString("ReservedItem"));
	}

	[Fact]
	public void PurchaseRequest_OnIPhoneTheToolkitAnswersUnpaid()
	{
		StartWithServer();
		Host.Platform = RuntimePlatform.IPhonePlayer;
		Observer observer = m_main.gameObject.AddComponent<Observer>();
		m_iap.Observer = observer;

		m_iap.RequestItem(m_iap.ProductID.GetProductID(0));
		// Until's result is not asserted; the assertions below fail if no message arrived.
		Until(() => observer.m_heard.Count > 0);

		Assert.Equal(new[] { "failed" }, observer.m_heard);
		Assert.Null(GameObject.Find("SelectPayMethodMessageBox(Clone)"));
	}

	[Theory]
	[InlineData("DanalButton", 1)]
	[InlineData("GiftCardButton", 2)]
	public void PurchaseRequest_ThePayMethodBoxOpensThePaymentPageAndStartsThePurchase(string buttonName, int payType)
	{
		StartWithServer();
		m_iap.RequestItem(m_iap.ProductID.GetProductID(2));
		GameObject box = GameObject.Find("SelectPayMethodMessageBox(Clone)");
		// Product index 2 leads to selectedItemID 3. The payType in the URL comes from the pressed
		// button, 1 or 2 as in the InlineData.
		Assert.Equal(3, SelectPayMethodMessageBox.selectedItemID);

		Button button = box.transform.FindChild(buttonName).GetComponent<Button>();
		button.Target.SendMessage(button.Action);
		Host.Step();

		Assert.Equal("https://payment.example/default.aspx?gameid=0007&platform=0405&deviceid=test-device&itemid=3&paytype=" + payType, Host.OpenedUrls.Single());
		Assert.Equal((int)Purchase_Phase.Start, PlayerPrefs.GetInt("Purchasing"));
		Assert.Null(GameObject.Find("SelectPayMethodMessageBox(Clone)"));
	}

	[Fact]
	public void OnResume_AStartedPurchaseAsksForCubicExceptOnTheLogo()
	{
		StartWithServer();
		PlayerPrefs.SetInt("Purchasing", (int)Purchase_Phase.Start);
		// While the logo is showing, OnResume leaves Purchasing at Start. After GoToGameMenu it
		// moves to Recover and requests cubic.
		m_main.SendMessage("OnResume");
		Assert.Equal((int)Purchase_Phase.Start, PlayerPrefs.GetInt("Purchasing"));

		m_main.GoToGameMenu();
		m_main.SendMessage("OnResume");
		Assert.Equal((int)Purchase_Phase.Recover, PlayerPrefs.GetInt("Purchasing"));
		Assert.True(Until(() => Logged("GetCubic Success") && !m_main.Client.GameServer.IsConnected));
	}

	[Fact]
	public void FullVersionBox_OpensThePayMethodBoxInItsPlace()
	{
		StartWithServer();
		UnityEngine.Object.Instantiate(ResourceManager.Instance.RetrieveUI("RequestFullVersionMessageBox1"));
		Button button = GameObject.Find("RequestFullVersionMessageBox1(Clone)").transform.FindChild("OKButton").GetComponent<Button>();

		button.Target.SendMessage(button.Action);
		Host.Step();

		Assert.Null(GameObject.Find("RequestFullVersionMessageBox1(Clone)"));
		Assert.NotNull(GameObject.Find("SelectPayMethodMessageBox(Clone)"));
	}

	[Fact]
	public void Failures_WithoutAServerEverySendIsDroppedAndRankingShowsTheCannotConnectBox()
	{
		StartWithServer(false);
		// With nothing listening, each send fails to connect and is dropped without throwing. Only
		// the ranking request has a visible result, a message box one frame later.
		m_main.SendDeviceConfirm();
		m_main.SendGetPrimary();
		m_main.SendBuyItem(1, 1);
		m_main.SendSetRank("Name", 3, 1f);
		m_main.SendPayCheck("receipt");
		m_main.SendGetCubic();
		m_main.SendSetCubicLog();
		Assert.False(m_main.Client.GameServer.IsConnected || m_main.Client.PayServer.IsConnected);

		m_main.SendRequestRank(1, 10);
		Host.Step();
		Assert.NotNull(GameObject.Find("CannotConnectRankingServerMessageBox(Clone)"));
	}

	private class Recorder : Network.IPacketProcessor
	{
		public List<short> m_ids = new List<short>();
		public bool OnPacket(byte[] stream, int packetSize)
		{
			// Skips the 4 size bytes and 4 key bytes. For the 10-byte Answer(9002), packetSize
			// must be 10 so that two payload bytes remain; the parser therefore passes the whole
			// packet length.
			byte[] payload = stream.Skip(8).Take(packetSize - 8).ToArray();
			Weldato.Security.RC4DeCode(payload, 0, payload.Length, stream.Skip(4).Take(4).ToArray());
			// The first two decoded bytes are the id, as Answer puts them.
			m_ids.Add(BitConverter.ToInt16(payload, 0));
			return true;
		}
	}

	/// <summary>A connection to a raw loopback peer, whose bytes the parser reads as the game does.</summary>
	private static void WithPeer(uint timeOut, Action<ClientNetService, Socket, Recorder> test)
	{
		// The peer is accepted after Connect returns and closed when the test body ends, before
		// the service disconnects.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		ClientNetService service = new ClientNetService(timeOut);
		Recorder recorder = new Recorder();
		service.PacketParser.PacketProcessor = recorder;
		Assert.True(service.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, ConnectType.IP));
		using (Socket peer = listener.AcceptSocket())
			test(service, peer, recorder);
		service.Disconnect();
		listener.Stop();
	}

	private static void Pump(ClientNetService service)
	{
		// The sleep lets the peer's bytes arrive before a single Update reads them.
		Thread.Sleep(50);
		service.Update();
	}

	[Fact]
	public void Parser_WaitsForARestAndTakesTwoPacketsInOneRead()
	{
		WithPeer(5000, (service, peer, recorder) =>
		{
			// 16 bytes: 4 size, 4 key, 2 id and 6 fields. Only the first 10 are sent, so the
			// parser must hold them and record nothing.
			byte[] ranking = Answer(1011, new byte[6]);
			peer.Send(ranking, 0, 10, SocketFlags.None);
			Pump(service);
			Assert.Empty(recorder.m_ids);

			// The remaining 6 bytes and two whole answers arrive together, and one Update yields
			// all three ids in order.
			peer.Send(ranking.Skip(10).Concat(Answer(9002)).Concat(Answer(-2022)).ToArray());
			Pump(service);
			Assert.Equal(new short[] { 1011, 9002, -2022 }, recorder.m_ids);
			Assert.True(service.IsConnected);
		});
	}

	/// <summary>
	/// Both sizes are refused and the connection is dropped. 2 is smaller than a header, and 8189
	/// plus the four size bytes makes 8193, one past 8192.
	/// </summary>
	[Theory]
	[InlineData(2)]
	[InlineData(8189)]
	public void Parser_RefusesASizeOutsideHeaderTo8192(int size)
	{
		WithPeer(5000, (service, peer, recorder) =>
		{
			peer.Send(BitConverter.GetBytes(size).Concat(new byte[8]).ToArray());
			Pump(service);
			Assert.False(service.IsConnected);
			Assert.Empty(recorder.m_ids);
		});
	}

	[Fact]
	public void Parser_GivesUpAPartialPacketAfterItsTimeOut()
	{
		WithPeer(500, (service, peer, recorder) =>
		{
			// 9 of Answer(9002)'s 10 bytes, so the packet is one byte short. The first Update
			// keeps waiting; after the 500 ms time-out the next Update drops the connection.
			peer.Send(Answer(9002), 0, 9, SocketFlags.None);
			Pump(service);
			Assert.True(service.IsConnected);
			Thread.Sleep(500);
			service.Update();
			Assert.False(service.IsConnected);
			Assert.Empty(recorder.m_ids);
		});
	}
}
