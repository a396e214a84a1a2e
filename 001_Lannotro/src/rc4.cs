using System;

/// <summary>
/// RC4 of the session's traffic. The key is the 4-byte little-endian rc4_key the server sends at the
/// end of the handshake (0 until then); CreateContext starts the two streams from it, one for what
/// is sent and one for what is received, each going on across messages.
/// </summary>
public static class rc4
{
    public static int rc4_key = 0;

    class Context
    {
        public byte[] s = new byte[256];
        public int i, j;
    }

    static Context _send;
    static Context _recv;

    static Context NewContext(int key)
    {
        byte[] k = BitConverter.GetBytes(key);
        if (!BitConverter.IsLittleEndian) Array.Reverse(k);
        var c = new Context();
        for (int n = 0; n < 256; ++n) c.s[n] = (byte)n;
        for (int n = 0, j = 0; n < 256; ++n) {
            j = (j + c.s[n] + k[n % k.Length]) & 0xFF;
            byte t = c.s[n]; c.s[n] = c.s[j]; c.s[j] = t;
        }
        return c;
    }

    public static void CreateContext()
    {
        _send = NewContext(rc4_key);
        _recv = NewContext(rc4_key);
    }

    /// <summary>Returns data transformed by the send stream (isSend) or the receive stream.</summary>
    public static byte[] RC4_Transform(byte[] data, bool isSend)
    {
        if (_send == null) CreateContext();
        Context c = isSend ? _send : _recv;
        byte[] output = new byte[data.Length];
        for (int n = 0; n < data.Length; ++n) {
            c.i = (c.i + 1) & 0xFF;
            c.j = (c.j + c.s[c.i]) & 0xFF;
            byte t = c.s[c.i]; c.s[c.i] = c.s[c.j]; c.s[c.j] = t;
            output[n] = (byte)(data[n] ^ c.s[(c.s[c.i] + c.s[c.j]) & 0xFF]);
        }
        return output;
    }
}
