/*
 * Declares WebSocket frame opcodes, with values as carried in the frame's four-bit opcode field.
 */
namespace WebSocketSharp
{
    public enum Opcode : byte
    {
        Cont = 0x0,
        Text = 0x1,
        Binary = 0x2,
        Close = 0x8,
        Ping = 0x9,
        Pong = 0xa
    }
}
