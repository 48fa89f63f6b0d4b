namespace Network
{
	/// <summary>
	/// Collects received bytes in m_recvStream; a subclass's Process cuts whole packets out of it and
	/// hands them to the PacketProcessor.
	/// </summary>
	public abstract class PacketParser
	{
		protected byte[] m_recvStream = new byte[8192];
		protected int m_recvByte;
		protected int m_packetSize;
		protected int m_lastRecvCompletePKTTime;
		protected uint m_recvCompletePKTTimeout;

		private IPacketProcessor m_packetProcessor;

		public PacketParser(uint timeOut)
		{
			m_recvCompletePKTTimeout = timeOut;
		}

		public IPacketProcessor PacketProcessor
		{
			get { return m_packetProcessor; }
			set { m_packetProcessor = value; }
		}

		/// <summary>
		/// The receive buffer; new bytes go in from RecvByte on, then Process is told their count.
		/// </summary>
		public byte[] RecvStream
		{
			get { return m_recvStream; }
		}

		public int RecvByte
		{
			get { return m_recvByte; }
		}

		/// <summary>
		/// Drops what was received and starts the time-out again, for a new connection.
		/// </summary>
		public void Reset()
		{
			m_recvByte = 0;
			m_packetSize = 0;
			m_lastRecvCompletePKTTime = System.Environment.TickCount;
		}

		/// <summary>
		/// Takes receivedLength more bytes; false when the stream can't go on.
		/// </summary>
		public abstract bool Process(int receivedLength);
	}
}
