using System;
using System.Security.Cryptography;
using UnityEngine;

namespace Weldato
{
	public class Security
	{
		public class RC4
		{
			/// <summary>
			/// box is the 256-entry state, and key holds the key repeated to the same length.
			/// </summary>
			public byte[] box = new byte[256];
			public byte[] key = new byte[256];
		}

		/**
         * <summary>Reverses RC4 crypto. Can be used for both encryption and decryption</summary>
         * <param name="src">RC4 src code</param>
         * <param name="key">Crypto key</param>
         */
		public static void RC4EnCode(byte[] src, int startIndex, int count, byte[] key)
		{
			//s-box初始化运算
			RC4 rc4 = new RC4();

            // The key is repeated to fill 256 slots, e.g. a 16-byte key repeats 16 times. An empty
            // key throws here through the modulo.
            int keyLen = key.Length;
			for (int i = 0; i < 256; i++)
			{
				rc4.key[i] = key[i % keyLen];
				rc4.box[i] = Convert.ToByte(i);
			}

			//正式初始化s-box
			int j = 0;
			for (int i = 0; i < 256; i++)
			{
				j = (j + rc4.box[i] + rc4.key[i]) % 256;
				Swap(ref rc4.box[i], ref rc4.box[j]);
			}

			//s-box加密/解密运算
			int a = 0;
			int b = 0;
			byte k;

			// XOR keystream, so a second pass with the same key restores the input, which is why
			// RC4DeCode just calls this. State restarts on every call, so one call over a range
			// differs from two calls over its halves.
			for (int i = startIndex; i < startIndex + count; i++)
			{
				a = (a + 1) % 256;
				b = (b + rc4.box[a]) % 256;

				Swap(ref rc4.box[a], ref rc4.box[b]);

				k = rc4.box[(rc4.box[a] + rc4.box[b]) % 256];
				//加密
				{
					src[i] = (byte)(src[i] ^ k);
				}
			}
		}

		public static void RC4DeCode(byte[] src, int startIndex, int count, byte[] key)
		{
			RC4EnCode(src, startIndex, count, key);
		}

		public static void Swap(ref byte a, ref byte b)
		{
			a = (byte)(a ^ b);
			b = (byte)(b ^ a);
			a = (byte)(a ^ b);
		}

		// 保안을 위한 Key값을 기기에 따라 다르게 맵핑하기 위한 프로퍼티 >> 필요한 경우에만 참조
		public static string DeviceID
		{
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

		// Client가 제어할 수 없는 기본 Key값 >> 외부에서 참조하지 않도록 한다.
		public static string DefaultKey
		{
			get 
			{
				return "00000000000000000000000000000000";
			}
		}

		// Client가 제어할 수 없는 기본 IV값 >> 외부에서 참조하지 않도록 한다.
		public static string DefaultIV
		{
			get
			{
				return "00000000000000000000000000000000";
			}
		}
	}
}
