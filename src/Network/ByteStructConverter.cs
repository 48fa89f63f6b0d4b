namespace Network
{
	public class ByteStructConverter
	{
		/// <summary>
		/// Writes value little-endian into stream at offset.
		/// </summary>
		public static void Int32ToByte(byte[] stream, int value, int offset)
		{
			System.BitConverter.TryWriteBytes(new System.Span<byte>(stream, offset, 4), value);
		}
	}
}
