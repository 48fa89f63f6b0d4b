/*
 * Wraps the BitConverter overloads so each primitive value becomes its bytes in the machine's byte
 * order, and adds a string overload built from them.
 */
using System.Collections.Generic;
using System;

public class ByteConverter
{
    public static byte[] GetBytes(bool value)
    {
        return BitConverter.GetBytes(value);    // 1 byte
    }

    public static byte[] GetBytes(char value)
    {
        return BitConverter.GetBytes(value);    // 2 byte
    }

    public static byte[] GetBytes(double value)
    {
        return BitConverter.GetBytes(value);    // 8 byte
    }

    public static byte[] GetBytes(float value)
    {
        return BitConverter.GetBytes(value);    // 4 byte
    }

    public static byte[] GetBytes(int value)
    {
        return BitConverter.GetBytes(value);    // 4 byte
    }

    public static byte[] GetBytes(long value)
    {
        return BitConverter.GetBytes(value);    // 8 byte
    }

    public static byte[] GetBytes(short value)
    {
        return BitConverter.GetBytes(value);    // 2 byte
    }

    public static byte[] GetBytes(uint value)
    {
        return BitConverter.GetBytes(value);    // 4 byte
    }

    public static byte[] GetBytes(ulong value)
    {
        return BitConverter.GetBytes(value);    // 8 byte
    }

    public static byte[] GetBytes(ushort value)
    {
        return BitConverter.GetBytes(value);    // 2 byte
    }

    /// <summary>
    /// Joins the two bytes of each UTF-16 char in order, with no length prefix or terminator, so
    /// "ab" gives four bytes. An empty string gives an empty array, and a null string throws when
    /// it is enumerated.
    /// </summary>
    public static byte[] GetBytes(string value)
    {
        List<byte> bytes = new List<byte>();
        foreach (char c in value)
        {
            bytes.AddRange(BitConverter.GetBytes(c));
        }

        return bytes.ToArray();
    }
}
