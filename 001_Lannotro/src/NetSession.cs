/*
 * Runs one TCP client session. Connecting sends a ReconnectInfo packet, and ConnectionState then
 * drives either a fresh handshake (RSA-signed challenge, echoed verify bytes, RC4 key) or, on
 * reconnect, a sync from the server's ReconnectInfo. After that, incoming messages go to the
 * message receiver. Outgoing frames are length-prefixed, pushed into the native Asession cache and
 * sent from what it yields. Received bytes enter the same cache and then pass to ZReader, which
 * reports how many messages to pull. The callbacks should be set before ConnectServer, since
 * failures invoke _initCallBack or _disconnectCallBack without a null check.
 */
using System;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.IO;
using System.Text;
using UnityEngine;

public partial class NetSession {
	public delegate void InitializeFinishCallBack(string msg);
	public delegate void DisconnectCallBack(string msg);
	public delegate void MessageReceiver(byte[] data);


    /// <summary>
    /// States appear in handshake order. A reconnect goes from kConnectioning to kSyncData and then
    /// straight to kSessionTraffic, skipping the three kSession steps. Only kSessionTraffic counts
    /// as connected.
    /// </summary>
    private enum ConnectionState
    {
        kUnconnect = 0,
        kConnectioning = 1,
        kSyncData = 2,

        kSessionSign = 3,
        kSessionVerify = 4,
        kSessionRecvKey = 5,

        kSessionTraffic = 6
    }

    /// <summary>
    /// One BeginReceive reads at most 10 * 1024 = 10240 bytes.
    /// </summary>
    const int kReceiveBufferSize = 10 * 1024;
    private const string kErrorMsgServerDisconnect = "server disconnect";
	private byte[] _receiveBuffer = new byte[kReceiveBufferSize];

    private Socket _socket = null;
    private string _ip = String.Empty;
    private int _port= 0;
    private bool _isReconnect = false;
    private bool _allowReconnect = true;

	private IntPtr _dataCache = IntPtr.Zero;

	private InitializeFinishCallBack _initCallBack = null;
	private DisconnectCallBack _disconnectCallBack = null;
	private MessageReceiver _messageReceiver = null;

