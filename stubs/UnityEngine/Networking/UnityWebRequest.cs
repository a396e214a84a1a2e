// Stand-in for the Unity engine: UnityWebRequest, real HTTP through HttpClient (and file:// and jar:file:// reads).
// A request runs on a worker; a frame after Send() that looks at it waits for it (up to WaitSeconds), so runs repeat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        static readonly HttpClient s_client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        /// <summary>Longest real time a frame waits for a request in flight before going on.</summary>
        public static float WaitSeconds = 10f;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        internal byte[] uploadData;
        internal string uploadContentType;
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        Task _task;
        int _sentFrame;
        volatile bool _done;
        long _downloaded;

        /// <summary>
        /// Reading isDone blocks the calling thread for up to WaitSeconds once a frame has passed
        /// since Send, unlike Unity, which never blocks and only reports the current state.
        /// </summary>
        public bool isDone { get { Wait(); return _done; } }
        public bool isError { get { return isDone && error != null; } }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes { get { return (ulong)Interlocked.Read(ref _downloaded); } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 here, unlike Unity, which reports the fraction
        /// received so far.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : 0f; } }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value) { _headers[name] = value; }

        public AsyncOperation Send()
        {
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            _sentFrame = Time.frameCount;
            _task = Task.Run(Run);
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Run()
        {
            try
            {
                var uri = new Uri(HostMap.Resolve(url));
                if (uri.IsFile || uri.Scheme == "jar")
                {
                    byte[] b = uri.IsFile ? (File.Exists(uri.LocalPath) ? File.ReadAllBytes(uri.LocalPath) : null) : AppPackage.Read(url);
                    if (b == null) { responseCode = 404; error = "Cannot open file " + url; return; }
                    downloadHandler.Receive(b, b.Length);
                    Interlocked.Add(ref _downloaded, b.Length);
                    responseCode = 200;
                    return;
                }
                var msg = new HttpRequestMessage(new HttpMethod(method), uri);
                // A Content-Type set through SetRequestHeader is skipped here, since only
                // uploadContentType or the form default reaches the body, unlike Unity, which
                // sends it.
                foreach (var h in _headers)
                    if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && h.Key != "Content-Type") error = "bad header " + h.Key;
                if (uploadData != null)
                {
                    msg.Content = new ByteArrayContent(uploadData);
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadContentType ?? "application/x-www-form-urlencoded");
                }
                using (var resp = await s_client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, _cancel.Token))
                {
                    responseCode = (long)resp.StatusCode;
                    using (var s = await resp.Content.ReadAsStreamAsync(_cancel.Token))
                    {
                        var buf = new byte[16384];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length, _cancel.Token)) > 0)
                        {
                            downloadHandler.Receive(buf, n);
                            Interlocked.Add(ref _downloaded, n);
                        }
                    }
                }
            }
            catch (OperationCanceledException) { error = "Request aborted"; }
            catch (HttpRequestException e) { error = e.InnerException is IOException ? "Failed to receive data" : "Cannot connect to destination host"; }
            catch (IOException) { error = "Failed to receive data"; }
            catch (Exception e) { error = e.Message; }
            finally { _done = true; }
        }

        void Wait()
        {
            if (_done || _task == null || Time.frameCount == _sentFrame) return;
            _task.Wait(TimeSpan.FromSeconds(WaitSeconds));
        }

        public void Abort()
        {
            if (_task == null || _done) return;
            _cancel.Cancel();
            try { _task.Wait(TimeSpan.FromSeconds(WaitSeconds)); } catch (AggregateException) { }
        }

        public void Dispose() { if (!_done) _cancel.Cancel(); }
    }
}
