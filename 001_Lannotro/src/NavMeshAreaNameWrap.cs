/// <summary>
/// Binds NavMeshAreaName into Lua through ToLua, which Register sets up with a constructor named
/// New, string conversion and a read-only kWalkable value; each callback reads its arguments from
/// the Lua stack, returns how many values it pushed, and turns any C# exception into a Lua error.
/// </summary>
public class NavMeshAreaNameWrap
{
	public NavMeshAreaNameWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(NavMeshAreaName), typeof(object), null);
		L.RegFunction("New", new LuaInterface.LuaCSFunction(NavMeshAreaNameWrap._CreateNavMeshAreaName));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Passing null as the setter leaves kWalkable without a setter.
		L.RegVar("kWalkable", new LuaInterface.LuaCSFunction(NavMeshAreaNameWrap.get_kWalkable), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateNavMeshAreaName(System.IntPtr L)
	{
		int result;
		try
		{
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			// New takes no arguments, and any other argument count raises a Lua error.
			if (num == 0)
			{
				NavMeshAreaName obj = new NavMeshAreaName();
				LuaInterface.ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: NavMeshAreaName.New");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kWalkable(System.IntPtr L)
	{
		int result;
		try
		{
			// Every read pushes the same constant string.
			LuaInterface.LuaDLL.lua_pushstring(L, "Walkable");
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
