/*
 * Wraps a native reader handle from the "util" library behind IDisposable. The constructor
 * allocates the handle, Init prepares it with a bit count, and Push feeds it raw bytes. DataCount
 * and PullUp then copy each finished output block into a managed array. Dispose or the finalizer
 * releases the handle once, and runs the native deinit only if Init was called.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
public class ZReader : IDisposable
{
    private const int kBufferSize = 8 * 1024;
    private const String kDllName = "util";

    [DllImport (kDllName, EntryPoint="zreader_create", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr zreader_create();

    [DllImport (kDllName, EntryPoint="zreader_free", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zreader_free(IntPtr reader);

    [DllImport (kDllName, EntryPoint="zreader_init", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zreader_init(IntPtr reader, int bits);

    [DllImport (kDllName, EntryPoint="zreader_deinit", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zreader_deinit(IntPtr reader);

    [DllImport (kDllName, EntryPoint="zreader_clear", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zreader_clear(IntPtr reader);

    [DllImport (kDllName, EntryPoint="zreader_read", CallingConvention = CallingConvention.Cdecl)]
    private static extern int zreader_read(IntPtr reader, IntPtr zbuf, uint zlen);

    [DllImport (kDllName, EntryPoint="zreader_output", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zreader_output(IntPtr reader, char c);

    [DllImport (kDllName, EntryPoint="zreader_eob", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zreader_eob(IntPtr reader);

    [DllImport (kDllName, EntryPoint="zreader_eob_cnt", CallingConvention = CallingConvention.Cdecl)]
    private static extern int zreader_eob_cnt(IntPtr reader);
    
    [DllImport (kDllName, EntryPoint="zreader_eob_data", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr zreader_eob_data(IntPtr reader, int index);
    
    [DllImport (kDllName, EntryPoint="zreader_eob_length", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint zreader_eob_length(IntPtr reader, int index);

    [DllImport (kDllName, EntryPoint="zwriter_create", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr zwriter_create();

    [DllImport (kDllName, EntryPoint="zwriter_free", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zwriter_free(IntPtr writer);

    [DllImport (kDllName, EntryPoint="zwriter_init", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zwriter_init(IntPtr writer, int bits);

    [DllImport (kDllName, EntryPoint="zwriter_fix_zip", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zwriter_fix_zip(IntPtr writer);

    [DllImport (kDllName, EntryPoint="zwriter_deinit", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zwriter_deinit(IntPtr writer);

    [DllImport (kDllName, EntryPoint="zwriter_clear", CallingConvention = CallingConvention.Cdecl)]
    private static extern void zwriter_clear(IntPtr writer);

    [DllImport (kDllName, EntryPoint="zwriter_write", CallingConvention = CallingConvention.Cdecl)]
    private static extern int zwriter_write(IntPtr writer, IntPtr buf, uint len);

    [DllImport (kDllName, EntryPoint="zwriter_fwrite", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint zwriter_fwrite(IntPtr writer, IntPtr ptr, uint sz, uint nmemb);

    /// <summary>
    /// Runs the same native cleanup as Dispose, so a reader that is never disposed still frees its
    /// handle when collected.
    /// </summary>
    ~ZReader () 
    { 
        Dispose(false); 
    }
    
    /// <summary>
    /// Native handle owned by this object. It is set to zero after zreader_free.
    /// </summary>
    private IntPtr _reader = IntPtr.Zero;
    private bool _disposed = false;
    /// <summary>
    /// Set by Init. Dispose uses it to call zreader_deinit only on a reader that was initialized,
    /// while zreader_free runs either way.
    /// </summary>
    private bool _inited = false;
    public ZReader()
    {   
        _reader = zreader_create();
    }
    
    public void Clear()
    {
        // Calls zreader_clear on the handle and changes neither flag, so Init need not be
        // repeated.
        zreader_clear(_reader);
    }
    
    public void Init(int bit)
    {
        zreader_init(_reader, bit);
        _inited = true;
    }
    
    /// <summary>
    /// The pointer must address at least len readable bytes for the duration of the call. len is
    /// passed to the native side as uint, and the native result is returned unchanged.
    /// </summary>
    public int Push(IntPtr data, int len)
    {
        return zreader_read(_reader, data, (uint)len);
    }
    
    public int DataCount()
    {
        return zreader_eob_cnt(_reader);
    }
    
    /// <summary>
    /// The index should lie below DataCount. The block's bytes are copied into a new managed array,
    /// so the result does not depend on native memory once the method returns. A zero-length block
    /// gives an empty array.
    /// </summary>
    public Byte[] PullUp(int index)
    {            
        IntPtr data = zreader_eob_data(_reader, index);
        uint length = zreader_eob_length(_reader, index);
        Byte[] buff = new Byte[length];
        Marshal.Copy(data, buff, 0, (int)length);
        return buff;
    }


    
    public void Dispose() 
    {
        Dispose(true);
        // Cleanup has already run here, so the finalizer is suppressed and will not repeat it.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The _disposed guard turns repeated calls into no-ops. The disposing flag is not consulted,
    /// because only native state is released.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if(_disposed)
            return;

        if (_inited){
            zreader_deinit(_reader);
        }
        zreader_free(_reader);
        _reader = IntPtr.Zero;
        _disposed = true;
    }
}
