/*
 * Implements XXTEA block encryption over byte arrays. The byte overloads pack data into
 * little-endian 32-bit words, run the word-level rounds and unpack the result. Encryption appends
 * the plain length as an extra word, so decryption can trim the padding and reject a stored length
 * that does not fit, throwing XXTEAException.
 */
using System;
using System.Text;

public class XXTEAException : Exception
{
    public XXTEAException()
    { }
    public XXTEAException(string message)
        : base(message)
    { }
    public XXTEAException(string message, Exception inner)
        : base(message, inner)
    { }
}

public class XXTEA
{
    private XXTEA() { }

    public static byte[] Encrypt(byte[] Data, string key)
    {
        return Encrypt(Data, Encoding.UTF8.GetBytes(key));
    }

    /// <summary>
    /// For example, 5 bytes become two data words plus a length word of 5, so the result is 12
    /// bytes. Empty data is returned as the same array.
    /// </summary>
    public static byte[] Encrypt(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        return ToByteArray(Encrypt(ToUInt32Array(Data, true), ToUInt32Array(Key, false)), false);
    }

    public static byte[] Decrypt(byte[] Data, string key)
    {
        return Decrypt(Data, Encoding.UTF8.GetBytes(key));
    }

    /// <summary>
    /// Input words are taken as they are, and the last decrypted word sets the output length, which
    /// ToByteArray checks.
    /// </summary>
    public static byte[] Decrypt(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        return ToByteArray(Decrypt(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), true);
    }

    /// <summary>
    /// Works in place on v and returns it. Only k[0] to k[3] are indexed, so key bytes beyond the
    /// first 16 have no effect, and shorter keys are padded with zero words.
    /// </summary>
    public static UInt32[] Encrypt(UInt32[] v, UInt32[] k)
    {
        Int32 n = v.Length - 1;

        if (n < 1)
        {
            return v;
        }
        if (k.Length < 4)
        {
            UInt32[] Key = new UInt32[4];
            k.CopyTo(Key, 0);
            k = Key;
        }
        UInt32 z = v[n], y = v[0], sum = 0, e;
        // The round count falls as the array grows: 3 words (n = 2) give 6 + 52/3 = 23 rounds.
        Int32 p, q = 6 + 52 / (n + 1);

        // unchecked makes the additions wrap modulo 2^32 even in a checked build.
        unchecked
        {
            UInt32 delta = 0x9e3779b9;
            while (0 < q--)
            {
                sum += delta;
                e = sum >> 2 & 3;
                for (p = 0; p < n; p++)
                {
                    y = v[p + 1];
                    z = v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                }
                y = v[0];
                z = v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }
        }
        return v;
    }

    /// <summary>
    /// Undoes Encrypt by walking the words from last to first and subtracting the same mix values.
    /// </summary>
    public static UInt32[] Decrypt(UInt32[] v, UInt32[] k)
    {
        Int32 n = v.Length - 1;

        if (n < 1)
        {
            return v;
        }
        if (k.Length < 4)
        {
            UInt32[] Key = new UInt32[4];
            k.CopyTo(Key, 0);
            k = Key;
        }
        UInt32 z = v[n], y = v[0], sum, e;
        Int32 p, q = 6 + 52 / (n + 1);

        unchecked
        {
            UInt32 delta = 0x9e3779b9;
            // Starts at the sum the final encryption round reached, q wrapped additions of delta.
            // The loop subtracts delta until the sum is zero, which takes q rounds.
            sum = (UInt32)(q * delta);
            while (sum != 0)
            {
                e = sum >> 2 & 3;
                for (p = n; p > 0; p--)
                {
                    z = v[p - 1];
                    y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                }
                z = v[n];
                y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                sum -= delta;
            }
        }
        return v;
    }

    private static UInt32[] ToUInt32Array(Byte[] Data, Boolean IncludeLength)
    {
        // Rounds the word count up, so 5 bytes give 2 words; with IncludeLength, one more word
        // holds the byte count.
        Int32 n = (((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1));
        UInt32[] Result;

        if (IncludeLength)
        {
            Result = new UInt32[n + 1];
            Result[n] = (UInt32)Data.Length;
        }
        else
        {
            Result = new UInt32[n];
        }
        n = Data.Length;
        for (Int32 i = 0; i < n; ++i)
        {
            // Byte i goes into word i/4 at bit 8*(i%4), so the bytes 1, 2, 3, 4 pack to
            // 0x04030201.
            Result[i >> 2] |= (UInt32)Data[i] << ((i & 3) << 3);
        }
        return Result;
    }

    private static Byte[] ToByteArray(UInt32[] Data, Boolean IncludeLength)
    {
        Int32 n = Data.Length << 2;

        if (IncludeLength)
        {
            // The stored length must fit within the decrypted words' bytes, for example at most 12
            // for 3 words. A value cast from above Int32.MaxValue turns negative and also fails
            // the check.
            Int32 m = (Int32)Data[Data.Length - 1];

            if (m < 0 || m > n)
            {
                throw new XXTEAException("XXTEA Decrypt Error: Wrong input data.");
            }
            else
            {
                n = m;
            }

        }
        Byte[] Result = new Byte[n];

        for (Int32 i = 0; i < n; i++)
        {
            Result[i] = (Byte)(Data[i >> 2] >> ((i & 3) << 3));
        }
        return Result;
    }
}
