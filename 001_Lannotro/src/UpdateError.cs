/// <summary>
/// Update failure codes 1 to 6, with None as 0, the default.
/// </summary>
public enum UpdateError
{
    None = 0,
    Md5Error = 1,
    Timeout = 2,
    CustomTimeout = 3,
    ConnectFailure = 4,
    KeepAliveFailure = 5,
    UnknownError = 6,
}
