/*
 * Round-trip and bounds tests for UnsafeByteBuffer. The first test writes one value of each type,
 * rewinds with Reset, and reads them back in the same order, so a change to any one encoding
 * shifts every read after it. The second test uses a hand-built array to check that reads needing
 * more bytes than remain throw OutOfMemoryException.
 */
using System;
using System.Text;
using Xunit;

public class UnsafeByteBufferTests
{
    [Fact]
    public void UnsafeByteBufferRoundTripsEveryTypeAndGrows()
    {
        var b = new UnsafeByteBuffer();
        b.WriteByte(0xAB);
        b.WriteInt(-7);
        b.WriteUint(uint.MaxValue);
        b.WriteUshort(65535);
        b.WriteShort(short.MinValue);
        b.WriteLong(long.MinValue);
        b.WriteUint64(ulong.MaxValue);
        b.WriteDouble(3.25);
        b.WriteString("héllo");
        b.WriteString("x");
        // This int is later consumed as the length prefix by ReadBytes, covering the two raw bytes
        // InitWithBytes appends next.
        b.WriteInt(2);
        b.InitWithBytes(new byte[] { 9, 8 });
        // Offset 1 and count 2 take only {1, 2}, which ReadToEnd returns as the tail.
        b.WriteBytes(new byte[] { 0, 1, 2, 3 }, 1, 2);
        int size = b.GetSize();
        Assert.Equal(size, b.ToBytes().Length);
        // The backing array is longer than the content, so the used size comes from len rather
        // than from its Length.
        Assert.True(b.GetInternalBytes(out int len).Length > 32);
        Assert.Equal(size, len);

        b.Reset();
        Assert.Equal(0xAB, b.ReadByte());
        Assert.Equal(-7, b.ReadInt());
        Assert.Equal(uint.MaxValue, b.ReadUint());
        Assert.Equal(65535, b.ReadUshort());
        Assert.Equal(short.MinValue, b.ReadShort());
        Assert.Equal(long.MinValue, b.ReadLong());
        Assert.Equal(ulong.MaxValue, b.ReadUint64());
        Assert.Equal(3.25, b.ReadDouble());
        Assert.Equal("héllo", b.ReadString());
        Assert.Equal("x", b.ReadLongString());
        Assert.Equal(new byte[] { 9, 8 }, b.ReadBytes());
        Assert.Equal(new byte[] { 1, 2 }, b.ReadToEnd());

        // floats and doubles in network order, as ByteBuffer writes them
        var w = new ByteBuffer();
        w.WriteFloat(-1.5f);
        w.WriteDouble(0.125);
        var r = new UnsafeByteBuffer(w.ToBytes());
        Assert.Equal(-1.5f, r.ReadFloat());
        Assert.Equal(0.125, r.ReadDouble());
    }

    [Fact]
    public void UnsafeByteBufferRejectsReadsPastItsSize()
    {
        Assert.Throws<ArgumentNullException>(() => new UnsafeByteBuffer(null));
        // ReadInt decodes the first four bytes as 1, so ints are little-endian; the next four
        // claim a 5-byte string, but only one byte follows.
        var b = new UnsafeByteBuffer(new byte[] { 1, 0, 0, 0, 5, 0, 0, 0, 65 });
        Assert.Equal(1, b.ReadInt());
        Assert.Throws<OutOfMemoryException>(() => b.ReadString());
        Assert.Throws<OutOfMemoryException>(() => b.ReadLong());
        Assert.Throws<OutOfMemoryException>(() => b.ReadBytes(2));
        // the failed string read took its length prefix
        Assert.Equal("A", Encoding.UTF8.GetString(b.ReadToEnd()));
        // ReadToEnd left the cursor at the end, so even a one-byte read throws.
        Assert.Throws<OutOfMemoryException>(() => b.ReadByte());

        // a write after Reset makes the rewritten part the whole content
        b.Reset();
        b.WriteShort(2);
        Assert.Equal(2, b.GetSize());
        b.Reset();
        Assert.Equal(2, b.ReadShort());
        Assert.Throws<OutOfMemoryException>(() => b.ReadByte());
    }
}
