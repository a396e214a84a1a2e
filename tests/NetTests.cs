/*
 * Runs NetSession against a local GameServer. The session's init, disconnect and message callbacks
 * fire off the test thread and drop strings into blocking queues, which Next drains with a five
 * second wait. Every test starts with ConnectAndReconnect, whose first handshake fails and whose
 * reconnect succeeds. The tests then check traffic, the resending of messages after an aborted
 * link, and which callback reports each kind of close.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>NetSession against the stand-in game server on 127.0.0.1.</summary>
public class NetTests : IDisposable
{
    readonly GameServer _server;
    readonly NetSession _session = new NetSession();
    /// <summary>
    /// Filled by the init callback; an empty string means the handshake succeeded.
    /// </summary>
    readonly BlockingCollection<string> _inits = new BlockingCollection<string>();
    readonly BlockingCollection<string> _disconnects = new BlockingCollection<string>();
    readonly BlockingCollection<string> _messages = new BlockingCollection<string>();

    public NetTests()
    {
        Game.Boot();
        rc4.rc4_key = 0;
        rc4.CreateContext();
        _server = new GameServer();
        _session.SetInitedCallBack(m => _inits.Add(m));
        _session.SetDisconnectCallBack(m => _disconnects.Add(m));
        _session.SetMessageReceiver(d => _messages.Add(Encoding.UTF8.GetString(d)));
    }

    public void Dispose()
    {
        _server.Dispose();
    }

    static string Next(BlockingCollection<string> c)
    {
        // TryTake waits up to 5000 ms, so a callback that never fires fails the test instead of
        // hanging it.
        Assert.True(c.TryTake(out string s, 5000), "no callback in 5 s");
        return s;
    }

    void Send(string s) { _session.WriteMessage(Encoding.UTF8.GetBytes(s)); }

    /// <summary>Connects: the handshake ends in the init callback with the redacted key's error; then reconnects.</summary>
    GameServer.Session ConnectAndReconnect()
    {
        _session.ConnectServer("127.0.0.1", _server.Port);
        // The first handshake fails inside OnSessionSign with a FormatException, yet the session
        // still allows Reconnect.
        string error = Next(_inits);
        Assert.Contains("FormatException", error);
        Assert.Contains("OnSessionSign", error);
        Assert.True(_session.IsClosed());
        Assert.False(_session.ConnectSuccess());
        Assert.True(_session.AllowReconnect());

        _session.Reconnect();
        Assert.Equal("", Next(_inits));
        Assert.True(_session.ConnectSuccess());
        // Single proves the server holds exactly one session, so the reconnect reused it.
        return _server.Sessions.Single();
    }

    [Fact]
    public void HandshakeFailsThenReconnectCarriesTraffic()
    {
        GameServer.Session s = ConnectAndReconnect();
        Send("hello");
        // The server echoes each message, so the same text comes back to the receiver.
        Assert.Equal("hello", Next(_messages));
        string big = string.Concat(Enumerable.Range(0, 3000).Select(i => "item" + (i % 97) + ","));
        Send(big);
        Assert.Equal(big, Next(_messages));
        Assert.Equal(new[] { "hello", big }, s.Messages.Select(m => Encoding.UTF8.GetString(m)));
    }

    [Fact]
    public void ReconnectResendsWhatEitherSideLost()
    {
        GameServer.Session s = ConnectAndReconnect();
        Send("one");
        Assert.Equal("one", Next(_messages));

        // While HoldFrames is set the server keeps incoming bytes aside; waiting on HeldBytes
        // makes sure lost has reached the server before the abort.
        _server.HoldFrames = true;
        Send("lost");
        Assert.True(SpinWait.SpinUntil(() => _server.HeldBytes > 0, 5000));
        _server.Kick(s, abort: true);
        // An aborted link reports something other than server disconnect and leaves reconnecting
        // allowed.
        Assert.NotEqual("server disconnect", Next(_disconnects));
        Assert.True(_session.AllowReconnect());
        _server.HoldFrames = false;
        _server.Send(s, Encoding.UTF8.GetBytes("while away"));

        _session.Reconnect();
        Assert.Equal("", Next(_inits));
        // After the reconnect, the message the server sent while the client was away arrives
        // first, then the echo of lost; the server's log below holds lost only once.
        Assert.Equal("while away", Next(_messages));
        Assert.Equal("lost", Next(_messages));
        Send("two");
        Assert.Equal("two", Next(_messages));
        Assert.Equal(new[] { "one", "lost", "two" }, s.Messages.Select(m => Encoding.UTF8.GetString(m)));
    }

    [Fact]
    public void ReconnectingAnOpenSessionKeepsTheTrafficAndLogoutIsQuiet()
    {
        GameServer.Session s = ConnectAndReconnect();
        Send("one");
        Assert.Equal("one", Next(_messages));

        _session.Reconnect();
        Assert.Equal("", Next(_inits));
        Send("two");
        Assert.Equal("two", Next(_messages));
        Assert.Equal(new[] { "one", "two" }, s.Messages.Select(m => Encoding.UTF8.GetString(m)));

        _session.Logout();
        Thread.Sleep(200);
        // Logout raises neither callback within 200 ms.
        Assert.Empty(_inits);
        Assert.Empty(_disconnects);
    }

    [Fact]
    public void ServerDisconnectGoesToTheDisconnectCallback()
    {
        GameServer.Session s = ConnectAndReconnect();
        _server.Kick(s, abort: false);
        Assert.Equal("server disconnect", Next(_disconnects));
        // A graceful kick forbids reconnecting and closes the session.
        Assert.False(_session.AllowReconnect());
        Assert.True(_session.IsClosed());
        Assert.Empty(_inits);
    }

    [Fact]
    public void ReconnectToAServerWithoutTheSessionFails()
    {
        _server.Kick(ConnectAndReconnect(), abort: true);
        Next(_disconnects);
        Assert.True(_session.AllowReconnect());
        _server.Dispose();
        // A fresh server on the same port has no record of the session, so the reconnect fails
        // with sync cache data fail and forbids further tries.
        using (new GameServer(_server.Port))
        {
            _session.Reconnect();
            Assert.Equal("sync cache data fail", Next(_inits));
            Assert.False(_session.AllowReconnect());
        }
    }
}
