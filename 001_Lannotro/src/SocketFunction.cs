/*
 * Data holders: a named function listing arguments with integer type and class index.
 */
using System.Collections.Generic;

public class SocketFunction
{
	public string function_name;
	public List<SocketFunctionArgs> args = new List<SocketFunctionArgs>();
}

public class SocketFunctionArgs
{
	public int type;
	public int class_index;
}
