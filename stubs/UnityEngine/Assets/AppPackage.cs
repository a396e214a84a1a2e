// Stand-in for the Unity engine on Android: a file inside the app's package (Application.dataPath, a zip), named as
// Unity names it: "<apk>!assets/<file>" for AssetBundle.LoadFromFile, "jar:file://<apk>!/assets/<file>" for a request.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class AppPackage
    {
        /// <summary>The bytes of the package's entry that the path names; null when it names none.</summary>
        internal static byte[] Read(string path)
        {
            if (path.StartsWith("jar:file://", StringComparison.Ordinal)) path = path.Substring(11);
            int bang = path.IndexOf('!');
            if (bang < 0 || !File.Exists(path.Substring(0, bang))) return null;
            using (var zip = ZipFile.OpenRead(path.Substring(0, bang)))
            {
                var entry = zip.GetEntry(path.Substring(bang + 1).TrimStart('/'));
                if (entry == null) return null;
                using (var s = entry.Open())
                using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
            }
        }
    }
}
