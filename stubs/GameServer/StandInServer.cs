// Stand-in for the game's servers (the game server and the pay server): answers the client's protocol
// on loopback, keeping everything in memory. Written from the client's packets, not from the real servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class StandInServer
{
	private readonly TcpListener m_gameListener;
	private readonly TcpListener m_payListener;
	private readonly List<TcpClient> m_clients = new List<TcpClient>();
	private readonly List<Tuple<string, int, int>> m_ranks = new List<Tuple<string, int, int>>();
	private readonly Dictionary<string, int> m_cubics = new Dictionary<string, int>();

	/// <summary>The page index the primary answer carries; 0 means none.</summary>
	public int EventIndex;
	/// <summary>The pay server refuses every receipt unless a test sets this.</summary>
	public bool AcceptPayments;

	public StandInServer(int gamePort, int payPort)
	{
		m_gameListener = new TcpListener(IPAddress.Loopback, gamePort);
		m_payListener = new TcpListener(IPAddress.Loopback, payPort);
	}

	/// <summary>Cubic bought for a device outside the game; the next cubic request reports it.</summary>
	public void CreditCubic(string deviceID, int count)
	{
		lock (m_cubics)
		{
			m_cubics.TryGetValue(deviceID, out int credited);
			m_cubics[deviceID] = credited + count;
		}
	}

	public void Start()
	{
		Listen(m_gameListener, false);
		Listen(m_payListener, true);
	}

	public void Stop()
	{
		m_gameListener.Stop();
		m_payListener.Stop();
		lock (m_clients)
			foreach (TcpClient client in m_clients)
				client.Close();
	}

	private void Listen(TcpListener listener, bool pay)
	{
		listener.Start();
		Run(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				lock (m_clients)
					m_clients.Add(client);
				Run(() => Serve(client.GetStream(), pay));
			}
		});
	}

	private static void Run(Action action)
	{
		new Thread(() => { try { action(); } catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { } }) { IsBackground = true }.Start();
	}

	// A request: size (the whole length less 4) and a 4-byte key, then RC4-coded: a 4-byte length, the id, the fields.
	private void Serve(NetworkStream stream, bool pay)
	{
		byte[] header;
		while (null != (header = ReadExact(stream, 8)))
		{
			byte[] key = header.Skip(4).ToArray();
			byte[] body = ReadExact(stream, BitConverter.ToInt32(header, 0) - 4);
			if (null == body)
				return;
			RC4(body, key);
			BinaryReader reader = new BinaryReader(new MemoryStream(body, 4, body.Length - 4));
			byte[] answer = pay ? CheckPay(reader) : Answer(reader);
			if (null != answer)
				stream.Write(answer, 0, answer.Length);
		}
	}

	private byte[] CheckPay(BinaryReader reader)
	{
		if (10100 != reader.ReadInt16())
			return null;
		return AcceptPayments ? Packet(w => w.Write((short)10100)) : Packet(w => { w.Write((short)-10100); w.Write((short)-42); });
	}

	private byte[] Answer(BinaryReader reader)
	{
		short id = reader.ReadInt16();
		switch (id)
		{
		case 9002:
		case 2003:
			return Packet(w => w.Write(id));
		case 90:
			return Packet(w => { w.Write(id); w.Write(EventIndex); });
		case 1001:
			Tuple<string, int, int> rank = Tuple.Create(ReadString(reader, reader.ReadByte()), reader.ReadInt32(), reader.ReadInt32());
			lock (m_ranks)
				m_ranks.Add(rank);
			return Packet(w => w.Write(id));
		case 1011:
			return RankPage(reader.ReadInt16(), reader.ReadInt16());
		case 2012:
		case 2022:
			ReadString(reader, reader.ReadByte());
			string deviceID = ReadString(reader, reader.ReadInt16());
			int count;
			lock (m_cubics)
			{
				m_cubics.TryGetValue(deviceID, out count);
				if (2022 == id)
					m_cubics.Remove(deviceID);
			}
			return 2012 == id ? Packet(w => { w.Write(id); w.Write(count); }) : Packet(w => w.Write(id));
		}
		return null;
	}

	// Best wave first, then the shortest time; pages count from 1.
	private byte[] RankPage(short page, short count)
	{
		List<Tuple<string, int, int>> rows;
		lock (m_ranks)
			rows = m_ranks.OrderByDescending(r => r.Item2).ThenBy(r => r.Item3).ToList();
		int first = (page - 1) * count;
		List<Tuple<string, int, int>> pageRows = rows.Skip(first).Take(count).ToList();
		return Packet(w =>
		{
			w.Write((short)1011);
			w.Write(rows.Count);
			w.Write((short)pageRows.Count);
			for (int i = 0; i < pageRows.Count; ++i)
			{
				w.Write((short)(first + i + 1));
				w.Write((short)pageRows[i].Item1.Length);
				w.Write(Encoding.ASCII.GetBytes(pageRows[i].Item1));
				w.Write(pageRows[i].Item2);
				w.Write(pageRows[i].Item3);
			}
		});
	}

	// An answer: size (the whole length less 4) and a key, then RC4-coded: the id and the fields.
	private static byte[] Packet(Action<BinaryWriter> write)
	{
		MemoryStream payload = new MemoryStream();
		write(new BinaryWriter(payload));
		byte[] key = BitConverter.GetBytes(Random.Shared.Next(1, int.MaxValue) | 0x01010101);
		byte[] body = payload.ToArray();
		RC4(body, key);
		return BitConverter.GetBytes(body.Length + 4).Concat(key).Concat(body).ToArray();
	}

	private static string ReadString(BinaryReader reader, int length)
	{
		return Encoding.ASCII.GetString(reader.ReadBytes(length)).TrimEnd('\0');
	}

	private static byte[] ReadExact(NetworkStream stream, int count)
	{
		byte[] buffer = new byte[count];
		for (int read = 0, n; read < count; read += n)
			if (0 == (n = stream.Read(buffer, read, count - read)))
				return null;
		return buffer;
	}

	private static void RC4(byte[] data, byte[] key)
	{
		byte[] box = new byte[256];
		for (int i = 0; i < 256; ++i)
			box[i] = (byte)i;
		for (int i = 0, j = 0; i < 256; ++i)
		{
			j = (j + box[i] + key[i % key.Length]) % 256;
			Swap(box, i, j);
		}
		for (int i = 0, a = 0, b = 0; i < data.Length; ++i)
		{
			a = (a + 1) % 256;
			b = (b + box[a]) % 256;
			Swap(box, a, b);
			data[i] ^= box[(box[a] + box[b]) % 256];
		}
	}

	// The client swaps by XOR, which turns a byte swapped with itself into 0; done alike so both sides agree.
	private static void Swap(byte[] box, int x, int y)
	{
		byte t = box[x];
		box[x] = x == y ? (byte)0 : box[y];
		box[y] = x == y ? (byte)0 : t;
	}
}
