// Plain stand-ins for the publisher's servers, on 127.0.0.1 in-process: sign-in (entrance, login page), push token
// registration, cross-promotion, REST tracking and receipt verification. HostMap points the code's hosts here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using UnityEngine;

public sealed class SdkServers : IDisposable
{
    /// <summary>
    /// An account issued by AddAccount: token is its key in Accounts, uid is a decimal string, and
    /// type is whatever the caller passed.
    /// </summary>
    public class Account { public string uid, token, type; }

    readonly HttpListener _listener = new HttpListener();
    public readonly string Address;
    /// <summary>
    /// Keyed by access token. Every access locks the dictionary, because Serve runs on its own
    /// thread.
    /// </summary>
    public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
    /// <summary>
    /// Each request's path and query is appended as it arrives. The list is locked because the
    /// listener thread writes to it while tests read it.
    /// </summary>
    public readonly List<string> Requests = new List<string>();
    public readonly List<NameValueCollection> DeviceTokens = new List<NameValueCollection>();
    public readonly HashSet<string> PaidReceipts = new HashSet<string>();
    /// <summary>The promotion the cross-promotion server offers, as its JSON; null offers none.</summary>
    public string Promotion;
    /// <summary>
    /// Starts at 1000 and increases with each account, so the first uid is 1000 and the second
    /// 1001.
    /// </summary>
    int _nextUid = 1000;

    public SdkServers()
    {
        // Binding to port 0 lets the OS pick a free port, which is read and released before
        // HttpListener takes it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "127.0.0.1:" + port;
        _listener.Prefixes.Add("http://" + Address + "/");
        _listener.Start();
        // A background thread does not keep the process alive after the tests end.
        new Thread(Serve) { IsBackground = true }.Start();
        // Each host the code calls is mapped to this listener's address.
        foreach (var host in new[] { "account-api.game-platform.example", "mb-notification.game-platform.example",
                                     "mobile-xsell.example", "api-rest.tracking.example", "payval-mobile.game-platform.example" })
            HostMap.Entries[host] = Address;
    }

    public Account AddAccount(string type)
    {
        var a = new Account { uid = (_nextUid++).ToString(), token = Guid.NewGuid().ToString("N"), type = type };
        lock (Accounts) Accounts[a.token] = a;
        return a;
    }

    void Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContext throws once the listener is stopped, and that ends the thread.
            try { ctx = _listener.GetContext(); } catch { return; }
            // Any failure while answering becomes a 500 carrying the message. If even that
            // response fails, the error is ignored so the loop keeps serving.
            try { Answer(ctx); } catch (Exception e) { try { Respond(ctx, 500, e.Message); } catch (Exception) { } }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string path = req.Url.AbsolutePath;
        var q = HttpUtility.ParseQueryString(req.Url.Query);
        lock (Requests) Requests.Add(req.Url.PathAndQuery);
        if (path.EndsWith("/entrance"))
        {
            Account a;
            // A missing access_token is looked up as the empty string, which no GUID token
            // matches, so the reply redirects to login.
            lock (Accounts) Accounts.TryGetValue(q["access_token"] ?? "", out a);
            // Keeps the request path up to its last slash, so /a/b/entrance gives /a/b and the
            // login and ingame URLs sit beside entrance.
            string appBase = "https://account-api.game-platform.example" + path.Substring(0, path.LastIndexOf('/'));
            if (a == null)
                Respond(ctx, 200, Json(("result", "empty"), ("action", "redirect"), ("target", appBase + "/login")));
            else
                Respond(ctx, 200, "{\"result\":\"" + a.type + "\",\"action\":\"none\",\"uid\":" + a.uid + ",\"access_token\":\"" + a.token +
                                  "\",\"ingameurl\":\"" + appBase + "/ingame?uid=" + a.uid + "\"}");
        }
        else if (path.EndsWith("/login"))
        {
            // The sign-in page: a guest by default, a verified user for ?user=name.
            var a = AddAccount(q["user"] != null ? "verified" : "guest");
            // Every visit creates a fresh account. The redirect goes to a custom scheme carrying
            // the token, uid, escaped ingame URL and type in the fragment.
            string ingame = "https://account-api.game-platform.example" + path.Substring(0, path.LastIndexOf('/')) + "/ingame?uid=" + a.uid;
            ctx.Response.Redirect("dranonex://token#access_token=" + a.token + "&uid=" + a.uid + "&ingameurl=" + Uri.EscapeDataString(ingame) + "&type=" + a.type);
            ctx.Response.Close();
        }
        else if (path.EndsWith("/android_device_token.php"))
        {
            lock (DeviceTokens) DeviceTokens.Add(q);
            Respond(ctx, 200, "{\"status\":1}");
        }
        else if (path.EndsWith("/prompt.php")) Respond(ctx, 200, Promotion ?? "{\"status\":\"0\"}");
        else if (path.EndsWith("/rest.php")) Respond(ctx, 200, "ok");
        else if (path.EndsWith("/gp_verify.php"))
        {
            // The receipt arrives in the form-encoded POST body.
            var form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
            string receipt = form["receipt"] ?? "";
            bool paid;
            lock (PaidReceipts) paid = PaidReceipts.Contains(receipt);
            string product = "";
            // A receipt that is not JSON or lacks productId leaves product empty instead of
            // failing the request.
            try { product = System.Text.Json.JsonDocument.Parse(receipt).RootElement.GetProperty("productId").GetString(); } catch { }
            // Only receipts added to PaidReceipts get status 1 with the product id.
            Respond(ctx, 200, paid ? Json(("status", "1"), ("product_id", product)) : "{\"status\":\"0\"}");
        }
        else Respond(ctx, 404, "not found");
    }

    static string Json(params (string k, string v)[] fields)
    {
        // Values are JSON-serialized so quotes are escaped, while keys are inserted as given; for
        // example, ("result","empty") gives {"result":"empty"}.
        return "{" + string.Join(",", fields.Select(f => "\"" + f.k + "\":" + System.Text.Json.JsonSerializer.Serialize(f.v))) + "}";
    }

    static void Respond(HttpListenerContext ctx, int status, string body)
    {
        byte[] b = Encoding.UTF8.GetBytes(body);
        ctx.Response.StatusCode = status;
        ctx.Response.OutputStream.Write(b, 0, b.Length);
        ctx.Response.Close();
    }

    /// <summary>
    /// Matches by prefix or substring, so either a path or a query fragment such as event=heartbeat
    /// selects requests.
    /// </summary>
    public List<string> RequestsTo(string path) { lock (Requests) return Requests.Where(r => r.StartsWith(path) || r.Contains(path)).ToList(); }

    public void Dispose()
    {
        // Close as well as Stop, so the connections it accepted go too (as UpdateServer does).
        _listener.Stop();
        _listener.Close();
        // Clears every host entry, not only the ones this instance added.
        HostMap.Entries.Clear();
    }
}
