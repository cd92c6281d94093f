// Stand-in for websocket-sharp's MessageEventArgs (the fork SocketIOComponent uses): Data is the received
// message's bytes.
using System;

namespace WebSocketSharp
{
    public class MessageEventArgs : EventArgs
    {
        internal MessageEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
