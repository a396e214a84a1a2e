/*
 * Exposes NavMeshPathStatus to Lua: Register builds an enum table with a read-only getter for each
 * of the three members and an IntToEnum converter. It then installs the check and push hooks used
 * when the type crosses between C# and Lua.
 */
using System;
using LuaInterface;

public class UnityEngine_AI_NavMeshPathStatusWrap
{
	public static void Register(LuaState L)
	{
		L.BeginEnum(typeof(UnityEngine.AI.NavMeshPathStatus));
		// Passing null as the setter leaves Lua with a getter only.
		L.RegVar("PathComplete", get_PathComplete, null);
		L.RegVar("PathPartial", get_PathPartial, null);
		L.RegVar("PathInvalid", get_PathInvalid, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		TypeTraits<UnityEngine.AI.NavMeshPathStatus>.Check = CheckType;
		StackTraits<UnityEngine.AI.NavMeshPathStatus>.Push = Push;
	}

	static void Push(IntPtr L, UnityEngine.AI.NavMeshPathStatus arg)
	{
		ToLua.Push(L, arg);
	}

	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(UnityEngine.AI.NavMeshPathStatus), L, pos);
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PathComplete(IntPtr L)
	{
	    ToLua.Push(L, UnityEngine.AI.NavMeshPathStatus.PathComplete);
	    // One value was pushed, so the Lua result count is 1.
	    return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PathPartial(IntPtr L)
	{
	    ToLua.Push(L, UnityEngine.AI.NavMeshPathStatus.PathPartial);
	    return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PathInvalid(IntPtr L)
	{
	    ToLua.Push(L, UnityEngine.AI.NavMeshPathStatus.PathInvalid);
	    return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
	    // lua_tonumber yields a double, and the int cast truncates it, so 1.9 becomes 1.
	    int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
	    // The cast does no range check, so an int such as 7 becomes a value that is not one of the
	    // named members.
	    UnityEngine.AI.NavMeshPathStatus o = (UnityEngine.AI.NavMeshPathStatus)arg0;
	    ToLua.Push(L, o);
	    return 1;
	}
}
