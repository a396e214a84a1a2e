/*
 * Checks ZReader's decoding of ZWriter output and the ByteBuffer packet format. Decode copies a
 * compressed stream into unmanaged memory and feeds it to the reader in fixed-size chunks, which
 * lets one stream be replayed at several split points. The reader and the writer are both set up
 * with 12 and must agree on it. The ByteBuffer tests read values back in the order they were
 * written, pin the exact bytes, and cover bad length prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

/// <summary>ZReader over the native util plugin, and the packet buffers.</summary>
public class BufferTests
{
    /// <summary>
    /// Each Push reports how many blocks the chunk completed, and that count must equal DataCount.
    /// The blocks are pulled by index and then cleared, so the count for the next chunk starts
    /// again at zero.
    /// </summary>
    static List<byte[]> Decode(ZReader reader, byte[] z, int chunk)
    {
        var blocks = new List<byte[]>();
        IntPtr mem = Marshal.AllocHGlobal(z.Length);
        Marshal.Copy(z, 0, mem, z.Length);
        for (int at = 0; at < z.Length; at += chunk)
        {
            int count = reader.Push(mem + at, Math.Min(chunk, z.Length - at));
            Assert.Equal(count, reader.DataCount());
            for (int i = 0; i < count; i++) blocks.Add(reader.PullUp(i));
            reader.Clear();
        }
        Marshal.FreeHGlobal(mem);
        return blocks;
    }

    [Fact]
    public void ZReaderDecodesTheWriterAcrossSplitReads()
    {
        Game.Boot();
        var rnd = new Random(7);
        byte[] noise = new byte[6000];
        rnd.NextBytes(noise);
        var blocks = new List<byte[]>
        {
            Encoding.UTF8.GetBytes("abababababababab hello hello hello"),
            new byte[0],
            noise,                                                                  // fills the dictionary: a fresh one follows
            Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("tile;unit;", 2000))),
            new byte[] { 0, 255, 0, 255, 255, 255 },
        };
        var writer = new ZWriter(12);
        var z = new List<byte>();
        for (int i = 0; i < blocks.Count; i++)
        {
            // Restarting before the fourth block forces a second fresh start, in addition to the
            // one that the noise block causes.
            if (i == 4) writer.Restart();
            z.AddRange(writer.Write(blocks[i]));
        }
        Assert.True(z.Count < blocks.Sum(b => b.Length));

        // Chunks of 1 and 5 bytes make the reader carry partial input between pushes, while 4096
        // and the full length cover large pushes and a single push.
        foreach (int chunk in new[] { 1, 5, 4096, z.Count })
            using (var reader = new ZReader())
            {
                reader.Init(12);
                var got = Decode(reader, z.ToArray(), chunk);
                Assert.Equal(blocks.Count, got.Count);
                for (int i = 0; i < blocks.Count; i++) Assert.Equal(blocks[i], got[i]);
            }
    }

    [Fact]
    public void ZReaderRejectsACodeNotYetMade()
    {
        Game.Boot();
        using (var reader = new ZReader())
        {
            reader.Init(12);
            IntPtr mem = Marshal.AllocHGlobal(2);
            // Two 0xFF bytes form a code the reader has not built yet, so Push returns -1 instead
            // of a block count.
            Marshal.WriteInt16(mem, -1);
            Assert.Equal(-1, reader.Push(mem, 2));
            Marshal.FreeHGlobal(mem);
        }
    }

    [Fact]
    public void ByteBufferRoundTripsEveryType()
    {
        var w = new ByteBuffer();
        // Only the low byte of 0x1FF is kept, so it reads back as 0xFF.
        w.WriteByte(0x1FF);
        w.WriteInt(-123456);
        w.WriteShort(65535);
        w.WriteLong(long.MinValue);
        w.WriteUint64(ulong.MaxValue);
        w.WriteFloat(1.5f);
        w.WriteDouble(-2.25);
        w.WriteString("héllo");
        // This is written as a plain string but read with ReadLongString, so both share one
        // layout. The int 3 after it is the length prefix that ReadBytes consumes, because
        // WriteBytes adds no prefix of its own.
        w.WriteString("long");
        w.WriteInt(3);
        w.WriteBytes(new byte[] { 1, 2, 3 });
        byte[] data = w.ToBytes();

        var r = new ByteBuffer(data);
        Assert.Equal(0xFF, r.ReadByte());
        Assert.Equal(-123456, r.ReadInt());
        Assert.Equal(65535, r.ReadShort());
        Assert.Equal(long.MinValue, r.ReadLong());
        Assert.Equal(ulong.MaxValue, r.ReadUint64());
        Assert.Equal(1.5f, r.ReadFloat());
        Assert.Equal(-2.25, r.ReadDouble());
        Assert.Equal("héllo", r.ReadString());
        Assert.Equal("long", r.ReadLongString());
        Assert.Equal(new byte[] { 1, 2, 3 }, r.ReadBytes());

        var f = new ByteBuffer(null);
        f.WriteFloat(1.0f);
        f.WriteString("é");
        // The float is written most significant byte first, but the string length 2 is written
        // least significant byte first, followed by the two UTF-8 bytes of é.
        Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0, 2, 0, 0, 0, 0xC3, 0xA9 }, f.ToBytes());
        f.Close();
        Assert.Throws<NullReferenceException>(() => f.WriteInt(1));
    }

    [Fact]
    public void ByteBufferRejectsNegativeAndClampsLongLengths()
    {
        // An all-ones length prefix reads as -1 and is rejected.
        Assert.Throws<InvalidDataException>(() => new ByteBuffer(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 1 }).ReadString());
        var w = new ByteBuffer();
        // The prefix claims 100 bytes but only 40 follow, so ReadBytes and ReadString both clamp
        // to what remains instead of failing.
        w.WriteInt(100);
        w.WriteBytes(Enumerable.Repeat((byte)'x', 40).ToArray());
        Assert.Equal(40, new ByteBuffer(w.ToBytes()).ReadBytes().Length);
        Assert.Equal(new string('x', 40), new ByteBuffer(w.ToBytes()).ReadString());
    }
}
