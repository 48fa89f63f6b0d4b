using System;
using System.Runtime.InteropServices;

/// <summary>
/// Answer to CS_GetPrimary: the index of the page to show, 0 for none.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GetPrimary : LoDPacketHeader
{
	public short packetID = PacketID.IDHP_T_GETPRIMARY;
	public int eventIndex;

	public override void Derialize(byte[] stream)
	{
		packetID = BitConverter.ToInt16(stream, 0);
		eventIndex = BitConverter.ToInt32(stream, 2);
	}
}
