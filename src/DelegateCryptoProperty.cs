/*
 * Holds an int or float in a fixed 64-byte buffer, either as its plain bytes or as the output of
 * the cipher stream built by Weldato.Stream.CreateCryptoStream with class-wide key and iv, and
 * notifies observers on each write. Value routes to ValueCrypto or ValueNoneCrypto according to
 * the mode fixed in the constructor, and each subclass implements both for its type. Buffer and
 * BufferBase64 expose the raw bytes, so a saved buffer must be restored into an instance of the
 * same mode to be read back.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using System;
using Weldato;

public abstract class DelegateCryptoProperty<T>
{
	/// <summary>
	/// Each setter wraps this array in a non-expandable MemoryStream, so writes land in it in
	/// place; replacing the array through Buffer redirects all later reads and writes.
	/// </summary>
	protected byte[] stream = new byte[StreamSize];
	protected const int StreamSize = 64;
	public ValueCallback<T> callbacks;

	private bool isSendMessageToObserver = true;
	/// <summary>
	/// Static per closed generic type, so the int and float variants each build their own copy;
	/// Guid.ToByteArray yields 16 bytes.
	/// </summary>
	protected static byte[] key = new Guid(Security.DefaultKey).ToByteArray();
	protected static byte[] iv = new Guid(Security.DefaultIV).ToByteArray();

	private bool isCryptoProperty = true;

	public DelegateCryptoProperty(bool isCrypto)
	{
		isCryptoProperty = isCrypto;
	}

	public T Value
	{
		set
		{
			if (IsCryptoProperty)
			{
				ValueCrypto = value;
			}
			else
			{
				ValueNoneCrypto = value;
			}
		}
		get
		{
			if (IsCryptoProperty)
			{
				return ValueCrypto;
			}
			else
			{
				return ValueNoneCrypto;
			}
		}
	}

	public abstract T ValueNoneCrypto { set; get; }
	public abstract T ValueCrypto { set; get; }

	public byte[] Buffer
	{
		get { return stream; }
		set { this.stream = value; }
	}

	public string BufferBase64
	{
		get { return GameUtil.Base64Encode(Buffer); }
		set { Buffer = GameUtil.Base64Decode(value); }
	}

	public bool IsSendMessageToObserver
	{
		get { return isSendMessageToObserver; }
		set { isSendMessageToObserver = value; }
	}

	/// <summary>
	/// The new callback fires at once with the current Value when notifications are on, so an
	/// observer starts in sync.
	/// </summary>
	public void AddCallback(ValueCallback<T> callback)
	{
		if (null == callbacks)
		{
			callbacks = callback;
		}
		else
		{
			callbacks += callback;
		}

		if (IsSendMessageToObserver)
		{
			callback(Value);
		}
	}

	public void RemoveCallback(ValueCallback<T> callback)
	{
		if (null == callbacks)
		{
			return;
		}

		callbacks -= callback;
	}

	public void ResetCallback()
	{
		callbacks = null;
	}

	public bool IsCryptoProperty
	{
		get { return isCryptoProperty; }
	}
}

public class DelegateIntCryptoProperty : DelegateCryptoProperty<int>
{
	public DelegateIntCryptoProperty(bool isCrypto) : base(isCrypto) { }

	override public int ValueNoneCrypto
	{
		set
		{
			MemoryStream mstream = new MemoryStream(stream);
			BinaryWriter writer = new BinaryWriter(mstream);
			// BinaryWriter stores the int as 4 little-endian bytes at offset 0, e.g. 5 becomes 05
			// 00 00 00; bytes after index 3 keep whatever was there.
			writer.Write(value);
			writer.Close();

			// Observers are called on every set, even when the value is unchanged.
			if (null != callbacks && IsSendMessageToObserver)
			{
				callbacks(value);
			}
		}
		get
		{
			return BitConverter.ToInt32(stream, 0);
		}
	}

	override public int ValueCrypto
	{
		set
		{
			MemoryStream mstream = new MemoryStream(stream);
			CryptoStream cstream = Weldato.Stream.CreateCryptoStream(mstream, key, iv, CryptoStreamMode.Write);
			cstream.Write(BitConverter.GetBytes(value), 0, 4);
			// Closing flushes the final cipher block into the buffer; without it the encrypted
			// bytes would not all be written.
			cstream.Close();

			if (null != callbacks && IsSendMessageToObserver)
			{
				callbacks(value);
			}
		}
		get
		{
			MemoryStream mstream = new MemoryStream(stream);
			CryptoStream cstream = Weldato.Stream.CreateCryptoStream(mstream, key, iv, CryptoStreamMode.Read);
			byte[] buf = new byte[StreamSize];
			// Decrypts from the start of the buffer and keeps only the first 4 plaintext bytes.
			cstream.Read(buf, 0, 4);
			cstream.Close();

			return BitConverter.ToInt32(buf, 0);
		}
	}
}

public class DelegateFloatCryptoProperty : DelegateCryptoProperty<float>
{
	public DelegateFloatCryptoProperty(bool isCrypto) : base(isCrypto) { }

	override public float ValueNoneCrypto
	{
		set
		{
			MemoryStream mstream = new MemoryStream(stream);
			BinaryWriter writer = new BinaryWriter(mstream);
			writer.Write(value);
			writer.Close();

			if (null != callbacks && IsSendMessageToObserver)
			{
				callbacks(value);
			}
		}
		get
		{
			return BitConverter.ToSingle(stream, 0);
		}
	}

	override public float ValueCrypto
	{
		set
		{
			MemoryStream mstream = new MemoryStream(stream);
			CryptoStream cstream = Weldato.Stream.CreateCryptoStream(mstream, key, iv, CryptoStreamMode.Write);
			cstream.Write(BitConverter.GetBytes(value), 0, 4);
			cstream.Close();

			if (null != callbacks && IsSendMessageToObserver)
			{
				callbacks(value);
			}
		}
		get
		{
			MemoryStream mstream = new MemoryStream(stream);
			CryptoStream cstream = Weldato.Stream.CreateCryptoStream(mstream, key, iv, CryptoStreamMode.Read);
			byte[] buf = new byte[StreamSize];
			cstream.Read(buf, 0, 4);
			cstream.Close();

			return BitConverter.ToSingle(buf, 0);
		}
	}
}
