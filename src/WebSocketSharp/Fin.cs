/*
 * Declares the frame FIN bit as a byte: More (0) for a fragment, Final (1) for the last.
 */
namespace WebSocketSharp
{
    internal enum Fin : byte
    {
        More = 0x0,
        Final = 0x1
    }
}
