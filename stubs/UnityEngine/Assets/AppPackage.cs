// Stand-in for the Unity engine on Android: a file inside the app's package (Application.dataPath, unpacked as a folder,
// so that the game's Lua folders under it can hold scripts), named as Unity names it: "<apk>!assets/<file>" for
// AssetBundle.LoadFromFile, "jar:file://<apk>!/assets/<file>" for a request.
using System;
using System.IO;

namespace UnityEngine
{
    internal static class AppPackage
    {
        /// <summary>The bytes of the package's entry that the path names; null when it names none.</summary>
        internal static byte[] Read(string path)
        {
            if (path.StartsWith("jar:file://", StringComparison.Ordinal)) path = path.Substring(11);
            int bang = path.IndexOf('!');
            if (bang < 0) return null;
            string file = Path.Combine(path.Substring(0, bang), path.Substring(bang + 1).TrimStart('/'));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
