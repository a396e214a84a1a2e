// 网络协议定义

public class Protocal
{
	public const int Connect   = 101;  // 已经连接
	public const int Exception = 102;  // 异常掉线
	public const int Disconnect= 103;  // 正常掉线
	
	/// <summary>
	/// Holds only constants, so the constructor has nothing to set.
	/// </summary>
	public Protocal(){}
}
