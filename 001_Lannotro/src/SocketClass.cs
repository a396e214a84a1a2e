/*
 * Data holders: a named class listing fields with integer type, class index and name.
 */
using System.Collections.Generic;

public class SocketClass
{
	public string class_name;
	public List<SocketClassField> field = new List<SocketClassField>();
}

public class SocketClassField
{
	public int type;
	public int class_index;
	public string field_name;
}
