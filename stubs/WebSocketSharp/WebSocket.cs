// Stand-in for websocket-sharp's WebSocket (the fork SocketIOComponent uses): a small binary-message client
// over System.Net.WebSockets.ClientWebSocket. Connect blocks; received messages and the close arrive on a
// background thread, as in websocket-sharp.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace WebSocketSharp
{
    public class WebSocket
    {
        private readonly Uri _uri;
        private ClientWebSocket _client;

        public event EventHandler OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        [Obsolete("The fork marks this constructor obsolete.")]
        public WebSocket(string url)
        {
            _uri = new Uri(url);
        }

        public bool IsConnected
        {
            get
            {
                var client = _client;
                return client != null && client.State == System.Net.WebSockets.WebSocketState.Open;
            }
        }

        public void Connect()
        {
            if (IsConnected)
            {
                return;
            }
            var client = new ClientWebSocket();
            try
            {
                client.ConnectAsync(_uri, CancellationToken.None).Wait();
            }
            catch (Exception e)
            {
                // A failed connect raises only OnError here, where websocket-sharp also raises
                // OnClose with code 1006.
                client.Dispose();
                Error(e);
                return;
            }
            _client = client;
            if (OnOpen != null)
            {
                OnOpen(this, EventArgs.Empty);
            }
            Task.Run(() => Receive(client));
        }

        public void Close()
        {
            var client = _client;
            if (client == null || client.State != System.Net.WebSockets.WebSocketState.Open)
            {
                return;
            }
            try
            {
                client.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait();
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        public bool Send(byte[] data)
        {
            var client = _client;
            if (client == null || client.State != System.Net.WebSockets.WebSocketState.Open)
            {
                return false;
            }
            try
            {
                client.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
                return true;
            }
            catch (Exception e)
            {
                Error(e);
                return false;
            }
        }

        private void Receive(ClientWebSocket client)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            ushort code = 1006;
            string reason = string.Empty;
            try
            {
                while (client.State == System.Net.WebSockets.WebSocketState.Open)
                {
                    var result = client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty);
                        reason = result.CloseStatusDescription ?? string.Empty;
                        if (client.State == System.Net.WebSockets.WebSocketState.CloseReceived)
                        {
                            client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait();
                        }
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        var data = message.ToArray();
                        message.SetLength(0);
                        if (OnMessage != null)
                        {
                            OnMessage(this, new MessageEventArgs(data));
                        }
                    }
                }
                if (client.CloseStatus.HasValue)
                {
                    code = (ushort)client.CloseStatus.Value;
                    reason = client.CloseStatusDescription ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                Error(e);
            }
            var args = new CloseEventArgs(new PayloadData(code, reason));
            args.WasClean = code != 1006;
            if (OnClose != null)
            {
                OnClose(this, args);
            }
        }

        private void Error(Exception e)
        {
            if (OnError != null)
            {
                OnError(this, new ErrorEventArgs(e.GetBaseException().Message));
            }
        }
    }
}
