/**
 * 序列化反序列化
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Wraps one MemoryStream in either write mode (writer set, reader null) or read mode (reader set,
/// writer null); calling a method of the other mode throws a NullReferenceException.
/// </summary>
public class ByteBuffer
{
    MemoryStream stream = null;
    BinaryWriter writer = null;
    BinaryReader reader = null;

    public ByteBuffer()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    /// <summary>
    /// A null array falls back to an empty write-mode buffer instead of throwing.
    /// </summary>
    public ByteBuffer(byte[] data)
    {
        if (data != null)
        {
            stream = new MemoryStream(data);
            reader = new BinaryReader(stream);
        }
        else
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }

    }

    /// <summary>
    /// After this every field is null, so any further call on the instance throws.
    /// </summary>
    public void Close()
    {
        if (writer != null) writer.Close();
        if (reader != null) reader.Close();

        stream.Close();
        writer = null;
        reader = null;
        stream = null;
    }

    public void WriteByte(int v)
    {
        writer.Write((byte)v);
    }

    public void WriteInt(int v)
    {
        writer.Write((int)v);
    }

    public void WriteShort(UInt16 v)
    {
        writer.Write((UInt16)v);
    }

    public void WriteLong(long v)
    {
        writer.Write((long)v);
    }

    public void WriteUint64(ulong v)
    {
        writer.Write((UInt64)v);
    }

    /// <summary>
    /// Reversing the native bytes before BinaryWriter writes them little-endian puts the value on
    /// the stream in big-endian order on a little-endian host; integers get no such swap, so the
    /// format mixes byte orders. ReadFloat applies the same reversal to undo it.
    /// </summary>
    public void WriteFloat(float v)
    {
        byte[] _bytes = System.BitConverter.GetBytes(v);
        System.Array.Reverse(_bytes);
        writer.Write(BitConverter.ToSingle(_bytes, 0));
    }

    public void WriteDouble(double v)
    {
        byte[] _bytes = System.BitConverter.GetBytes(v);
        System.Array.Reverse(_bytes);
        writer.Write(BitConverter.ToDouble(_bytes, 0));
    }

    /// <summary>
    /// Layout is a 4-byte little-endian byte count followed by the UTF-8 bytes, e.g. "héllo" writes
    /// 6 and then 6 bytes, which is what ReadString and ReadLongString expect.
    /// </summary>
    public void WriteString(string v)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(v);
        writer.Write(bytes.Length);
        writer.Write(bytes);
    }

    public string ReadLongString()
    {
        int len = ReadLength();
        byte[] buffer = reader.ReadBytes(len);
        string o =System.Text.Encoding.UTF8.GetString(buffer);
        return o;
    }

    /// <summary>
    /// Writes raw bytes with no length prefix, unlike WriteString.
    /// </summary>
    public void WriteBytes(byte[] v)
    {
        writer.Write(v);
    }

    public void InitWithBytes(byte[] v)
    {
        writer.Write(v);
    }

    public int ReadByte()
    {
        return (int)reader.ReadByte();
    }

    public int ReadInt()
    {
        return (int)reader.ReadInt32();
    }

    /// <summary>
    /// The signed read is cast to unsigned, so bytes FF FF come back as 65535.
    /// </summary>
    public UInt16 ReadShort()
    {
        return (UInt16)reader.ReadInt16();
    }

    public long ReadLong()
    {
        return (long)reader.ReadInt64();
    }

    public UInt64 ReadUint64()
    {
        return (UInt64)reader.ReadUInt64();
    }
    public float ReadFloat()
    {
        byte[] _bytes = BitConverter.GetBytes(reader.ReadSingle());
        Array.Reverse(_bytes);
        return BitConverter.ToSingle(_bytes, 0);
    }

    public double ReadDouble()
    {
        byte[] _bytes = BitConverter.GetBytes(reader.ReadDouble());
        Array.Reverse(_bytes);
        return BitConverter.ToDouble(_bytes, 0);
    }

     public string ReadString()
    {
       int len = ReadLength();
        byte[] bytes = reader.ReadBytes(len);
       string o =System.Text.Encoding.UTF8.GetString(bytes);
        return o;
    }

    public byte[] ReadBytes()
    {
        int len = ReadLength();
        return reader.ReadBytes(len);
    }

    /// <summary>
    /// Clamps the prefix to the bytes left, so a prefix of 10 with 4 bytes remaining yields 4 and
    /// the caller gets a short result instead of an end-of-stream error.
    /// </summary>
    private int ReadLength()
    {
        int len = ReadInt();
        if (len < 0)
        {
            throw new InvalidDataException("Invalid length prefix: " + len);
        }
        long remaining = stream.Length - stream.Position;
        return len > remaining ? (int)remaining : len;
    }
    /// <summary>
    /// ToArray copies the whole stream regardless of Position, so in read mode it returns all of
    /// the original data, already-read bytes included.
    /// </summary>
    public byte[] ToBytes()
    {
        if (writer != null)
        {
            writer.Flush();
        }
            

        return stream.ToArray();
    }

    public void Flush()
    {
        writer.Flush();
    } 

}
