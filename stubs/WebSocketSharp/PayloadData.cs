// Stand-in for websocket-sharp's PayloadData: only the close frame's application data (a big-endian status
// code followed by the UTF-8 reason), which CloseEventArgs reads.
using System;
using System.Text;

namespace WebSocketSharp
{
    internal class PayloadData
    {
        internal PayloadData(ushort code, string reason)
        {
            var text = Encoding.UTF8.GetBytes(reason ?? string.Empty);
            ApplicationData = new byte[2 + text.Length];
            ApplicationData[0] = (byte)(code >> 8);
            ApplicationData[1] = (byte)code;
            Array.Copy(text, 0, ApplicationData, 2, text.Length);
        }

        public byte[] ApplicationData { get; private set; }
    }
}
