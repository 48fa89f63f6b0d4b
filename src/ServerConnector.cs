using System;
using Weldato.Network;

/// <summary>
/// One server's settings, as Client's prefab sets them, and its connection.
/// </summary>
[Serializable]
public class ServerConnector
{
	public string m_address = "127.0.0.1";
	public int m_port;
	public ConnectType m_connectType = ConnectType.IP;
	/// <summary>
	/// Milliseconds the parser waits for the rest of a packet.
	/// </summary>
	public uint m_timeOut = 5000;

	private ClientNetService m_clientNetService;

	public ClientNetService ClientNetService
	{
		get
		{
			if (null == m_clientNetService)
				m_clientNetService = new ClientNetService(m_timeOut);
			return m_clientNetService;
		}
	}

	public bool IsConnected
	{
		get { return ClientNetService.IsConnected; }
	}

	/// <summary>
	/// True once connected (also when already connected), false when the server can't be reached.
	/// </summary>
	public bool Connect()
	{
		return ClientNetService.Connect(m_address, m_port, m_connectType);
	}

	public void Disconnect()
	{
		ClientNetService.Disconnect();
	}

	public void Update()
	{
		ClientNetService.Update();
	}
}
