// Stand-in for Unity's UnityWebRequest, its handlers and WWWForm (UnityEngine.Networking and
// UnityEngine): real HTTP through one HttpClient. The request runs as a Task; isDone turns true
// when the response, a failure or the timeout arrives, and coroutines poll it each frame.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // The one form the game builds is never sent, so its fields are not kept.
    public class WWWForm
    {
        public void AddField(string fieldName, string value)
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;

        public string text
        {
            // Always decoded as UTF-8 here, whereas Unity's takes the charset from the response's
            // Content-Type and falls back to UTF-8 only when none is given.
            get { return received == null ? null : Encoding.UTF8.GetString(received); }
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static int pending;

        private UnityWebRequestAsyncOperation operation;
        private volatile bool done;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        // Seconds; 0 waits for ever.
        public int timeout { get; set; }

        public bool isDone
        {
            get { return done; }
        }

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        // Stand-in only: the number of requests still in flight.
        public static int pendingCount
        {
            get { return Volatile.Read(ref pending); }
        }

        // Obsolete in Unity (SendWebRequest replaced it), but the only one the game calls.
        [Obsolete]
        public UnityWebRequestAsyncOperation Send()
        {
            // A second call here returns the same operation and sends nothing again, whereas
            // Unity's throws once the request has already been sent.
            if (operation == null)
            {
                operation = new UnityWebRequestAsyncOperation(this);
                Interlocked.Increment(ref pending);
                Task.Run(Run);
            }
            return operation;
        }

        private async Task Run()
        {
            try
            {
                using (var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
                using (var message = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (uploadHandler != null && uploadHandler.payload != null)
                    {
                        message.Content = new ByteArrayContent(uploadHandler.payload);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                    }
                    try
                    {
                        using (HttpResponseMessage response = await client.SendAsync(message, cts.Token).ConfigureAwait(false))
                        {
                            byte[] body = await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                            if (downloadHandler != null)
                            {
                                downloadHandler.received = body;
                            }
                            if ((int)response.StatusCode >= 400)
                            {
                                isHttpError = true;
                                error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        isNetworkError = true;
                        error = "Request timeout";
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                // Unity reports only "Cannot connect to destination host", while here the
                // exception's message follows it in brackets.
                error = "Cannot connect to destination host (" + e.Message + ")";
            }
            finally
            {
                done = true;
                Interlocked.Decrement(ref pending);
            }
        }

        /// <summary>
        /// Empty here, so an unfinished request runs on and its handlers keep their data, whereas
        /// Unity's Dispose releases the request and, by default, its handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
