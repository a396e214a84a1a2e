using System;
using System.Runtime.InteropServices;

/// <summary>
/// The send and receive cache of a NetSession, reached through a handle.
/// Send side: every packed message pushed is queued for sending and kept until the server
/// acknowledges it (on_ack, at a reconnect); as_push_raw queues what is kept again, so a reconnect
/// resends what the server has not received. The kept bytes are bounded by the send capacity; the
/// oldest go first.
/// Receive side: the raw bytes read from the socket, in one native buffer the LZW reader reads, and
/// the count of all bytes received (the offset the server resends from at a reconnect).
/// </summary>
public static class Asession
{
    class Session
    {
        public uint capacity;
        public byte[] send = new byte[0];       // queued, not yet written to the socket
        public byte[] cache = new byte[0];      // pushed, not yet acknowledged
        public ulong cacheOffset;               // stream offset of cache[0]
        public ulong pushedOffset;              // stream offset after the last push
        public IntPtr recv;
        public uint recvLength;
        public uint recvCapacity;
        public ulong recvOffset;
    }

    static Session Get(IntPtr session)
    {
        return (Session)GCHandle.FromIntPtr(session).Target;
    }

    static byte[] Join(byte[] a, byte[] b, int bLen)
    {
        byte[] r = new byte[a.Length + bLen];
        Buffer.BlockCopy(a, 0, r, 0, a.Length);
        Buffer.BlockCopy(b, 0, r, a.Length, bLen);
        return r;
    }

    static byte[] Tail(byte[] a, int from)
    {
        byte[] r = new byte[a.Length - from];
        Buffer.BlockCopy(a, from, r, 0, r.Length);
        return r;
    }

    public static IntPtr as_create_session(uint sendCapacity, uint recvCapacity)
    {
        var s = new Session();
        s.capacity = sendCapacity;
        s.recvCapacity = Math.Max(recvCapacity, 1u);
        s.recv = Marshal.AllocHGlobal((int)s.recvCapacity);
        return GCHandle.ToIntPtr(GCHandle.Alloc(s));
    }

    public static void as_destroy_session(IntPtr session)
    {
        if (session == IntPtr.Zero) return;
        GCHandle handle = GCHandle.FromIntPtr(session);
        Marshal.FreeHGlobal(((Session)handle.Target).recv);
        handle.Free();
    }

    /// <summary>Queues len bytes; returns 0, or by how much the queue would pass the capacity (then nothing is queued).</summary>
    public static int as_push(IntPtr session, byte[] data, uint len)
    {
        Session s = Get(session);
        long over = s.send.Length + len - s.capacity;
        if (over > 0) return (int)over;
        s.send = Join(s.send, data, (int)len);
        s.cache = Join(s.cache, data, (int)len);
        s.pushedOffset += len;
        if (s.cache.Length > s.capacity) {
            int drop = s.cache.Length - (int)s.capacity;
            s.cache = Tail(s.cache, drop);
            s.cacheOffset += (ulong)drop;
        }
        return 0;
    }

    /// <summary>The queued bytes, or null when none are.</summary>
    public static byte[] AsPullUpSendBuf(IntPtr session)
    {
        Session s = Get(session);
        return s.send.Length == 0 ? null : (byte[])s.send.Clone();
    }

    public static void send_buff_drain(IntPtr session, uint len)
    {
        Session s = Get(session);
        s.send = Tail(s.send, (int)Math.Min(len, (uint)s.send.Length));
    }

    /// <summary>The server has received the stream up to offset: forget what is before it. Returns 0,
    /// or -1 when the bytes from offset on are no longer kept (or were never sent).</summary>
    public static int on_ack(IntPtr session, ulong offset)
    {
        Session s = Get(session);
        if (offset < s.cacheOffset || offset > s.pushedOffset) return -1;
        s.cache = Tail(s.cache, (int)(offset - s.cacheOffset));
        s.cacheOffset = offset;
        return 0;
    }

    /// <summary>Queues again every byte not acknowledged, to be resent.</summary>
    public static void as_push_raw(IntPtr session)
    {
        Session s = Get(session);
        s.send = (byte[])s.cache.Clone();
    }

    public static ulong as_recv_raw_offset(IntPtr session)
    {
        return Get(session).recvOffset;
    }

    public static int as_on_recv_data(IntPtr session, byte[] data, uint len)
    {
        Session s = Get(session);
        if (len > data.Length) return -1;
        if (s.recvLength + len > s.recvCapacity) {
            uint capacity = s.recvCapacity;
            while (capacity < s.recvLength + len) capacity *= 2;
            s.recv = Marshal.ReAllocHGlobal(s.recv, (IntPtr)capacity);
            s.recvCapacity = capacity;
        }
        Marshal.Copy(data, 0, s.recv + (int)s.recvLength, (int)len);
        s.recvLength += len;
        s.recvOffset += len;
        return 0;
    }

    public static IntPtr as_pullup_raw_recv_buf(IntPtr session)
    {
        return Get(session).recv;
    }

    public static uint raw_recv_buf_get_length(IntPtr session)
    {
        return Get(session).recvLength;
    }

    public static unsafe void raw_recv_buf_drain(IntPtr session, uint len)
    {
        Session s = Get(session);
        len = Math.Min(len, s.recvLength);
        Buffer.MemoryCopy((byte*)s.recv + len, (byte*)s.recv, s.recvCapacity, s.recvLength - len);
        s.recvLength -= len;
    }
}
