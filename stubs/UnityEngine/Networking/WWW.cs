// Stand-in for the Unity engine: WWW, a GET (or a POST with a WWWForm) through UnityWebRequest; file:// URLs read files.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest _request;

        public WWW(string url)
        {
            _request = UnityWebRequest.Get(url);
            _request.Send();
        }

        public WWW(string url, WWWForm form)
        {
            _request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer() };
            _request.uploadData = form.data;
            _request.uploadContentType = "application/x-www-form-urlencoded";
            _request.Send();
        }

        public WWW(string url, byte[] postData)
        {
            _request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer() };
            _request.uploadData = postData;
            _request.Send();
        }

        public string url { get { return _request.url; } }
        public bool isDone { get { return _request.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return _request.downloadProgress; } }
        /// <summary>Null on success; a transport error or the HTTP status line otherwise, as Unity gives it.</summary>
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (_request.error != null) return _request.error;
                // The reason comes from the HttpStatusCode enum name, so a 404 reads "404
                // NotFound" and a code the enum lacks, such as 599, reads "599 599", where Unity
                // gives a spaced phrase such as "404 Not Found".
                return _request.responseCode >= 400 ? _request.responseCode + " " + (System.Net.HttpStatusCode)_request.responseCode : null;
            }
        }
        public byte[] bytes { get { return isDone ? _request.downloadHandler.data : new byte[0]; } }
        public string text { get { return isDone ? _request.downloadHandler.text : ""; } }
        public void Dispose() { _request.Dispose(); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
    }
}
