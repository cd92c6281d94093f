/*
 * Declares one-byte compression methods, with None as 0 and Deflate as 1.
 */
namespace WebSocketSharp
{
    public enum CompressionMethod : byte
    {
        None,
        Deflate
    }
}
