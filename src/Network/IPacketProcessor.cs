namespace Network
{
	/// <summary>
	/// Handles one whole packet cut out by a PacketParser.
	/// </summary>
	public interface IPacketProcessor
	{
		bool OnPacket(byte[] stream, int packetSize);
	}
}
