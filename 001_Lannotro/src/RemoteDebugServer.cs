using System.Net;

/// <summary>
/// The remote debug server: while one runs (Instance), the console shows the end point of the tool
/// connected to it (curEndPoint). Nothing in the client starts one.
/// </summary>
public class RemoteDebugServer
{
    public static RemoteDebugServer Instance { get; private set; }

    public EndPoint curEndPoint;
}
