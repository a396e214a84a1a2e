// Stand-in for the game server: a plain TCP server on 127.0.0.1 that speaks the framing NetSession
// implies. Client to server: frames of a 4-byte little-endian length and the data; the first frame
// of a connection is the client's reconnect header (isReconnect, sessionId, offset of the server's
// stream the client has received). Server to client: one LZW stream (the native zwriter), a block
// a message; a reconnect is answered with the same header (offset: what the server has of the
// client's stream) followed by the server's stream from the client's offset on.
// A new session gets an RSA challenge (encrypted with the client's public key). The private key is
// redacted in the client, so no client answers it: a handshake frame ends the connection. Session
// ids are the RC4 key sent at the end of the handshake, 0 until then; a session in traffic has
// each message RC4-decrypted and echoed back.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;

public class GameServer : IDisposable
{
    public const string ClientPublicKey = "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDEUfinZi/0zQ2mQBzfr4mtR3oxlikYFUQTL8OGyQBIG5K+zIS99BIwdScTPowD2QbN4YJ/7K/vPGb+OlJXOab8S06Yr07eNJq8uCW9QkbbnGYjLDuMCArUjRPIdjC2JED8VF5V6LPWjf04p0IJn27mOeekTczfXtZL9sJU/KPbBwIDAQAB";
    const int kHeaderSize = 16;

    public class Session
    {
        public int Id;
        public bool Traffic;
        /// <summary>Bytes of the client's stream handled (the frames after the header).</summary>
        public ulong Received;
        /// <summary>Traffic messages, decrypted.</summary>
        public readonly List<byte[]> Messages = new List<byte[]>();
        internal readonly ZWriter Writer = new ZWriter(12);
        internal readonly List<byte> Stream = new List<byte>();
        internal readonly Rc4 Recv = new Rc4(0);
        internal Socket Socket;
    }

    readonly TcpListener _listener;
    readonly List<Session> _sessions = new List<Session>();
    readonly List<Socket> _sockets = new List<Socket>();
    readonly object _lock = new object();

    public int Port { get; private set; }
    /// <summary>While set, frames are kept unhandled: a connection that ends then loses them.</summary>
    public volatile bool HoldFrames;

    /// <summary>Listens on 127.0.0.1 at the port, or at a free one for 0.</summary>
    public GameServer(int port = 0)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public Session[] Sessions { get { lock (_lock) return _sessions.ToArray(); } }
    /// <summary>Bytes read from a connection and not yet handled.</summary>
    public int HeldBytes;

    void AcceptLoop()
    {
        try {
            while (true) {
                Socket s = _listener.AcceptSocket();
                lock (_lock) _sockets.Add(s);
                new Thread(() => Serve(s)) { IsBackground = true }.Start();
            }
        } catch (SocketException) {
        } catch (ObjectDisposedException) {
        } catch (InvalidOperationException) {
            // stopped
        }
    }

    void Serve(Socket socket)
    {
        Session session = null;
        var pending = new List<byte>();
        byte[] buf = new byte[8192];
        try {
            while (true) {
                // short polls, so that a Kick's close is not held back by a blocked read
                if (!socket.Poll(50000, SelectMode.SelectRead)) continue;
                int n = socket.Receive(buf);
                if (n == 0) break;
                pending.AddRange(buf.Take(n));
                while (!HoldFrames && pending.Count >= 4) {
                    int len = BinaryPrimitives.ReadInt32LittleEndian(pending.GetRange(0, 4).ToArray());
                    if (pending.Count < 4 + len) break;
                    byte[] frame = pending.GetRange(4, len).ToArray();
                    pending.RemoveRange(0, 4 + len);
                    if (session == null) {
                        session = OnHeader(socket, frame);
                        if (session == null) return;
                    } else if (!OnFrame(session, frame, 4 + len)) {
                        socket.Close();
                        return;
                    }
                }
                HeldBytes = pending.Count;
            }
        } catch (SocketException) {
        } catch (ObjectDisposedException) {
        } catch (InvalidOperationException) {
            // closed by Kick or Dispose between two calls
        }
        socket.Close();
    }

