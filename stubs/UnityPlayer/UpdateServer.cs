// Stand-in for the game's hot-update server: builds the update files from a source folder (version, asset list,
// manifest, bundles in the stand-in bundle format) and serves a folder over HTTP on 127.0.0.1, with Range requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

public sealed class UpdateServer : IDisposable
{
    HttpListener _listener;
    readonly string _root;
    /// <summary>Each request served: its path and its Range header (or null).</summary>
    public readonly List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();
    public int Port { get; private set; }
    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

    /// <summary>Serves the files under root; port 0 picks a free one.</summary>
    public UpdateServer(string root, int port = 0)
    {
        _root = Path.GetFullPath(root);
        for (int tries = 0; ; tries++)
        {
            Port = port != 0 ? port : new System.Random().Next(20000, 60000);
            // A listener that failed to start is closed, so each try takes a new one.
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url);
            try { _listener.Start(); break; }
            catch (HttpListenerException) when (port == 0 && tries < 20) { }
        }
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = _listener.GetContext(); } catch (Exception) { return; }
            try { Answer(ctx); } catch (Exception) { } finally { try { ctx.Response.Close(); } catch (Exception) { } }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
        string range = ctx.Request.Headers["Range"];
        lock (Requests) Requests.Add(new KeyValuePair<string, string>(path, range));
        string file = Path.GetFullPath(Path.Combine(_root, path));
        if (!file.StartsWith(_root + Path.DirectorySeparatorChar) || !File.Exists(file)) { ctx.Response.StatusCode = 404; return; }
        byte[] bytes = File.ReadAllBytes(file);
        int from = 0;
        if (range != null && range.StartsWith("bytes=") && int.TryParse(range.Substring(6).TrimEnd('-'), out from) && from < bytes.Length)
        {
            ctx.Response.StatusCode = 206;
            ctx.Response.AddHeader("Content-Range", "bytes " + from + "-" + (bytes.Length - 1) + "/" + bytes.Length);
        }
        else from = 0;
        ctx.Response.ContentLength64 = bytes.Length - from;
        ctx.Response.OutputStream.Write(bytes, from, bytes.Length - from);
    }

    public void Dispose() { try { _listener.Stop(); _listener.Close(); } catch (Exception) { } }

    /// <summary>
    /// Builds the files of one platform's update root from a source folder holding: version, asset_list.json,
    /// manifest.json (bundle to its direct dependencies), bundles/&lt;bundle name&gt; (the body of each bundle:
    /// {"assets": {...}}) and StreamingAssets/bundles/ (those the app ships too). Each bundle gets the EncryRes header
    /// and is served as &lt;name&gt;.&lt;md5&gt;, listed in asset_bundle_list_&lt;version&gt;.json. For the app, only
    /// the shipped bundles, each as &lt;name&gt;, listed in asset_bundle_list.json.
    /// </summary>
    public static void Build(string src, string root, bool app = false)
    {
        string version = File.ReadAllText(Path.Combine(src, "version")).Trim();
        string dir = Path.Combine(root, "asset_bundle");
        Directory.CreateDirectory(dir);
        if (!app) File.WriteAllText(Path.Combine(root, "version"), version);
        File.Copy(Path.Combine(src, "asset_list.json"), Path.Combine(dir, "asset_list.json"), true);
        string manifest = "{\"assets\": {\"AssetBundleManifest\": {\"bundles\": " + File.ReadAllText(Path.Combine(src, "manifest.json")) + "}}}";
        File.WriteAllBytes(Path.Combine(dir, "asset_bundle"), Pack("asset_bundle", manifest));
        var list = new ABList { platform = Path.GetFileName(root.TrimEnd('/', '\\')) };
        foreach (string bundles in app ? new[] { Path.Combine(src, "StreamingAssets", "bundles") } : new[] { Path.Combine(src, "bundles"), Path.Combine(src, "StreamingAssets", "bundles") })
            foreach (string f in Directory.GetFiles(bundles, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetRelativePath(bundles, f).Replace('\\', '/');
                byte[] bytes = Pack(name, File.ReadAllText(f));
                string md5 = Util.md5ByteArray(bytes);
                string target = Path.Combine(dir, app ? name : name + "." + md5);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllBytes(target, bytes);
                list.files[name] = new ABFileInfo { strmd5 = md5, size = bytes.Length };
            }
        File.WriteAllText(Path.Combine(dir, app ? "asset_bundle_list.json" : string.Format("asset_bundle_list_{0}.json", version.Replace('.', '_'))), JsonMapper.ToJson(list));
    }

    /// <summary>
    /// A bundle file: the EncryRes header of its name, then its body. The header's prefix is random: a fixed one keeps
    /// an unchanged bundle's bytes and md5 from one build of the site to the next.
    /// </summary>
    public static byte[] Pack(string name, string body)
    {
        byte[] head = EncryRes.GenEncryBytes(name);
        for (int i = 0; i < head.Length - EncryRes.HeadLength; i++) head[i] = (byte)'A';
        return head.Concat(Encoding.UTF8.GetBytes(body)).ToArray();
    }

    /// <summary>
    /// Installs the app: its package (Application.dataPath, unpacked) holds under assets/ what the app ships in
    /// StreamingAssets: the asset list, the manifest, the bundles of StreamingAssets/bundles and their list.
    /// </summary>
    public static void InstallStreamingAssets(string gameRoot)
    {
        string assets = Path.Combine(Application.dataPath, "assets");
        if (Directory.Exists(assets)) Directory.Delete(assets, true);
        Build(Path.Combine(gameRoot, "stubs", "UpdateServer"), assets, true);
    }

    /// <summary>The port of the update root that Resources/remote_config names (on this machine).</summary>
    public static int ConfiguredPort(string gameRoot)
    {
        JsonData config = JsonMapper.ToObject(File.ReadAllText(Path.Combine(gameRoot, "001_Lannotro", "Resources", "remote_config.json")));
        return new Uri((string)config["resource_ip"]).Port;
    }

    /// <summary>The player's update server (option --update-server PORT, 0 for none): builds stubs/UpdateServer into a folder and serves it on the given port.</summary>
    public static UpdateServer Start(string gameRoot, string dataDir, int port)
    {
        string root = Path.Combine(dataDir, "update-server");
        if (Directory.Exists(root)) Directory.Delete(root, true);
        Build(Path.Combine(gameRoot, "stubs", "UpdateServer"), Path.Combine(root, "res", "android"));
        var server = new UpdateServer(root, port);
        Console.WriteLine("[player] update server on " + server.Url + " serving " + root);
        return server;
    }
}
