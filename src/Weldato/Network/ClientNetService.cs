using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Weldato.Network
{
	/// <summary>
	/// TCP connection to one server. Update hands what has arrived to the packet parser without
	/// blocking the frame.
	/// </summary>
	public class ClientNetService
	{
		private Socket m_socket;
		private LoDPacketParser m_packetParser;

		public ClientNetService(uint timeOut)
		{
			m_packetParser = new LoDPacketParser(timeOut);
		}

		public LoDPacketParser PacketParser
		{
			get { return m_packetParser; }
		}

		public bool IsConnected
		{
			get { return null != m_socket; }
		}

		public bool Connect(string address, int port, ConnectType connectType)
		{
			if (IsConnected)
				return true;

			Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
			try
			{
				if (ConnectType.IP == connectType)
					socket.Connect(IPAddress.Parse(address), port);
				else
					socket.Connect(address, port);
			}
			catch (SocketException e)
			{
				Debug.Log("Connect failed : " + e.Message);
				socket.Close();
				return false;
			}
			m_socket = socket;
			m_packetParser.Reset();
			return true;
		}

		public void Disconnect()
		{
			if (null == m_socket)
				return;
			m_socket.Close();
			m_socket = null;
		}

		public int Send(byte[] buffer, int length)
		{
			try
			{
				return m_socket.Send(buffer, 0, length, SocketFlags.None);
			}
			catch (SocketException e)
			{
				// A connection the server reset is lost, as one it closes.
				Debug.Log("Send failed : " + e.Message);
				Disconnect();
				return 0;
			}
		}

		public void Update()
		{
			if (null == m_socket)
				return;

			int received = 0;
			try
			{
				if (m_socket.Poll(0, SelectMode.SelectRead))
				{
					byte[] stream = m_packetParser.RecvStream;
					received = m_socket.Receive(stream, m_packetParser.RecvByte, stream.Length - m_packetParser.RecvByte, SocketFlags.None);
					// Readable with nothing to read: the server closed the connection.
					if (0 == received)
					{
						Disconnect();
						return;
					}
				}
			}
			catch (SocketException e)
			{
				// A connection the server reset is lost, as one it closes.
				Debug.Log("Receive failed : " + e.Message);
				Disconnect();
				return;
			}

			// Process cuts out one packet per call, so it runs again while that shortens what is left;
			// with part of a packet waiting it checks the time-out every frame. A handler may disconnect.
			int left;
			do
			{
				left = m_packetParser.RecvByte;
				if (false == m_packetParser.Process(received))
				{
					Debug.Log("Invalid packet stream..! Disconnected.");
					Disconnect();
					return;
				}
				received = 0;
			} while (IsConnected && 0 < m_packetParser.RecvByte && left != m_packetParser.RecvByte);
		}
	}
}