    Session OnHeader(Socket socket, byte[] header)
    {
        int isReconnect = BinaryPrimitives.ReadInt32LittleEndian(header);
        int sessionId = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4));
        ulong offset = BinaryPrimitives.ReadUInt64LittleEndian(header.AsSpan(8));
        if (isReconnect == 0) {
            var session = new Session { Socket = socket };
            lock (_lock) _sessions.Add(session);
            using (RSA rsa = RSA.Create()) {
                rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(ClientPublicKey), out _);
                Send(session, rsa.Encrypt(RandomNumberGenerator.GetBytes(8), RSAEncryptionPadding.Pkcs1));
            }
            return session;
        }
        Session found;
        lock (_lock) found = _sessions.LastOrDefault(x => x.Id == sessionId);
        byte[] reply = new byte[kHeaderSize];
        if (found == null || offset > (ulong)found.Stream.Count) {
            // an unknown session: the header says it is no reconnect
            socket.Send(reply);
            socket.Close();
            return null;
        }
        lock (found) {
            found.Socket?.Close();
            found.Socket = socket;
            found.Traffic = true;
            BinaryPrimitives.WriteInt32LittleEndian(reply, 1);
            BinaryPrimitives.WriteInt32LittleEndian(reply.AsSpan(4), found.Id);
            BinaryPrimitives.WriteUInt64LittleEndian(reply.AsSpan(8), found.Received);
            socket.Send(reply.Concat(found.Stream.Skip((int)offset)).ToArray());
        }
        return found;
    }

    bool OnFrame(Session session, byte[] frame, int size)
    {
        byte[] message;
        lock (session) {
            session.Received += (ulong)size;
            if (!session.Traffic) {
                // a handshake answer: going on needs the private key, which is redacted
                return false;
            }
            message = session.Recv.Transform(frame);
            session.Messages.Add(message);
        }
        Send(session, message);
        return true;
    }

    /// <summary>Sends one message (an LZW block) on the session's stream; kept for a reconnect to resend.</summary>
    public void Send(Session session, byte[] message)
    {
        lock (session) {
            byte[] z = session.Writer.Write(message);
            session.Stream.AddRange(z);
            try {
                session.Socket?.Send(z);
            } catch (SocketException) {
            } catch (ObjectDisposedException) {
            }
        }
    }

    /// <summary>Ends the session's connection: closed (the client sees the server disconnect) or
    /// aborted (a reset, as a lost network gives).</summary>
    public void Kick(Session session, bool abort)
    {
        lock (session) {
            if (session.Socket == null) return;
            if (abort) session.Socket.LingerState = new LingerOption(true, 0);
            else session.Socket.Shutdown(SocketShutdown.Both);
            session.Socket.Close();
            session.Socket = null;
        }
    }

    public void Dispose()
    {
        _listener.Stop();
        lock (_lock) foreach (var s in _sockets) { try { s.Shutdown(SocketShutdown.Both); } catch (SocketException) { } catch (ObjectDisposedException) { } s.Close(); }
    }
}

/// <summary>The writer side of the native LZW library (stubs/native/util.c).</summary>
public sealed class ZWriter
{
    [DllImport("util")] static extern IntPtr zwriter_create();
    [DllImport("util")] static extern void zwriter_init(IntPtr w, int bits);
    [DllImport("util")] static extern int zwriter_write(IntPtr w, byte[] buf, uint len);
    [DllImport("util")] static extern IntPtr zwriter_data(IntPtr w);
    [DllImport("util")] static extern void zwriter_clear(IntPtr w);
    [DllImport("util")] static extern void zwriter_fix_zip(IntPtr w);

    static ZWriter()
    {
        // the library is the player's plugin, in Plugins/ beside the program
        NativeLibrary.SetDllImportResolver(typeof(ZWriter).Assembly, (name, asm, path) =>
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Plugins", "lib" + name + ".so");
            return File.Exists(file) ? NativeLibrary.Load(file) : IntPtr.Zero;
        });
    }

    readonly IntPtr _writer;
    public ZWriter(int bits)
    {
        _writer = zwriter_create();
        zwriter_init(_writer, bits);
    }

    /// <summary>Encodes one block and returns its bytes.</summary>
    public byte[] Write(byte[] block)
    {
        int len = zwriter_write(_writer, block, (uint)block.Length);
        byte[] z = new byte[len];
        Marshal.Copy(zwriter_data(_writer), z, 0, len);
        zwriter_clear(_writer);
        return z;
    }

    /// <summary>Starts a fresh dictionary; its mark goes out with the next block.</summary>
    public void Restart() { zwriter_fix_zip(_writer); }
}

/// <summary>RC4 of the client's traffic, keyed by the 4-byte little-endian session key.</summary>
sealed class Rc4
{
    readonly byte[] _s = new byte[256];
    int _i, _j;
    public Rc4(int key)
    {
        byte[] k = BitConverter.GetBytes(key);
        for (int n = 0; n < 256; n++) _s[n] = (byte)n;
        for (int n = 0, j = 0; n < 256; n++) {
            j = (j + _s[n] + k[n % 4]) & 0xFF;
            (_s[n], _s[j]) = (_s[j], _s[n]);
        }
    }
    public byte[] Transform(byte[] data)
    {
        byte[] o = new byte[data.Length];
        for (int n = 0; n < data.Length; n++) {
            _i = (_i + 1) & 0xFF;
            _j = (_j + _s[_i]) & 0xFF;
            (_s[_i], _s[_j]) = (_s[_j], _s[_i]);
            o[n] = (byte)(data[n] ^ _s[(_s[_i] + _s[_j]) & 0xFF]);
        }
        return o;
    }
}
