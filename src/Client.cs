/*
 * Builds, encrypts and sends request packets to a game server and a pay server, and defines the
 * byte layouts of the packets sent and the replies parsed. Client, a Unity component, gives each
 * of its two ServerConnectors a LoDPacketProcessor in Awake and pumps both every frame in Update.
 * Each Send method returns early when its connector is not connected. Otherwise it fills a CS_
 * packet and calls Serialize to get header, dataSize, packet ID and fields in that order. It then
 * RC4-encodes everything after the header with that packet's own cipherKey and passes the bytes to
 * the connector. The SC_ classes parse a received byte array that starts with the packet ID.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System;



/// <summary>
/// Every request goes out on the game server except the receipt check, which goes to the pay
/// server; the two connectors are otherwise handled the same way.
/// </summary>
public class Client : MonoBehaviour {
    private const int InvalidServerIndex = -1;

    private const string gameID = "1007\0";
    private const string version = "1.1\0";

    [SerializeField]
    private ServerConnector m_gameServer = new ServerConnector();
    [SerializeField]
    private ServerConnector m_payServer = new ServerConnector();
    public ServerConnector GameServer {
        get { return m_gameServer; }
    }

    public ServerConnector PayServer {
        get { return m_payServer; }
    }

    /// <summary>
    /// Gives each connector its own LoDPacketProcessor instance, both built around the same Main
    /// component on this GameObject.
    /// </summary>
    void Awake ()
    {
        Main main = GetComponent<Main>();
	    GameServer.ClientNetService.PacketParser.PacketProcessor = new LoDPacketProcessor(main);
        PayServer.ClientNetService.PacketParser.PacketProcessor = new LoDPacketProcessor(main);
    }

    /// <summary>
    /// Both connectors are pumped every frame, game server first; the connectors make no progress
    /// while this component is disabled.
    /// </summary>
    void Update ()
    {
        m_gameServer.Update();
        m_payServer.Update();
    }



    /// <summary>
    /// Unlike the other senders, this one returns silently when the game server is not connected.
    /// </summary>
    public void SendDeviceConfirm()
    {
        if (! m_gameServer.IsConnected)
        {
            return;
        }
        CS_ConfirmDevice confirm = new CS_ConfirmDevice();
        InAppPurchase iap = gameObject.GetComponent<InAppPurchase>();
        Debug.Log("GameID : " + iap.ProductID.gameID);
        Debug.Log("Platform : " + iap.ProductID.platformID);
        confirm.gameID = iap.ProductID.gameID;
        // The terminator is appended before serialization, so it is counted in the one-byte length
        // prefix and sent on the wire; for example, "1.1\0" is written as length 4 followed by 4
        // bytes.
        confirm.gameID += '\0';
        confirm.platform = iap.ProductID.platformID;
        confirm.platform += '\0';
        confirm.nationCode = iap.NationCode;
        confirm.version = version;

        // Serialize also fills the header's size field, so it must run before the encode step,
        // which reads the finished buffer.
        byte[] buffer = confirm.Serialize();
        {
            // Only the bytes after the HeaderSize-byte header are encoded, so the size field and
            // the cipherKey itself go out unencoded in front of the encoded body.
            Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, confirm.cipherKey);
        }
        m_gameServer.ClientNetService.Send(buffer, buffer.Length);
    }

    public void SendGetPrimary()
    {
        if (!m_gameServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }
        CS_GetPrimary primary = new CS_GetPrimary();
        InAppPurchase iap = gameObject.GetComponent<InAppPurchase>();
        primary.gameID = iap.ProductID.gameID;
        primary.gameID += '\0';
        primary.platform = iap.ProductID.platformID;
        primary.platform += '\0';
        primary.nationCode = iap.NationCode;
        primary.version = version;

        byte[] buffer = primary.Serialize();
        {
            Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, primary.cipherKey);
        }
        m_gameServer.ClientNetService.Send(buffer, buffer.Length);
    }

    /// <summary>
    /// itemID and itemFlag are written raw after the four length-prefixed strings.
    /// </summary>
    public void SendBuyItem(short itemID, byte itemFlag)
    {
        if (!m_gameServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }
        CS_BuyItem buy = new CS_BuyItem();
        InAppPurchase iap = gameObject.GetComponent<InAppPurchase>();
        buy.gameID = iap.ProductID.gameID;
        buy.gameID += '\0';
        buy.platform = iap.ProductID.platformID;
        buy.platform += '\0';
        buy.nationCode = iap.NationCode;
        buy.itemID = itemID;
        buy.itemFlag = itemFlag;

        // The device ID is only filled in when running in the macOS editor; elsewhere the packet
        // keeps its default " \0".
        if (Application.platform == RuntimePlatform.OSXEditor)
            buy.deviceID = SystemInfo.deviceUniqueIdentifier + '\0';
        byte[] buffer = buy.Serialize();

        Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, buy.cipherKey);

        m_gameServer.ClientNetService.Send(buffer, buffer.Length);
    }

    public void SendSetRank(string userID, int wave, int playTime)
    {
        if (!m_gameServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }
        CS_SetRank setRank = new CS_SetRank();
        // Adding '\0' to a null userID yields "\0", so WriteStream always receives a non-null
        // string here.
        setRank.userID = userID + '\0';
        setRank.wave = wave;
        setRank.playTime = playTime;

        byte[] buffer = setRank.Serialize();
        Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, setRank.cipherKey);
        m_gameServer.ClientNetService.Send(buffer, buffer.Length);
    }

    /// <summary>
    /// pageNumber and returnCount are sent as-is with no range check; the reply is parsed by
    /// SC_AcquireRank.
    /// </summary>
    public void SendRequestRank(short pageNumber, short returnCount)
    {
        if (!m_gameServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }
        CS_RequestRank requestRank = new CS_RequestRank();
        requestRank.pageNumber = pageNumber;
        requestRank.returnCount = returnCount;

        byte[] buffer = requestRank.Serialize();
        Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, requestRank.cipherKey);
        // Logs the return value of Send, which this sender is the only one to inspect.
        Debug.Log("SendResult : " + m_gameServer.ClientNetService.Send(buffer, buffer.Length));
    }

    /// <summary>
    /// The receipt is written with a two-byte length prefix, so it can exceed the 255-byte limit of
    /// the one-byte prefix. A null receiptCode makes Serialize throw when the string is encoded.
    /// </summary>
    public void SendPayCheck(string receiptCode)
    {
        if (!m_payServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }
        Debug.Log("CS_CheckPay Sending..");
        CS_CheckPay check = new CS_CheckPay();
        check.receiptCode = receiptCode;

        byte[] buffer = check.Serialize();
        Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, check.cipherKey);
        m_payServer.ClientNetService.Send(buffer, buffer.Length);
        Debug.Log("CS_CheckPay Sended..");
    }

    public void SendGetCubic()
    {
        if (!m_gameServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }
        
        Debug.Log("CS_GetCubic SendGetCubic..");
        CS_GetCubic getQube = new CS_GetCubic();

        InAppPurchase iap = gameObject.GetComponent<InAppPurchase>();
        // The device ID is taken from SystemInfo on every platform here, unlike SendBuyItem.
        getQube.platform = iap.ProductID.platformID + '\0';
        getQube.deviceID = SystemInfo.deviceUniqueIdentifier + '\0';
        getQube.gameID = iap.ProductID.gameID + '\0';

        Debug.Log("Platform : " + getQube.platform);
        Debug.Log("DeviceID : " + getQube.deviceID);
        Debug.Log("GameID : " + getQube.gameID);
        
        byte[] buffer = getQube.Serialize();
        Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, getQube.cipherKey);
        m_gameServer.ClientNetService.Send(buffer, buffer.Length);
    }

    /// <summary>
    /// Builds the same three fields as SendGetCubic and differs only in the packet ID carried by
    /// CS_SetCubicLog.
    /// </summary>
    public void SendSetCubicLog()
    {
        if (!m_gameServer.IsConnected)
        {
            Debug.Log("GameServer isn't connected..!");
            return;
        }

        Debug.Log("CS_SetCubicLog SendSetCubicLog..");
        CS_SetCubicLog setQube = new CS_SetCubicLog();
        
        InAppPurchase iap = gameObject.GetComponent<InAppPurchase>();
        setQube.platform = iap.ProductID.platformID + '\0';
        setQube.deviceID = SystemInfo.deviceUniqueIdentifier + '\0';
        setQube.gameID = iap.ProductID.gameID + '\0';

        Debug.Log("Platform : " + setQube.platform);
        Debug.Log("DeviceID : " + setQube.deviceID);
        Debug.Log("GameID : " + setQube.gameID);

        byte[] buffer = setQube.Serialize();
        Weldato.Security.RC4EnCode(buffer, LoDPacketHeader.HeaderSize, buffer.Length - LoDPacketHeader.HeaderSize, setQube.cipherKey);
        m_gameServer.ClientNetService.Send(buffer, buffer.Length);
    }

    /// <summary>
    /// Debug helper that encodes and decodes a 256-byte ramp (0..255) in place with a fixed key and
    /// logs the hex dump after each step, so the round trip can be compared by eye.
    /// </summary>
    public void RC4Test()
    {
        // BitConverter gives 4 bytes in machine byte order, so the key length is 4.
        byte[] key = BitConverter.GetBytes(1234);
        for (int i = 0; i < key.Length; ++i)
        {
            Debug.Log("Key : " + key[i]);
        }
        byte[] test = new byte[256];
        for (int i = 0; i < test.Length; ++i)
        {
            test[i] = Convert.ToByte(i);
        }
        string bitString = BitConverter.ToString(test);
        Debug.Log("Plain : " + bitString);
        
        {
            Weldato.Security.RC4EnCode(test, 0, 256, key);
        }

        bitString = BitConverter.ToString(test);
        Debug.Log("Encoding.. : " + bitString);
        
        {
            Weldato.Security.RC4DeCode(test, 0, 256, key);
        }

        bitString = BitConverter.ToString(test);
        Debug.Log("Decoding Result.. : " + bitString);
        // Pauses the editor so the logs can be read; outside the editor this call has no effect.
        Debug.Break();
    }




}




/// <summary>
/// Failure replies reuse these IDs negated; see SC_CheckPayError, SC_GetCubicFail and
/// SC_SetCubicLogFail.
/// </summary>
public class PacketID
{
    public const short IDHP_T_LODSETRANKING = 1001;
    public const short IDHP_T_LODGETRANKING = 1011;
    public const short IDHP_T_LODITEMBUYLOG = 2003;
    public const short IDHP_T_LODDEVICECONFIRM = 9002;
    public const short IDHP_T_GETPRIMARY = 90;


    public const short INGO_T_CHECKPAY_APPLE = 10100;


    public const short INM_SPT_GETCUBICLOG = 2012;   /// 큐브 정보 
    public const short INM_SPT_SETCUBICLOG = 2022;   /// 큐브 로그 

}

/// <summary>
/// Base of every packet. With Pack = 1 its instance layout is the int size plus the 4-byte key, so
/// HeaderSize is 8; static and const members take no space.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class LoDPacketHeader
{
    public const short INGO_E_APPLERECEIPT = -42;

    /// <summary>
    /// Set by each Serialize to the length of the dataSize prefix and body plus 4.
    /// </summary>
    public int size;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] cipherKey = new byte[4];

    /// <summary>
    /// Computed once from the marshalled layout; adding an instance field to this class changes
    /// every packet's offsets.
    /// </summary>
    public static int HeaderSize = Marshal.SizeOf(typeof(LoDPacketHeader));

    /// <summary>
    /// Writes size at offset 0 and the key at offsets 4 to 7, so stream must be at least 8 bytes
    /// long.
    /// </summary>
    public void SerializeHeader(byte[] stream)
    {
        Network.ByteStructConverter.Int32ToByte(stream, size, 0);
        Buffer.BlockCopy(cipherKey, 0, stream, 4, 4);
    }
    /// <summary>
    /// Mirror of SerializeHeader: reads size from offset 0 and copies 4 key bytes from offset 4
    /// into the existing cipherKey array.
    /// </summary>
    public void DerializeHeader(byte[] stream)
    {
        this.size = BitConverter.ToInt32(stream, 0);
        Buffer.BlockCopy(stream, 4, cipherKey, 0, 4); 
    }

    /// <summary>
    /// Writes a one-byte length and then the bytes; Convert.ToByte throws OverflowException once
    /// the encoded string is longer than 255 bytes.
    /// </summary>
    public static void WriteStream(List<byte> stream, string contents)
    {
        // Conversion to ASCII replaces any non-ASCII character with '?', so the byte count equals
        // the character count for BMP text. A null contents throws.
        byte[] source = Encoding.Convert(Encoding.UTF8, Encoding.ASCII, Encoding.UTF8.GetBytes(contents));
        stream.Add(Convert.ToByte(source.Length));
        stream.AddRange(source);
    }

    /// <summary>
    /// Same as WriteStream but with a two-byte length; Convert.ToInt16 throws for lengths above
    /// 32767.
    /// </summary>
    public static void WriteStream2(List<byte> stream, string contents)
    {
        byte[] source = Encoding.Convert(Encoding.UTF8, Encoding.ASCII, Encoding.UTF8.GetBytes(contents));
        stream.AddRange(BitConverter.GetBytes(Convert.ToInt16(source.Length)));
        stream.AddRange(source);
    }
    /// <summary>
    /// Base does nothing; reply classes override it to fill their fields from a byte array.
    /// </summary>
    public virtual void Derialize(byte[] stream)
    {
    }

	/// <summary>
	/// Base returns null; only the CS_ request classes override it.
	/// </summary>
	public virtual byte[] Serialize()
    {
        return null;
    }
}

/// <summary>
/// Field order in Serialize, not declaration order, fixes the wire layout: packetID, then six
/// one-byte-length strings.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ConfirmDevice : LoDPacketHeader
{
    public short packetID = PacketID.IDHP_T_LODDEVICECONFIRM;

    public string deviceID = "\0";
    public string gameID = " \0";
    public string platform = " \0";
    public string version = " \0";
    public string nationCode = " \0";
    public string phoneNumber = " \0";

    /// <summary>
    /// Fresh random 4-byte key per packet; any zero byte is raised to 1, so no key byte is 0.
    /// Range's upper bound is exclusive, so Int32.MaxValue itself is never drawn.
    /// </summary>
    public CS_ConfirmDevice() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } } 
    /// <summary>
    /// Layout is header (8), dataSize (4), packetID (2), then the fields. Serialize must run before
    /// encoding because it is what writes size into the header.
    /// </summary>
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        WriteStream(data, deviceID);
        WriteStream(data, gameID);
        WriteStream(data, platform);
        WriteStream(data, version);
        WriteStream(data, nationCode);
        WriteStream(data, phoneNumber);
        // The 4 counts the dataSize field itself, so dataSize covers its own bytes plus the packet
        // ID and the fields.
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        // After the insert, data.Count equals dataSize, so size = dataSize + 4.
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        // The header is built last because size is only known once the body is complete; it is
        // prepended at index 0.
        data.InsertRange(0, header);

        Debug.Log("DataSize : " + dataSize);
        Debug.Log("PacketSize : " + size);
        Debug.Log("Stream Size : " + data.Count);
        return data.ToArray();
    }
}

/// <summary>
/// Body: packetID, gameID, platform, deviceID and nationCode as length-prefixed strings, then
/// itemID (2 bytes) and itemFlag (1 byte).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_BuyItem : LoDPacketHeader
{
    short packetID = PacketID.IDHP_T_LODITEMBUYLOG;

    public string gameID = " \0";
    public string platform = " \0";
    public string deviceID = " \0";
    public string nationCode = " \0";
    public short itemID;
    public byte itemFlag;

    public CS_BuyItem() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } }
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        WriteStream(data, gameID);
        WriteStream(data, platform);
        WriteStream(data, deviceID);
        WriteStream(data, nationCode);
        data.AddRange(BitConverter.GetBytes(itemID));
        data.Add(itemFlag);
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        Debug.Log("DataSize : " + dataSize);
        Debug.Log("PacketSize : " + size);
        Debug.Log("Stream Size : " + data.Count);
        return data.ToArray();
    }
}

/// <summary>
/// Fixed-size body. The packet ID and the two shorts give 6 bytes, so dataSize is 10, size is 14
/// and the returned array is 18 bytes including the 8-byte header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_RequestRank : LoDPacketHeader
{
    short packetID = PacketID.IDHP_T_LODGETRANKING;
    public short pageNumber;
    public short returnCount;

    public CS_RequestRank() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } } 
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        data.AddRange(BitConverter.GetBytes(pageNumber));
        data.AddRange(BitConverter.GetBytes(returnCount));
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        Debug.Log("DataSize : " + dataSize);
        Debug.Log("PacketSize : " + size);
        Debug.Log("Stream Size : " + data.Count);
        return data.ToArray();
    }
}

/// <summary>
/// Ranking reply. Derialize reads the ID at 0, totalCount at 2 and returnCount at 6, then
/// returnCount variable-length entries starting at offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AcquireRank : LoDPacketHeader
{
    public short packetID = PacketID.IDHP_T_LODGETRANKING;
    public int totalCount;
    public short returnCount;

    // result
    public List<RankResult> resultList = new List<RankResult>();

    public SC_AcquireRank() { }
    /// <summary>
    /// Entries are appended to resultList, so a second call on the same instance adds to the
    /// existing results. A zero or negative returnCount leaves the list unchanged.
    /// </summary>
    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        totalCount = BitConverter.ToInt32(stream, 2);
        returnCount = BitConverter.ToInt16(stream, 6);
        Debug.Log("ReceivedPacket ID : " + packetID);
        Debug.Log("totalCount : " + totalCount);
        Debug.Log("returnCount : " + returnCount);
        int index = 8;
        for (int i = 0; i < returnCount; ++i)
        {
            RankResult rankResult = new RankResult();
            rankResult.ranking = BitConverter.ToInt16(stream, index);
            index += 2;
            Debug.Log("Ranking: " + rankResult.ranking);
            // Each entry is ranking (2), userID length (2), userID bytes, wave (4) and playTime
            // (4). A 5-byte userID starting at offset 8 moves index to 10, 12, 17, 21 and then 25.
            short userIDLength = BitConverter.ToInt16(stream, index);
            index += 2;

            Debug.Log("UserID Length : " + userIDLength);
            
            byte[] bUserID = new byte[userIDLength];
            Buffer.BlockCopy(stream, index, bUserID, 0, userIDLength);
            // The ASCII bytes are converted to UTF-8 and decoded; any byte above 127 becomes a
            // replacement character.
            rankResult.userID = Encoding.UTF8.GetString(Encoding.Convert(Encoding.ASCII, Encoding.UTF8, bUserID));
            index += userIDLength;

            rankResult.wave = BitConverter.ToInt32(stream, index);
            index += 4;
            rankResult.playTime = BitConverter.ToInt32(stream, index);
            index += 4;

            resultList.Add(rankResult);
        }
    }
}

/// <summary>
/// userID is null until set; Serialize throws on a null userID, so SendSetRank always gives it a
/// terminated string first.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SetRank : LoDPacketHeader
{
    short packetID = PacketID.IDHP_T_LODSETRANKING;
    public string userID;
    public int wave;
    public int playTime;

    /// <summary>
    /// Same key generation as every other request: random, with no zero bytes.
    /// </summary>
    public CS_SetRank() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } }
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        WriteStream(data, userID);
        data.AddRange(BitConverter.GetBytes(wave));
        data.AddRange(BitConverter.GetBytes(playTime));
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        Debug.Log("DataSize : " + dataSize);
        Debug.Log("PacketSize : " + size);
        Debug.Log("Stream Size : " + data.Count);
        return data.ToArray();
    }
}

/// <summary>
/// Body: packetID, then gameID, platform, nationCode and version as one-byte-length strings. This
/// order differs from CS_ConfirmDevice, which puts version before nationCode.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GetPrimary : LoDPacketHeader
{
    private short packetID = PacketID.IDHP_T_GETPRIMARY;
    public string gameID = " \0";
    public string platform = " \0";
    public string nationCode = " \0";
    public string version = " \0";

    public CS_GetPrimary() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } } 
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        WriteStream(data, gameID);
        WriteStream(data, platform);
        WriteStream(data, nationCode);
        WriteStream(data, version);
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        Debug.Log("DataSize : " + dataSize);
        Debug.Log("PacketSize : " + size);
        Debug.Log("Stream Size : " + data.Count);
        return data.ToArray();
    }
}

/// <summary>
/// Pay-server request whose only field is the receipt.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_CheckPay : LoDPacketHeader
{
    private short packetID = PacketID.INGO_T_CHECKPAY_APPLE;
    public string receiptCode;

    public CS_CheckPay() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } }
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        // The only request field with a two-byte length prefix apart from deviceID in the cubic
        // packets.
        WriteStream2(data, receiptCode);
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        return data.ToArray();
    }
}

/// <summary>
/// Body: packetID, platform with a one-byte length, deviceID with a two-byte length, then gameID
/// with a one-byte length.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GetCubic : LoDPacketHeader
{
    public short packetID = PacketID.INM_SPT_GETCUBICLOG;

    public string platform = " \0";
    public string deviceID = " \0";
    public string gameID = " \0";

    public CS_GetCubic() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } } 
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        WriteStream(data, platform);
        // deviceID uses WriteStream2, so the server reads a two-byte length here and a one-byte
        // length for the strings around it.
        WriteStream2(data, deviceID);
        WriteStream(data, gameID);
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        return data.ToArray();
    }
}

/// <summary>
/// Same layout as CS_GetCubic, differing only in the packet ID.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SetCubicLog : LoDPacketHeader
{
    public short packetID = PacketID.INM_SPT_SETCUBICLOG;

    public string platform = " \0";
    public string deviceID = " \0";
    public string gameID = " \0";

    public CS_SetCubicLog() { cipherKey = BitConverter.GetBytes(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue)); for (int i = 0; i < cipherKey.Length; ++i) { if (cipherKey[i] == 0) { cipherKey[i] = 1; } } }
    public override byte[] Serialize()
    {
        List<byte> data = new List<byte>();

        data.AddRange(BitConverter.GetBytes(packetID));
        WriteStream(data, platform);
        WriteStream2(data, deviceID);
        WriteStream(data, gameID);
        int dataSize = data.Count + 4;

        data.InsertRange(0, BitConverter.GetBytes(dataSize));
        size = data.Count + 4; // 나 자신 시스템 + 4
        byte[] header = new byte[HeaderSize];

        SerializeHeader(header);

        data.InsertRange(0, header);

        return data.ToArray();
    }
}

/// <summary>
/// Success reply for the receipt check; only the packet ID is read, from offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CheckPaySuccess : LoDPacketHeader
{
    public short packetID = PacketID.INGO_T_CHECKPAY_APPLE;
    public SC_CheckPaySuccess() { }

    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        Debug.Log("PacketID : " + packetID);
       
    }
} 

/// <summary>
/// Error reply: the packet ID at 0, then a short errorCode at 2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CheckPayError : LoDPacketHeader
{
    /// <summary>
    /// Defaults to the negated request ID, but Derialize overwrites it with the value read from the
    /// stream.
    /// </summary>
    public short packetID = -PacketID.INGO_T_CHECKPAY_APPLE;
    public short errorCode;
    public SC_CheckPayError() { }

    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        Debug.Log("PacketID : " + packetID);

        errorCode = BitConverter.ToInt16(stream, 2);
        Debug.Log("errorCode : " + errorCode);
    }
} 

/// <summary>
/// Success reply: the packet ID at 0, then a 4-byte cubicCount at 2, so the stream needs at least 6
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GetCubicSuccess : LoDPacketHeader
{
    public short packetID = PacketID.INM_SPT_GETCUBICLOG;
    public int cubicCount;
    public SC_GetCubicSuccess() { }

    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        Debug.Log("PacketID : " + packetID);
        cubicCount = BitConverter.ToInt32(stream, 2);
        Debug.Log("cubicCount : " + cubicCount);
    }
} 

/// <summary>
/// Failure reply whose default ID is the negated request ID; only the ID is read back.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GetCubicFail : LoDPacketHeader
{
    public short packetID = -PacketID.INM_SPT_GETCUBICLOG;
    public SC_GetCubicFail() { }

    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        Debug.Log("PacketID : " + packetID);

    }
}

/// <summary>
/// Success reply for the cubic log request; only the packet ID is read.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SetCubicLogSuccess : LoDPacketHeader
{
    public short packetID = PacketID.INM_SPT_SETCUBICLOG;
    public SC_SetCubicLogSuccess() { }

    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        Debug.Log("PacketID : " + packetID);

    }
}

/// <summary>
/// Failure reply for the cubic log request; its default ID is the negated request ID, and Derialize
/// reads only the ID from offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SetCubicLogFail : LoDPacketHeader
{
    public short packetID = -PacketID.INM_SPT_SETCUBICLOG;
    public SC_SetCubicLogFail() { }

    public override void Derialize(byte[] stream)
    {
        packetID = BitConverter.ToInt16(stream, 0);
        Debug.Log("PacketID : " + packetID);

    }
}
