/*
 * Reads each packet's size from its header once enough bytes are in, waits for the whole packet,
 * hands it to the PacketProcessor, and moves any bytes after it to the buffer's front for the next
 * call.
 */
using UnityEngine;
using Network;

public class LoDPacketParser : PacketParser
{
	public LoDPacketParser(uint timeOut)	: base(timeOut)
	{
	}

	public override bool Process(int receivedLength)
	{
		m_recvByte += receivedLength;

		if (0 == m_packetSize)
		{
			int HeaderSize = LoDPacketHeader.HeaderSize;
			if (HeaderSize > m_recvByte)
				return true;

			LoDPacketHeader header = new LoDPacketHeader();
			header.DerializeHeader(base.m_recvStream);
			Debug.Log("PacketSize : " + header.size);
			
			// The whole length is the size field plus 4; a length shorter than a header or over
			// 8192, the buffer's length, stops the stream.
			m_packetSize = header.size + 4;

			if(HeaderSize > m_packetSize || 8192 < m_packetSize)
				return false;
		}

		if (0 == m_recvByte && 0 == m_packetSize)
			return true;
				
		if (m_recvByte >= m_packetSize)
		{
			bool bResult = false;

			if (null != base.PacketProcessor)
			{
				bResult = base.PacketProcessor.OnPacket(base.m_recvStream, m_packetSize);
			}
			else
			{
				Debug.Log("PacketProcessor isn't exist..!");
			}
							
			m_recvByte -= m_packetSize;
			if (m_recvByte > 0)
				System.Buffer.BlockCopy(base.m_recvStream, m_packetSize, m_recvStream, 0, m_recvByte);

			m_packetSize = 0;
			
			m_lastRecvCompletePKTTime = System.Environment.TickCount;
			return bResult;
		}
		else
		{
			// An unfinished packet fails once the time-out has passed since the last whole packet
			// or Reset.
			if (m_lastRecvCompletePKTTime + m_recvCompletePKTTimeout < System.Environment.TickCount)
			{
				return false;
			}
		}
		
		return true;
	}
}
