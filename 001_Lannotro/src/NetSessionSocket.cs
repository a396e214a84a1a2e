using System;
using System.Net.Sockets;

/// <summary>The socket half of NetSession.</summary>
public partial class NetSession {
    // keep-alive: first probe after 10 s without traffic, then every 3 s
    private const uint kKeepAliveTime = 10000;
    private const uint kKeepAliveInterval = 3000;

    private unsafe void _InitSocket() {
        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        _socket.NoDelay = true;

        TcpKeepAlive keepAlive = new TcpKeepAlive();
        keepAlive.On_Off = 1;
        keepAlive.KeepaLiveTime = kKeepAliveTime;
        keepAlive.KeepaLiveInterval = kKeepAliveInterval;
        if (OperatingSystem.IsWindows()) {
            byte[] values = new byte[12];
            for (int i = 0; i < values.Length; ++i) {
                values[i] = keepAlive.Bytes[i];
            }
            _socket.IOControl(IOControlCode.KeepAliveValues, values, null);
        } else {
            // the same values through the socket options the other systems have
            _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, keepAlive.On_Off != 0);
            _socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, (int)keepAlive.KeepaLiveTime / 1000);
            _socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, (int)keepAlive.KeepaLiveInterval / 1000);
        }
    }
}
