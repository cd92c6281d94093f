/*
 * Declares connection states as ushort values, from Connecting at 0 to Closed at 3.
 */
namespace WebSocketSharp
{
    public enum WebSocketState : ushort
    {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3
    }
}