	/// <summary>
	/// Three uints sit over the same 12 bytes, at offsets 0, 4 and 8.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	unsafe struct TcpKeepAlive {
		[FieldOffset(0)]
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public fixed byte Bytes[12];
		[FieldOffset(0)]
		public uint On_Off;
		[FieldOffset(4)]
		public uint KeepaLiveTime;
		[FieldOffset(8)]
		public uint KeepaLiveInterval;
	};


	// RSA publicKey
	private const string java_publickey = "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDEUfinZi/0zQ2mQBzfr4mtR3oxlikYFUQTL8OGyQBIG5K+zIS99BIwdScTPowD2QbN4YJ/7K/vPGb+OlJXOab8S06Yr07eNJq8uCW9QkbbnGYjLDuMCArUjRPIdjC2JED8VF5V6LPWjf04p0IJn27mOeekTczfXtZL9sJU/KPbBwIDAQAB";
	// RSA privatKey
	private const string java_privatekey = "RSA_PRIVATE_KEY_PLACEHOLDER";

    /// <summary>
    /// Decrypts the server's sign and key frames, and encrypts the verify bytes sent back.
    /// </summary>
    private RSACryptoService _rsaServer = new RSACryptoService(java_privatekey, java_publickey);

	private const int kVerifyDataSize = 8;
	/// <summary>
	/// Filled with fresh random bytes in OnSessionSign, then compared with the server's reply in
	/// OnSessionVerify.
	/// </summary>
	private byte[] _verifyData = new byte[kVerifyDataSize];

	/// <summary>
	/// Stays 0 until OnSessionRecvKey sets it to the RC4 key; it is sent in every ReconnectInfo.
	/// </summary>
	private int _sessionId = 0;
	private ConnectionState _state = ConnectionState.kUnconnect;

	/// <summary>
	/// With Pack = 4, two ints plus a ulong give 4 + 4 + 8 = 16 bytes. This is both the packet sent
	/// and the prefix expected from the server.
	/// </summary>
	private static int kReconnectInfoSize = Marshal.SizeOf(typeof(ReconnectInfo));

	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	struct ReconnectInfo {
		public int isReconnect ;
		public int sessionId;
		public ulong offset;
	}

	private ZReader _lzwReader = null;

    public NetSession() {
    }

    /// <summary>
    /// If already connected, returns without changing anything. Otherwise it creates a new native
    /// cache and ZReader each time, with _isReconnect false, so the first packet announces a new
    /// session.
    /// </summary>
    public void ConnectServer(string ip, int port) {
        if (_socket != null && _socket.Connected) {
            Debugger.LogWarning(" Socket Is Connected");
            return;
        }

        _ip = ip;
        _port = port;
        _isReconnect = false;

        _dataCache = Asession.as_create_session(1024*1024, 1024);
        _lzwReader = new ZReader();
        _lzwReader.Init(12);//os max write 8k len is 4k
        
        _allowReconnect = true;
        _ConnectServer(ip, port);
    }

    /// <summary>
    /// Keeps the existing cache, so its receive offset carries into the ReconnectInfo. A cache is
    /// rebuilt only if Logout cleared it.
    /// </summary>
    public void Reconnect() {
        if (string.IsNullOrEmpty(_ip) || _port == 0) {
                Debug.LogError("has not connected, can't reconnect");
            return;
        }

        if (!IsClosed()) {
            _CloseSocket();
        }

        if (_dataCache == IntPtr.Zero) {
            _dataCache = Asession.as_create_session(1024 * 1024, 1024);
            _lzwReader = new ZReader();
            _lzwReader.Init(12);
            Debugger.LogWarning("_DataCache Is Clear ???");
        }
        _isReconnect = true;
        _ConnectServer(_ip, _port);
    }

    /// <summary>
    /// Any exception thrown synchronously here is reported through _initCallBack. Later failures
    /// arrive in OnConnect instead.
    /// </summary>
    private void _ConnectServer(string ip, int port) {
        try {
            _InitSocket();
            _state = ConnectionState.kConnectioning;
            _socket.BeginConnect(ip, port, OnConnect, this);
        } catch (Exception ex) {
            Debug.Log("connect server exception");
            if (_socket != null) {
                _CloseSocket();
            }

            _initCallBack.Invoke(ex.ToString());
            _state = ConnectionState.kUnconnect;
        }
    }

    /// <summary>
    /// Should follow ConnectServer, because _lzwReader is disposed without a null check. Clearing
    /// _ip and _port makes Reconnect refuse until ConnectServer is called again.
    /// </summary>
    public void Logout() {
        Debugger.Log("session logout");
        Asession.as_destroy_session(_dataCache);

        _dataCache = IntPtr.Zero;
        _lzwReader.Dispose();
        _lzwReader = null;

        _isReconnect = false;
        _ip = String.Empty;
        _port = 0;
        _allowReconnect = false;
        _CloseSocket();
    }

    public void SetInitedCallBack(NetSession.InitializeFinishCallBack callback) {
        _initCallBack = callback;
    }

    // param data is a proto byte array without head
    public void SetMessageReceiver(NetSession.MessageReceiver receiver) {
        _messageReceiver = receiver;
    }

    public void SetDisconnectCallBack(NetSession.DisconnectCallBack callback) {
        _disconnectCallBack = callback;
    }

    /// <summary>
    /// Copies the struct into a byte array in its native layout. On a first connect it yields
    /// isReconnect 0 and offset 0, with sessionId still 0.
    /// </summary>
    private byte[] GetReconnectInfo() {
        var info = new ReconnectInfo();
        info.sessionId = this._sessionId;
        if (_isReconnect) {
            info.isReconnect = 1;
            info.offset = Asession.as_recv_raw_offset(_dataCache);
        } else {
            info.isReconnect = 0;
            info.offset = 0;
        }

        int size = Marshal.SizeOf(info);
        IntPtr ptr = Marshal.AllocHGlobal(size);
        byte[] arr = new byte[size];
        Marshal.StructureToPtr(info, ptr, false);
        Marshal.Copy(ptr, arr, 0, size);
        Marshal.FreeHGlobal(ptr);
        return arr;
    }

    /// <summary>
    /// Reads only the first 16 bytes; the caller checks that data is long enough.
    /// </summary>
    private ReconnectInfo ReadReconnectInfo(byte[] data) {
        int size = Marshal.SizeOf(typeof(ReconnectInfo));
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try {
            Marshal.Copy(data, 0, ptr, size);
            object obj = Marshal.PtrToStructure(ptr, typeof(ReconnectInfo));
            return (ReconnectInfo)obj;
        } finally {
            Marshal.FreeHGlobal(ptr);
        }
    }

    // connect server callback
    private static void OnConnect(IAsyncResult result) {
        NetSession self = (NetSession)result.AsyncState;
        Socket socket = self._socket;
        try {
            socket.EndConnect(result);

            // send reconnect info to the server.
            byte[] reconnectInfo = self.GetReconnectInfo();
            socket.Send(PackMessage(reconnectInfo));

            self._state = (self._isReconnect ? ConnectionState.kSyncData : ConnectionState.kSessionSign);
            self.StartReceive();
        } catch (Exception ex) {
            self._CloseSocket();
            self._initCallBack.Invoke(ex.ToString());
        }
    }

    /// <summary>
    /// Always reads into offset 0, so every OnReceive parses _receiveBuffer from its start.
    /// </summary>
    private void StartReceive() {
        _socket.BeginReceive(_receiveBuffer, 0, kReceiveBufferSize, SocketFlags.None, OnReceive, this);
    }

    /// <summary>
    /// Only a nonzero read with no error message re-arms receiving. Any other result closes the
    /// socket and reports it. A disposed or aborted socket ends quietly.
    /// </summary>
    private static void OnReceive(IAsyncResult result) {
        NetSession self = (NetSession)result.AsyncState;
        Socket socket = self._socket;

        if(null == socket || null == self){
            UnityEngine.Debug.LogWarning("Socket Is Close ");
            return ;
        }

        string errorMessage = String.Empty;
        try {
            int readSize = socket.EndReceive(result);
            if (readSize == 0) {
                //函数返回0的时候，表示服务器远端关闭了一个socket连接！
                errorMessage = kErrorMsgServerDisconnect;
                // A remote close also rules out reconnecting.
                self._allowReconnect = false;
            } else {
                errorMessage = self.OnDataReceive(readSize);
                if (string.IsNullOrEmpty(errorMessage)) {
                    self.StartReceive();
                    return;
                }
            }
        }
        catch(ObjectDisposedException) 
        {
            return;
        }
        catch(SocketException ex) when (ex.SocketErrorCode == SocketError.OperationAborted)
        {
            // the receive of a socket closed by _CloseSocket (logout, reconnect) ends quietly
            return;
        }
        catch (Exception ex) {
            errorMessage = ex.ToString();
        }

        // The state is captured first because _CloseSocket resets it to kUnconnect. The traffic
        // state selects the disconnect callback rather than the init callback.
        ConnectionState lastState = self._state;
        self._CloseSocket();

        if (lastState == ConnectionState.kSessionTraffic) {
            self._disconnectCallBack.Invoke(errorMessage);
        } else {
            self._initCallBack.Invoke(errorMessage);
        }
    }

    /// <summary>
    /// Returns false if the server marks the session as not a reconnect, or if on_ack rejects the
    /// offset. On success it sends whatever the cache yields, drains exactly the sent length, and
    /// enters traffic with no handshake.
    /// </summary>
    private bool SyncCacheData(ReconnectInfo info) {
        if (info.isReconnect == 0) {
            return false;
        }

        if (Asession.on_ack(_dataCache, info.offset) != 0) {
            return false;
        }

        Asession.as_push_raw(_dataCache);
        byte[] sendBuf = Asession.AsPullUpSendBuf(_dataCache);
        if (sendBuf != null) {
            _socket.Send(sendBuf);
            Asession.send_buff_drain(_dataCache, (uint)sendBuf.Length);
        }

        _state = ConnectionState.kSessionTraffic;
        return true;
    }

    /// <summary>
    /// Only application messages are RC4-transformed; handshake frames use WriteRawMessage
    /// directly. Any send failure closes the socket and reports through the disconnect callback.
    /// </summary>
    public void WriteMessage(byte[] message) {
        byte[] data = rc4.RC4_Transform(message, true);
        try {
            WriteRawMessage(data);
        } catch (Exception ex) {
            _CloseSocket();
            _disconnectCallBack.Invoke(ex.ToString());
        }
    }

    /// <summary>
    /// Throws when there is no connected socket or no cache. The frame always enters the cache
    /// first, and the socket is sent whatever the cache then yields.
    /// </summary>
    private void WriteRawMessage(byte[] data) {
        if (_socket == null || !_socket.Connected || _dataCache == IntPtr.Zero) {
            throw new Exception("Socket Is Close ？？？？");
        }

        byte[] sendPack = PackMessage(data);
        int overflow = Asession.as_push(_dataCache, sendPack, (uint)sendPack.Length);
        if (overflow != 0) {
            Debug.LogErrorFormat("overflow {0}", overflow);
            Debug.Assert(overflow == 0);
        }
        if (_socket != null && _socket.Connected) {
            byte[] buf = Asession.AsPullUpSendBuf(_dataCache);
            Asession.send_buff_drain(_dataCache, (uint)buf.Length);
            _socket.Send(buf, 0, buf.Length, SocketFlags.None);
        }
    }

    /// <summary>
    /// Applies the same close-and-report rule as OnReceive, choosing the callback by the state
    /// before closing.
    /// </summary>
    private static void OnWrite(IAsyncResult result) {
        NetSession self = (NetSession)result.AsyncState;
        try {
            self._socket.EndSend(result);
        } catch (ObjectDisposedException) {
            // closed     
        } catch (Exception ex) {
            ConnectionState lastState = self._state;
            self._CloseSocket();
            if (lastState == ConnectionState.kSessionTraffic) {
                self._disconnectCallBack.Invoke(ex.ToString());
            } else {
                self._initCallBack.Invoke(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Writes a 4-byte length in machine byte order, then the payload. For example, a 5-byte
    /// payload becomes 9 bytes with 5 in the first four; empty data gives just the 4-byte prefix.
    /// </summary>
    private static unsafe byte[] PackMessage(byte[] data) {
        int dataSize = data.Length;
        byte[] message = new byte[4 + dataSize];

        fixed(byte* p = &message[0]){
            *((int*)p) = dataSize;
        }

        System.Buffer.BlockCopy(data, 0, message, 4, dataSize);
        return message;
    }

    public bool ConnectSuccess() {
        return _state == ConnectionState.kSessionTraffic;
    }

	
	/// unpack server's data
	private string OnDataReceive(int dataSize){
        // In kSyncData, the first 16 bytes of this read are the server's ReconnectInfo. The rest
        // is shifted to the buffer start and handled as ordinary traffic: for example, a 40-byte
        // read passes on 24 bytes.
        if(_state == ConnectionState.kSyncData){
            if (dataSize < kReconnectInfoSize) {
                return "reconnect info error";
            }

            byte[] reconnectInfo = new byte[kReconnectInfoSize];
            Array.Copy(_receiveBuffer, reconnectInfo, kReconnectInfoSize);

            ReconnectInfo info = ReadReconnectInfo(reconnectInfo);
            if (!SyncCacheData(info)) {
                _allowReconnect = false;
                return "sync cache data fail";
            }

            // An empty string tells the init callback the session is ready.
            _initCallBack.Invoke(String.Empty);

            int lastReadLength = dataSize - kReconnectInfoSize;
            if (lastReadLength == 0) {
                return String.Empty;
            }

            byte[] remainingData = new byte[lastReadLength];
            Array.Copy(_receiveBuffer, kReconnectInfoSize, remainingData, 0, lastReadLength);
            Array.Copy(remainingData, _receiveBuffer, lastReadLength);
            dataSize = lastReadLength;
        }

        // A nonzero result from the cache also rules out reconnecting.
        if(dataSize > 0){
            int ret = Asession.as_on_recv_data(_dataCache,_receiveBuffer,(uint)dataSize);
            if(ret != 0){
                _allowReconnect = false;
                return "data cache error";
            }
        }

        // Everything the cache has assembled is handed to ZReader in one push, then drained by the
        // same length.
        IntPtr readBuf = Asession.as_pullup_raw_recv_buf(_dataCache);
        int cacheDataSize = (int)Asession.raw_recv_buf_get_length(_dataCache);
        if(0 == cacheDataSize){
            return String.Empty;
        }

        // Each message is dispatched by the current state. A handler can advance the state partway
        // through the loop, so later messages in the same batch go to the next step.
        int count = _lzwReader.Push(readBuf, cacheDataSize);
        Asession.raw_recv_buf_drain(_dataCache, (uint)cacheDataSize);

        try {
        for (int i = 0; i < count; ++i) {
            byte[]  bytes = _lzwReader.PullUp(i);
            switch (_state) {
                case ConnectionState.kSessionSign:
                    OnSessionSign(bytes);
                    break;

                case ConnectionState.kSessionVerify:
                    OnSessionVerify(bytes);
                    break;

                case ConnectionState.kSessionRecvKey:
                    OnSessionRecvKey(bytes);
                    break;

                case ConnectionState.kSessionTraffic:
                    OnReceivedMessage(bytes);
                    break;

                default:
                    // An unexpected state fails initialisation; the finally still clears the
                    // reader.
                    return "session init fail, state error";
            }
        }
        } finally {
        /// 因为外部处理会使用这个读缓存，所以clear要尽量快，不判断返回值
        _lzwReader.Clear();
        }
        return String.Empty;
    }

    /// <summary>
    /// Sends the decrypted challenge back unencrypted, then switches to kSessionVerify before
    /// sending 8 new random bytes encrypted for the server to echo.
    /// </summary>
    private void OnSessionSign(byte[] bytes) {
        byte[] data = _rsaServer.Decrypt(bytes);
        WriteRawMessage(data);

        _state = ConnectionState.kSessionVerify;

        using (var random = System.Security.Cryptography.RandomNumberGenerator.Create()) {
            random.GetBytes(_verifyData);
        }

        byte[] encryptedVerifyData = _rsaServer.Encrypt(_verifyData);
        WriteRawMessage(encryptedVerifyData);
    }

    /// <summary>
    /// Compares the first 8 bytes of the reply. A mismatch, or a reply shorter than 8 bytes,
    /// throws; OnReceive turns that into a closed socket and an init failure.
    /// </summary>
    private void OnSessionVerify(byte[] bytes) {
        bool isSuccess = true;
        for (int i = 0; i < kVerifyDataSize; ++i) {
            if (_verifyData[i] != bytes[i]) {
                isSuccess = false;
                break;
            }
        }

        if (isSuccess) {
            _state = ConnectionState.kSessionRecvKey;
        } else {
            throw new Exception("seeion init fail, verify data fail");
        }
    }

    /// <summary>
    /// Reads the first four decrypted bytes little-endian, so 01 02 03 04 gives 0x04030201. The
    /// same value also becomes the session id.
    /// </summary>
    private void OnSessionRecvKey(byte[] bytes) {
        byte[] data = _rsaServer.Decrypt(bytes);
        rc4.rc4_key = data[0] & 0xFF | (data[1] & 0xFF) << 8 | (data[2] & 0xFF) << 16 | (data[3] & 0xFF) << 24;
        rc4.CreateContext();
        _state = ConnectionState.kSessionTraffic;

        _sessionId = rc4.rc4_key;
        _initCallBack.Invoke(string.Empty);
    }

    private void OnReceivedMessage(byte[] message) {
        try {
            if (_messageReceiver != null) {
                _messageReceiver.Invoke(message);
            }
        } finally {
        }
    }

	public bool AllowReconnect(){
		return _allowReconnect;
	}
    /// <summary>
    /// True only in kUnconnect, which _CloseSocket always restores.
    /// </summary>
    public bool IsClosed() {
        return _state == ConnectionState.kUnconnect;
    }

    /// <summary>
    /// Always drops the socket reference and resets the state, even when no Close call is made. A
    /// pending OnReceive then finds _socket null, or ends on a disposed or aborted socket, and
    /// returns without a callback.
    /// </summary>
    private void _CloseSocket() {
        UnityEngine.Debug.Log("close");
        if (_socket != null) {
            // don't return early, we just need to make sure that socket is closed,
			if (_socket.Connected){
                _socket.Close();
			}
            _socket = null;
        }
        _state = ConnectionState.kUnconnect;
    }
}
