/*
 * Declares a one-byte byte-order enum, with Little as 0 and Big as 1.
 */
namespace WebSocketSharp
{
    public enum ByteOrder : byte
    {
        Little,
        Big
    }
}
