/*
 * Wraps zlib compression from Ionic.Zlib for text. Strings become raw compressed bytes or a Base64
 * string of them. The Decompress overloads reverse either form and decode the inflated bytes as
 * UTF-8.
 */
using System;
using Ionic.Zlib;
using UnityEngine;
using System.Text;

namespace Assets.SimpleZip
{    
    public static class Zip
    {        
        public static byte[] Compress(string text)
        {
            return ZlibStream.CompressString (text);
        }
        public static string CompressToString(string text)
        {
            return Convert.ToBase64String(Compress(text));
        }

        public static string Decompress(byte[] bytes)
        {
            return Encoding.UTF8.GetString(ZlibStream.UncompressBuffer (bytes));
        }
        /// <summary>
        /// Expects the Base64 form made by CompressToString; Convert.FromBase64String throws
        /// FormatException on malformed input.
        /// </summary>
        public static string Decompress(string data)
        {
            return Decompress(Convert.FromBase64String(data));
        }
    }
}
