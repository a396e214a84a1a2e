/*
 * A growable byte buffer with one cursor shared by writes and reads. Each write stores its value
 * at the cursor and sets the readable size to where it ended. Reset puts the cursor back at 0 so
 * the same bytes can be read back in order. Integers are stored and read in the machine's native
 * byte order, while doubles, and floats on read, pass through the IPAddress network-order helpers.
 * Strings and byte blocks read with a length carry a 4-byte length prefix. A buffer can also wrap
 * an existing array, which is then readable from its start.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

public class UnsafeByteBuffer
{
    //const
    const int Init_Buffer_Size = 32;
    /// <summary>
    /// Upper limit on capacity; EnsureCapacity never grows past it.
    /// </summary>
    const int Array_Max_Size = 2147483591;
    const int Size_Int = sizeof(int);
    const int Size_Short = sizeof(short);
    const int Size_Int16 = sizeof(Int16);
    const int Size_Int64 = sizeof(Int64);
    const int Size_Long = sizeof(long);

    //Fileds
    private byte[] _buffer;
    /// <summary>
    /// Next position to read or write; _size marks the end of valid data and _capacity the array
    /// length.
    /// </summary>
    private int _curssor;
    private int _size;
    private int _capacity;

    //Construct
    public UnsafeByteBuffer()
    {
        _buffer = new byte[Init_Buffer_Size];
        _curssor = 0;
        _size = 0;
        _capacity = _buffer.Length;
    }

    /// <summary>
    /// Uses the given array itself as storage, all of it readable. A later write overwrites from
    /// index 0 and shrinks the size to where that write ends.
    /// </summary>
    [LuaInterface.LuaByteBuffer]
    public UnsafeByteBuffer(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(@"ArgumentNull_Buffer");
        }

        _buffer = data;
        _curssor = 0;
        _size = data.Length;
        _capacity = data.Length;
    }

    /// <summary>
    /// Does nothing, since the buffer holds no external resource; Flush below is likewise empty.
    /// </summary>
    public void Close()
    {
    }

    /// <summary>
    /// Moves only the cursor, so after writing, reads start from the beginning of what was written.
    /// </summary>
    public void Reset()
    {
        _curssor = 0;
    }

    //Write
    private unsafe void EnsureCapacity(int value)
    {
        // The int sum wraps negative on overflow, and the next check turns that into an
        // IOException.
        Int64 temp = _curssor + value;
        if (temp < 0)
        {
            throw new IOException("Byte stream too long");
        }
        // Grows when the end would reach the capacity, not only when it would pass it.
        if (temp < _capacity)
        {
            return;
        }

        // Doubles the capacity when that is enough, otherwise grows to exactly the needed size. At
        // capacity 32 and cursor 30, a 4-byte write grows the buffer to 64 and a 100-byte write
        // grows it to 130. Doubling is skipped when it would overflow int.
        if (_capacity * 2 > 0 && temp < _capacity * 2)
        {
            temp = _capacity * 2;
        }
        if (temp > Array_Max_Size)
        {
            if (_curssor + value > Array_Max_Size)
            {
                throw new IOException("Byte stream too long");
            }
            temp = Array_Max_Size;
        }

        _capacity = (int)temp;
        byte[] newBuffer = new byte[_capacity];
        // Only the bytes before the cursor are carried over; anything between the cursor and the
        // size is not kept.
        Buffer.BlockCopy(_buffer, 0, newBuffer, 0, _curssor);
        _buffer = newBuffer;
    }

    private void ConsumeRead(int v)
    {
        _curssor += v;
    }

    private void ConsumeWrite(int v)
    {
        _curssor += v;
        // Every write makes the size equal to its end, so writing after Reset cuts off whatever
        // lay beyond it.
        _size = _curssor;
    }

    public void WriteByte(byte v)
    {
        EnsureCapacity(1);
        _buffer[_curssor] = v;
        ConsumeWrite(1);
    }

    public unsafe void WriteInt(Int32 v)
    {
        EnsureCapacity(Size_Int);
        // Pins the array and stores the int straight into it in native byte order, matching
        // BitConverter on read.
        fixed (byte* p = &_buffer[_curssor])
            *(Int32*)p = v;
        ConsumeWrite(Size_Int);
    }

    public unsafe void WriteUint(UInt32 v)
    {
        EnsureCapacity(Size_Int);
        // Stores the same bits as the unsigned value, reinterpreted as an int.
        fixed (byte* p = &_buffer[_curssor])
            *(Int32*)p = (int)v;
        ConsumeWrite(Size_Int);
    }

    public unsafe void WriteUshort(UInt16 v)
    {
        EnsureCapacity(Size_Short);
        fixed (byte* p = &_buffer[_curssor])
            *(UInt16*)p = (ushort)v;
        ConsumeWrite(Size_Short);
    }

    public unsafe void WriteShort(Int16 v)
    {
        EnsureCapacity(Size_Short);
        fixed (byte* p = &_buffer[_curssor])
            *(Int16*)p = (short)v;
        ConsumeWrite(Size_Short);
    }

    public unsafe void WriteLong(Int64 v)
    {
        EnsureCapacity(Size_Long);
        fixed (byte* p = &_buffer[_curssor])
            *(Int64*)p = v;
        ConsumeWrite(Size_Long);
    }

    public unsafe void WriteUint64(UInt64 v)
    {
        EnsureCapacity(8);
        fixed (byte* p = &_buffer[_curssor])
            *(Int64*)p = (Int64)v;
        ConsumeWrite(8);
    }

    public unsafe void WriteDouble(double v)
    {
        // Takes the raw bits of the double and swaps them to network order before the native-order
        // WriteLong; ReadDouble undoes both steps.
        Int64 temp = (*((Int64*)&v));
        Int64 temp2 = System.Net.IPAddress.HostToNetworkOrder(temp);
        WriteLong(temp2);
    }

    public unsafe void WriteString(string v)
    {
        byte[] byteString = Encoding.UTF8.GetBytes(v);
        Int32 len = byteString.Length;
        // Room for the 4-byte length plus the UTF-8 bytes, so "ab" takes 6 bytes.
        EnsureCapacity(Size_Int + len);
        fixed (byte* p = &_buffer[_curssor])
            *(int*)p = len;
        Buffer.BlockCopy(byteString, 0, _buffer, _curssor + Size_Int, len);

        ConsumeWrite(Size_Int + len);
    }

    [LuaInterface.LuaByteBuffer]
    public void WriteBytes(byte[] v, int offset, int len)
    {
        EnsureCapacity(len);
        Buffer.BlockCopy(v, offset, _buffer, _curssor, len);
        ConsumeWrite(len);
    }

    /// <summary>
    /// Appends at the current cursor rather than starting over.
    /// </summary>
    [LuaInterface.LuaByteBuffer]
    public void InitWithBytes(byte[] v)
    {
        WriteBytes(v, 0, v.Length);
    }


    //Parse
    #region Read

    public string ReadLongString()
    {
        // Same layout as WriteString, but decoded through a copied byte array.
        int len = ReadInt();
        byte[] s = ReadBytes(len);
        return Encoding.UTF8.GetString(s, 0, len);
    }

    public byte ReadByte()
    {
        // Every read checks that it ends within the size, and the < 0 test catches a wrapped int
        // sum. A failed check throws OutOfMemoryException.
        if (_curssor + 1 < 0 || _curssor + 1 > _size)
        { throw new OutOfMemoryException("Read byte out of memory"); }

        byte ret = _buffer[_curssor];
        ConsumeRead(1);
        return ret;
    }

    public Int32 ReadInt()
    {
        if (_curssor + Size_Int < 0 || _curssor + Size_Int > _size)
        { throw new OutOfMemoryException("Read int out of memory"); }

        Int32 ret = BitConverter.ToInt32(_buffer, _curssor);
        ConsumeRead(Size_Int);
        return ret;
    }

    public UInt32 ReadUint()
    {
        if (_curssor + Size_Int < 0 || _curssor + Size_Int > _size)
        { throw new OutOfMemoryException("Read int out of memory"); }

        UInt32 ret = BitConverter.ToUInt32(_buffer, _curssor);
        ConsumeRead(Size_Int);
        return ret;
    }

    public Int16 ReadShort()
    {
        if (_curssor + Size_Int16 < 0 || _curssor + Size_Int16 > _size)
        { throw new OutOfMemoryException("Read short out of memory"); }

        Int16 ret = BitConverter.ToInt16(_buffer, _curssor);
        ConsumeRead(Size_Int16);
        return ret;
    }

    public UInt16 ReadUshort()
    {
        if (_curssor + Size_Int16 < 0 || _curssor + Size_Int16 > _size)
        { throw new OutOfMemoryException("Read ushort out of memory"); }

        UInt16 ret = BitConverter.ToUInt16(_buffer, _curssor);
        ConsumeRead(Size_Int16);
        return ret;
    }

    public Int64 ReadLong()
    {
        if (_curssor + Size_Int64 < 0 || _curssor + Size_Int64 > _size)
        { throw new OutOfMemoryException("Read long out of memory"); }

        Int64 ret = BitConverter.ToInt64(_buffer, _curssor);
        ConsumeRead(Size_Int64);
        return ret;
    }

    public UInt64 ReadUint64()
    {
        if (_curssor + 8 < 0 || _curssor + 8 > _size)
        { throw new OutOfMemoryException("Read Uint64 out of memory"); }

        UInt64 ret = BitConverter.ToUInt64(_buffer, _curssor);
        ConsumeRead(8);
        return ret;
    }

    public unsafe double ReadDouble()
    {
        if (_curssor + 8 < 0 || _curssor + 8 > _size)
        { throw new OutOfMemoryException("Read double out of memory"); }

        // ReadLong repeats the bounds check and returns native-order bits; swapping back from
        // network order restores what WriteDouble stored.
        Int64 v = ReadLong();
        v = System.Net.IPAddress.NetworkToHostOrder(v);
        return *(double*)&v;
    }

    public unsafe float ReadFloat()
    {
        if (_curssor + 4 < 0 || _curssor + 4 > _size)
        { throw new OutOfMemoryException("Read float out of memory"); }

        // Expects the float's four bytes in network (big-endian) order, which NetworkToHostOrder
        // turns back into native order before the bits are read as a float.
        int v = ReadInt();
        v = System.Net.IPAddress.NetworkToHostOrder(v);
        return *(float*)&v;
    }

    public string ReadString()
    {
        // Reads the 4-byte length that WriteString puts before the text.
        Int32 len = ReadInt();
        return ReadString(len);
    }

    public string ReadString(int len)
    {
        if (_curssor + len < 0 || _curssor + len > _size)
        { throw new OutOfMemoryException("Read string out of memory"); }

        string ret = Encoding.UTF8.GetString(_buffer, _curssor, len);

        ConsumeRead(len);
        return ret;
    }

    [LuaInterface.LuaByteBuffer]
    public byte[] ReadBytes(int len)
    {
        if (_curssor + len < 0 || _curssor + len > _size)
        { throw new OutOfMemoryException("Read bytes out of memory"); }

        // Returns a copy, leaving the internal array untouched.
        byte[] by = new byte[len];
        Buffer.BlockCopy(_buffer, _curssor, by, 0, len);
        ConsumeRead(len);
        return by;
    }

    [LuaInterface.LuaByteBuffer]
    public byte[] ReadBytes()
    {
        Int32 len = ReadInt();
        return ReadBytes(len);
    }

    [LuaInterface.LuaByteBuffer]
    public byte[] ReadToEnd()
    {
        // Returns whatever lies between the cursor and the size; at the end that is an empty
        // array.
        if ((_size - _curssor) < 0)
        {
            throw new InvalidOperationException("Invalid size or curssor");
        }
        return ReadBytes(_size - _curssor);
    }
    #endregion

    public byte[] ToBytes()
    {
        // Copies up to the cursor, not the size. Right after writes the two match, but after some
        // reads only the part already consumed comes back.
        byte[] ret = new byte[_curssor];
        Buffer.BlockCopy(_buffer, 0, ret, 0, _curssor);
        return ret;
    }

    [LuaInterface.LuaByteBuffer]
    public byte[] GetInternalBytes(out int len)
    {
        // Hands out the backing array itself, which is often longer than len; only the first len
        // bytes are valid.
        len = _size;
        return _buffer;
    }
	
	public int GetSize()
    {
        return _size;
    }
	
	public string GetString()
    {
        // Decodes everything before the cursor as UTF-8, including any length prefixes written by
        // WriteString.
        return Encoding.UTF8.GetString(_buffer, 0, _curssor);
    }

    public void Flush()
    {
    }

}
