// Stand-in for the device's name resolution: the player's setting that points host names the code names at this
// machine ("host" -> "127.0.0.1:port"). Those hosts are served by plain local stand-in servers, so a request to a
// mapped host goes to that address over plain HTTP, whatever the URL's scheme.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class HostMap
    {
        public static readonly Dictionary<string, string> Entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string Resolve(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var u) || !Entries.TryGetValue(u.Host, out var to)) return url;
            return "http://" + to + u.PathAndQuery;
        }
    }
}
