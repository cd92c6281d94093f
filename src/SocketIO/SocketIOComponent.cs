/*
 * Keeps one WebSocket connection to a game server and routes binary packets to handlers keyed by a
 * pair of command numbers. Connect starts a reconnect thread and a ping-watch thread that loop
 * while _connected is true, and Close clears that flag so both loops end. Incoming chunks are
 * reassembled in HandleMessage, deserialized into DataPacket objects and queued under
 * eventQueueLock. Update drains the queue on the main thread and calls Fire, which invokes the
 * handlers registered through Subscribe for that key. Sends the socket refuses are held in a small
 * cache until ReSendMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using UnityEngine;
using WebSocketSharp;

namespace SocketIO
{
#pragma warning disable 618
    [DisallowMultipleComponent]
    public class SocketIOComponent : MonoSingleton<SocketIOComponent>
    {

        public bool DebugMode = false;

        public static readonly string EncryptKey = @"YOUR_SOCKET_ENCRYPT_KEY";
        private static byte[] _EncryptKeyBytes = null;
        /// <summary>
        /// Converted to UTF-8 on the first read and cached, so every later read returns the same
        /// array instance.
        /// </summary>
        public static byte[] EncryptKeyBytes
        {
            get
            {
                if (_EncryptKeyBytes == null)
                {
                    _EncryptKeyBytes = System.Text.Encoding.UTF8.GetBytes(SocketIOComponent.EncryptKey);
                }
                return _EncryptKeyBytes;
            }
        }

        /// <summary>
        /// HandleMessage waits for this many bytes before it reads the packet's total length,
        /// stored as a UInt16 at offset 2.
        /// </summary>
        public static readonly int HeadLength = 8;
        public string url = "ws://game-server.example:20088/";

        public bool autoConnect = true;
        /// <summary>
        /// Passed straight to Thread.Sleep, which takes milliseconds, so the default 5 pauses each
        /// waiting loop for 5 ms.
        /// </summary>
        public int reconnectDelay = 5;
        public float ackExpirationTime = 1800f;
        /// <summary>
        /// Both values are seconds; RunPingThread multiplies them by 1000 and floors, so the
        /// defaults become a 25000 ms pause between checks and a 60000 ms wait for a pong.
        /// </summary>
        public float pingInterval = 25f;
        public float pingTimeout = 60f;

        public WebSocket socket
        {
            get
            {
                return _ws;
            }
        }
#pragma warning restore 618

        public bool IsConnected
        {
            get
            {
                return _connected;
            }
        }

        /// <summary>
        /// _connected means a connection is wanted: Connect sets it and Close clears it, and both
        /// worker loops run while it is true. These flags are volatile because they are written and
        /// read on different threads.
        /// </summary>
        private volatile bool _connected;

        /// <summary>
        /// RunPingThread sets _thPinging and clears _thPong before it waits, and HandlePong
        /// reverses both. That ends the wait and keeps the socket open.
        /// </summary>
        private volatile bool _thPinging;
        private volatile bool _thPong;
        /// <summary>
        /// The last socket state Update saw; the ping thread also reads it to decide whether to
        /// start a check.
        /// </summary>
        private volatile bool _wsConnected;

        private Thread socketThread;
        private Thread pingThread;
        private WebSocket _ws;

        /// <summary>
        /// HandleMessage fills eventQueue and Update empties it, and each access happens inside a
        /// lock on eventQueueLock.
        /// </summary>
        private object eventQueueLock;
        private Queue<DataPacket> eventQueue;
        /// <summary>
        /// Holds packets whose Send returned false, up to MaxCacheMessageListCount; ReSendMessage
        /// replays them.
        /// </summary>
        private List<DataPacket> _cacheMessageList;
        private const int MaxCacheMessageListCount = 10;
        /// <summary>
        /// Maps a MessageKey string such as "3_12" to its handlers in subscription order.
        /// Unsubscribe removes a key once its list is empty.
        /// </summary>
        private Dictionary<string, List<Action<byte[]>>> _messageHandlers;

        #region Init
        void Awake()
        {
            // If Instance already returns a component, this logs and returns before base.Awake, so
            // this object builds no socket, queue or handler map.
            if(MonoSingleton<SocketIOComponent>.Instance != null)
            {
                Debug.LogError("more than one SocketIOComponent !");
                return;
            }

            base.Awake();

#pragma warning disable 618
            // The socket is only created here; Start or Connect opens it on the socket thread.
            _ws = new WebSocket(url);
#pragma warning restore 618

            _ws.OnOpen += OnOpen;
            _ws.OnMessage += OnMessage;
            _ws.OnError += OnError;
            _ws.OnClose += OnClose;

            _wsConnected = false;

            eventQueueLock = new object();
            eventQueue = new Queue<DataPacket>();
            _cacheMessageList = new List<DataPacket>();
            _messageHandlers = new Dictionary<string, List<Action<byte[]>>>();

            _connected = false;
        }

        public void ResetUrl(string newUrl)
        {
            url = newUrl;

            // StopSocket aborts both threads and closes the old socket. _connected is left
            // unchanged, and the check below depends on that.
            StopSocket();

            // Detaching the handlers keeps late events from the old socket away from this
            // component.
            _ws.OnOpen -= OnOpen;
            _ws.OnMessage -= OnMessage;
            _ws.OnError -= OnError;
            _ws.OnClose -= OnClose;

            _ws = null;

#pragma warning disable 618
            _ws = new WebSocket(newUrl);
#pragma warning restore 618

            _ws.OnOpen += OnOpen;
            _ws.OnMessage += OnMessage;
            _ws.OnError += OnError;
            _ws.OnClose += OnClose;

            // Resetting this lets Update raise WebSocketConnect once the new socket opens.
            _wsConnected = false;
            // A Connect call that no Close has followed reconnects at once with new threads bound
            // to the new socket.
            if (_connected)
            {
                Connect();
            }
        }

        void Start()
        {
            // Connect is static and works on Instance; Start runs after Awake, so _ws exists by
            // then.
            if (autoConnect)
            {
                Connect();
            }
        }
        #endregion

        #region Thread - Update
        /// <summary>
        /// Runs on Unity's main thread, so handlers reached through this Fire call run there. The
        /// lock is held while they run, so HandleMessage's enqueue waits until the drain finishes.
        /// </summary>
        void Update()
        {
            if (eventQueueLock != null)
            {
                lock (eventQueueLock)
                {
                    while (eventQueue.Count > 0)
                    {
                        DataPacket packet = eventQueue.Dequeue();

                        // Fire specific callback for this event
                        Fire(packet.mainCmd, packet.subCmd, packet.body);
                    }
                }
            }

            // Raises WebSocketConnect or WebSocketDisconnect only when IsConnected differs from
            // the last value seen, so each change fires one event.
            if (_ws != null && _wsConnected != _ws.IsConnected)
            {
                _wsConnected = _ws.IsConnected;
                if (_wsConnected)
                {
                    EventManager.Fire(EventManagerType.WebSocketConnect, null);
                }
                else
                {
                    EventManager.Fire(EventManagerType.WebSocketDisconnect, null);
                }
            }
        }
        #endregion

        #region Thread - Clear

        void OnDestroy()
        {
            base.OnDestroy();
            StopSocket();
        }

        // Stops the socket and ping threads and closes the connection.
        void StopSocket()
        {
            if (socketThread != null)
            {
                // Abort ends the loops at once, without waiting for them to see _connected turn
                // false.
                socketThread.Abort();
            }
            if(pingThread != null)
            {
                pingThread.Abort();
            }
            if (_ws != null)
            {
                _ws.Close();
            }
        }

        void OnApplicationQuit()
        {
            Close(); //close the socket because we are leaving the application, no need to wait for conformation
        }
        #endregion

        #region Open
        /// <summary>
        /// Attempts to connect to the server.
        /// </summary>
        public static void Connect()
        {
            if(MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }
            // Set before the threads start, because both loops exit as soon as they read it as
            // false.
            MonoSingleton<SocketIOComponent>.Instance._connected = true;

            // Each call starts a new pair of threads, both handed the current _ws; they keep using
            // that socket even after ResetUrl replaces the field.
            MonoSingleton<SocketIOComponent>.Instance.socketThread = new Thread(MonoSingleton<SocketIOComponent>.Instance.RunSocketThread);
            MonoSingleton<SocketIOComponent>.Instance.socketThread.Start(MonoSingleton<SocketIOComponent>.Instance._ws);

            MonoSingleton<SocketIOComponent>.Instance.pingThread = new Thread(MonoSingleton<SocketIOComponent>.Instance.RunPingThread);
            MonoSingleton<SocketIOComponent>.Instance.pingThread.Start(MonoSingleton<SocketIOComponent>.Instance._ws);
        }
        #endregion

        #region Close
        /// <summary>
        /// Disconnects the SocketIO client from the server
        /// </summary>
        public static void Close()
        {
            if(MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }


            // This only raises the event and clears the flag. The socket thread closes the socket
            // the next time its loop checks _connected.
            EventManager.Fire(EventManagerType.WebSocketDisconnect, null);
            MonoSingleton<SocketIOComponent>.Instance._connected = false;
        }

        #endregion

        #region private thread

        /// <summary>
        /// Keeps the given socket open while _connected is true. When the socket is open, the
        /// thread sleeps reconnectDelay ms and checks again. When it is closed, whether never
        /// opened, dropped or closed by the ping thread, it calls Connect again. Once the flag
        /// clears, the socket is closed and the thread ends.
        /// </summary>
        private void RunSocketThread(object obj)
        {
            WebSocket webSocket = (WebSocket)obj;
            //根据设置，自动重连
            while (_connected)
            {
                if (webSocket.IsConnected)
                {
                    Thread.Sleep(reconnectDelay);
                    continue;
                }
                webSocket.Connect();
            }
            webSocket.Close();
        }

        /// <summary>
        /// Idles while Update has not seen the socket open, then polls every 200 ms until the
        /// socket drops, HandlePong clears _thPinging, or timeout ms pass. Without a pong it closes
        /// the socket, and RunSocketThread then reconnects it; either way it waits interval ms.
        /// With the defaults, a missing pong closes the socket after 60000 ms, and the next check
        /// begins 25000 ms later.
        /// </summary>
        private void RunPingThread(object obj)
        {
            WebSocket webSocket = (WebSocket)obj;

            int timeout = Mathf.FloorToInt(pingTimeout * 1000);
            int interval = Mathf.FloorToInt(pingInterval * 1000);

            while (_connected)
            {
                if (!_wsConnected)
                {
                    Thread.Sleep(reconnectDelay);
                    continue;
                }
                
                _thPinging = true;
                _thPong = false;

                DateTime pingStart = DateTime.Now;
                while (webSocket.IsConnected && _thPinging && DateTime.Now.Subtract(pingStart).TotalMilliseconds < timeout)
                {
                    Thread.Sleep(200);
                }

                if (!_thPong)
                {
                    webSocket.Close();
                }
                Thread.Sleep(interval);
            }
        }

        #endregion

        #region WebSocket
        public static void SendMessage(object mainCmd, object subCmd)
        {
            // Sends the command pair with null data. The (int) casts unbox the arguments and throw
            // if the boxed value is not an int or an int-backed enum.
            SendMessage((int)mainCmd, (int)subCmd, null);
        }
        
        public static void SendMessage<T>(object mainCmd, object subCmd, T packet)
        {

        }

        public static void SendMessage(object mainCmd, object subCmd, byte[] data)
        {
            SendMessage((int)mainCmd, (int)subCmd, data);
        }

        /// <summary>
        /// The command numbers are narrowed to ushort, so in an unchecked context values above
        /// 65535 wrap; 65537 becomes 1.
        /// </summary>
        public static void SendMessage (int mainCmd, int subCmd, byte[] data)
        {
            if(MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }

            if (MonoSingleton<SocketIOComponent>.Instance.DebugMode)
            {
                Debug.Log(string.Format("[SocketIO] SendMessage : mainCmd:{0} subCmd:{1} dataLength:{2}", mainCmd, subCmd, data == null ? 0 : data.Length));
            }
            DataPacket packet = new DataPacket((ushort)mainCmd, (ushort)subCmd, data);
            SendMessage(packet);
        }

        /// <summary>
        /// When Send reports failure, the packet is cached for ReSendMessage and not retried here.
        /// Only SocketIOException is caught and logged; any other exception reaches the caller.
        /// </summary>
        public static void SendMessage (DataPacket dataPacket)
        {
            if(MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }

            try
            {
                if (!MonoSingleton<SocketIOComponent>.Instance.socket.Send(dataPacket.Serialize))
                {
                    //缓存消息
                    MonoSingleton<SocketIOComponent>.Instance.CacheMessage(dataPacket);
                }
            } catch (SocketIOException e)
            {
                Debug.LogError("" + e);
            }
        }

        /// <summary>
        /// Keeps at most 10 packets. Once the cache is full, each further unsent packet is logged
        /// and dropped.
        /// </summary>
        private void CacheMessage (DataPacket msg)
        {
            // 如果缓存数量超过10 就不继续缓存
            if (_cacheMessageList.Count < MaxCacheMessageListCount)
            {
                _cacheMessageList.Add(msg);
            } else
            {
                Debug.LogError("need send list cache is full");
            }
        }

        public static void ReSendMessage ()
        {
            if(MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }

            // count is taken before sending because a packet that fails again is appended to this
            // same list. RemoveRange then drops only the first count entries, so re-failed packets
            // stay cached. For example, with 3 cached and 1 failing again, the list holds 4 during
            // the loop and 1 afterwards.
            int count = MonoSingleton<SocketIOComponent>.Instance._cacheMessageList.Count;
            for (int i = 0; i < count; i++)
            {
                SendMessage(MonoSingleton<SocketIOComponent>.Instance._cacheMessageList[i]);
            }

            MonoSingleton<SocketIOComponent>.Instance._cacheMessageList.RemoveRange(0, count);
        }

        private void OnOpen(object sender, EventArgs e)
        {
            EventManager.Fire(EventManagerType.WebSocketOnOpen, null);
        }

        private void OnMessage(object sender, MessageEventArgs e)
        {
            if (DebugMode)
            {
                Debug.Log("[SocketIO] OnMessage: " + e.Data.Length);    
            }

            // Empty frames are rejected here so they never change the reassembly state.
            if(e.Data.Length == 0)
            {
                Debug.LogError("empty data receive");
                return;
            }

            HandleMessage(e.Data);
        }

        /// <summary>
        /// The receive buffer starts at 8192 bytes; HandleMessage grows it when a chunk or a
        /// declared length needs more, and never shrinks it.
        /// </summary>
        protected const int BUFFER_SIZE = 1024 * 8;

        protected byte[] ReceivedBytesBuffer = new byte[BUFFER_SIZE];
        /// <summary>
        /// Counts the bytes still missing. Before the header is complete it is HeadLength minus the
        /// bytes buffered; after that it is the declared total minus the bytes buffered.
        /// </summary>
        protected int bytesRemaining;
        protected int bufferOffset = 0;

        /// <summary>
        /// Becomes true once the header's length has been read; later chunks only count down
        /// bytesRemaining.
        /// </summary>
        protected bool isReadingSize = false;

        /// <summary>
        /// Reassembles packets that may span several WebSocket messages. Each chunk is appended;
        /// once 8 bytes are buffered the total is read, and the packet is queued when nothing is
        /// missing. For example, a 30-byte packet arriving as 10 and then 20 bytes leaves
        /// bytesRemaining at 20 after the first chunk and 0 after the second.
        /// </summary>
        private void HandleMessage (byte[] data)
        {
            //存下当前读到的数据
            if (data.Length > ReceivedBytesBuffer.Length - bufferOffset)
            {
                // Grows to exactly the bytes buffered plus this chunk, copying only the
                // bufferOffset valid bytes.
                byte[] newBuffer = new byte[bufferOffset + data.Length];
                Array.Copy(ReceivedBytesBuffer, newBuffer, bufferOffset);
                ReceivedBytesBuffer = newBuffer;
            }
            data.CopyTo(ReceivedBytesBuffer, bufferOffset);
            bufferOffset += data.Length;
            if (isReadingSize)
            {
                bytesRemaining -= data.Length;
            } else
            {
                if (bufferOffset >= HeadLength)
                {
                    isReadingSize = true;
                    //总长度
                    bytesRemaining = BitConverter.ToUInt16(ReceivedBytesBuffer, 2);

                    //处理分片
                    if (bytesRemaining > ReceivedBytesBuffer.Length)
                    {
                        Debug.LogError("Socket Buffer Size 扩容 , 从 " + ReceivedBytesBuffer.Length + " 到 " + bytesRemaining);
                        // The declared total includes the bytes already buffered, so a buffer that
                        // size holds the whole packet.
                        byte[] newBuffer = new byte[bytesRemaining];
                        Array.Copy(ReceivedBytesBuffer, newBuffer, bufferOffset);
                        ReceivedBytesBuffer = newBuffer;
                    }

                    // The packet is complete when bufferOffset equals the declared total, header
                    // bytes included.
                    bytesRemaining -= bufferOffset;
                } else
                {
                    // The header is still incomplete; 5 of 8 bytes gives 3. The next chunk takes
                    // this branch again and recomputes from bufferOffset.
                    bytesRemaining = HeadLength - bufferOffset;
                }
            }
            //bytesRemaining 不能小于0
            if (bytesRemaining < 0)
            {
                // Reached when more bytes arrived than the header declares, such as 24 buffered
                // against a total of 20. All buffered data is discarded, and parsing restarts with
                // the next chunk.
                Debug.LogError("OnMessage Has bug !");
                //重置
                bufferOffset = 0;
                isReadingSize = false;
                return;
            }

            if (bytesRemaining == 0)
            {
                //broadcaseData
                lock (eventQueueLock)
                {
                    // bufferOffset is passed as the length because the array may be larger than
                    // the packet. The lock is needed because Update dequeues on the main thread.
                    eventQueue.Enqueue(DataPacket.Deserialize(ReceivedBytesBuffer, bufferOffset));
                }
                //重置
                bufferOffset = 0;
                isReadingSize = false;
            }

        }

        private void HandlePing()
        {

        }

        private void HandlePong()
        {
            // Ends RunPingThread's wait and records the pong, so that round leaves the socket
            // open.
            _thPong = true;
            _thPinging = false;
        }
        #endregion

        #region ClientInterface

        private static string MessageKey (int mainCmd, int subCmd)
        {
            // Joins the two numbers with an underscore, so (3, 12) gives "3_12". Check, Subscribe,
            // Unsubscribe and Fire all build keys this way.
            return mainCmd+"_"+subCmd;
        }

        /// <summary>
        /// Reports whether this exact delegate is registered. Delegate equality compares target and
        /// method, so a method group on the same object matches, while a separately written lambda
        /// does not.
        /// </summary>
        public static bool Check(int mainCmd, int subCmd, Action<byte[]> handler)
        {
            if(MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return false;
            }
            string key = MessageKey(mainCmd, subCmd);
            if (MonoSingleton<SocketIOComponent>.Instance._messageHandlers.ContainsKey(key))
            {
                List<Action<byte[]>> mHandlers = MonoSingleton<SocketIOComponent>.Instance._messageHandlers[key];
                if (mHandlers == null)
                {
                    return false;
                }
                for (int i = 0; i < mHandlers.Count; i++)
                {
                    if (mHandlers[i].Equals(handler))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        public static void Subscribe (object mainCmd, object subCmd, Action<byte[]> handler)
        {
            Subscribe((int)mainCmd, (int)subCmd, handler);
        }

        /// <summary>
        /// Creates the list on a key's first use. A delegate already in the list is logged and not
        /// added, so each handler runs at most once per Fire.
        /// </summary>
        public static void Subscribe(int mainCmd, int subCmd, Action<byte[]> handler)
        {
            if (MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }

            string key = MessageKey(mainCmd, subCmd);
            List<Action<byte[]>> mHandlers;
            if (MonoSingleton<SocketIOComponent>.Instance._messageHandlers.ContainsKey(key))
            {
                mHandlers = MonoSingleton<SocketIOComponent>.Instance._messageHandlers[key];
            }
            else
            {
                mHandlers = new List<Action<byte[]>>();
                MonoSingleton<SocketIOComponent>.Instance._messageHandlers.Add(key, mHandlers);
            }
            bool isNew = true;
            for (int i = 0; i < mHandlers.Count; i++)
            {
                if (mHandlers[i].Equals(handler))
                {
                    isNew = false;
                    Debug.LogError("Subscribe same handler by key : " + key);
                    break;
                }
            }
            if (isNew)
            {
                mHandlers.Add(handler);
            }
        }

        /// <summary>
        /// Removes the first matching delegate and deletes the key when its list empties. An
        /// unknown key or a missing handler is only logged.
        /// </summary>
        public static void Unsubscribe(int mainCmd, int subCmd, Action<byte[]> handler)
        {
            if (MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("SocketIOComponent did not init");
                return;
            }

            string key = MessageKey(mainCmd, subCmd);
            List<Action<byte[]>> mHandlers;
            if (MonoSingleton<SocketIOComponent>.Instance._messageHandlers.ContainsKey(key))
            {
                mHandlers = MonoSingleton<SocketIOComponent>.Instance._messageHandlers[key];
            }
            else
            {
                Debug.LogError("Unsubscribe fail by key : " + key);
                return;
            }
            bool notFound = true;
            for (int i = 0; i < mHandlers.Count; i++)
            {
                if (mHandlers[i].Equals(handler))
                {
                    notFound = false;
                    mHandlers.RemoveAt(i);
                    if (mHandlers.Count == 0)
                    {
                        MonoSingleton<SocketIOComponent>.Instance._messageHandlers.Remove(key);
                    }
                    break;
                }
            }
            if (notFound)
            {
                Debug.LogError("Subscribe same handler by key : " + key);
            }
        }

        /// <summary>
        /// Calls each handler for the key in subscription order with arg; a key with no handlers
        /// runs nothing. Being public static, it runs on whatever thread calls it directly.
        /// </summary>
        public static void Fire (int mainCmd, int subCmd, byte[] arg = null)
        {
            if (MonoSingleton<SocketIOComponent>.Instance == null)
            {
                Debug.LogError("EventManager did not init");
                return;
            }

            string key = MessageKey(mainCmd, subCmd);
            if (MonoSingleton<SocketIOComponent>.Instance._messageHandlers.ContainsKey(key))
            {
                List<Action<byte[]>> mHandlers;
                mHandlers = MonoSingleton<SocketIOComponent>.Instance._messageHandlers[key];
                if (mHandlers == null)
                {
                    Debug.LogError("List<Action> is null in key : " + key);
                    return;
                }
                for (int i = 0; i < mHandlers.Count; i++)
                {
                    //通知逻辑去处理
                    mHandlers[i](arg);
                }
            }
        }
        #endregion

        #region Error
        private void OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            // Passes the ErrorEventArgs as the payload, while the open and close events pass null.
            EventManager.Fire(EventManagerType.WebSocketOnError, e);
        }
        #endregion

        #region Close

        private void OnClose(object sender, CloseEventArgs e)
        {
            EventManager.Fire(EventManagerType.WebSocketOnClose, null);
        }
        #endregion

    }
}
