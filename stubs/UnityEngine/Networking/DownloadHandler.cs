// Stand-in for the Unity engine: DownloadHandler and DownloadHandlerBuffer, the received bytes of a request.
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler
    {
        readonly MemoryStream _data = new MemoryStream();
        internal void Receive(byte[] buffer, int count) { lock (_data) _data.Write(buffer, 0, count); }
        public byte[] data { get { lock (_data) return _data.ToArray(); } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public bool isDone { get; internal set; }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler { }
}
