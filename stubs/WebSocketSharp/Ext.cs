// Stand-in for websocket-sharp's Ext: the two byte-array helpers CloseEventArgs calls.
using System;

namespace WebSocketSharp
{
    internal static class Ext
    {
        internal static T[] SubArray<T>(this T[] array, int startIndex, int length)
        {
            var sub = new T[length];
            Array.Copy(array, startIndex, sub, 0, length);
            return sub;
        }

        internal static ushort ToUInt16(this byte[] source, ByteOrder sourceOrder)
        {
            return sourceOrder == ByteOrder.Big
                   ? (ushort)((source[0] << 8) | source[1])
                   : (ushort)((source[1] << 8) | source[0]);
        }
    }
}
