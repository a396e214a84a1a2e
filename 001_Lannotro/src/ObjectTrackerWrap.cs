/*
 * Exposes ObjectTracker to Lua: Register declares the class with a New constructor and string
 * conversion, and New builds a tracker on the Lua stack only when given no arguments.
 */
using System;
using UnityEngine;
using LuaInterface;

public class ObjectTrackerWrap
{
	public ObjectTrackerWrap()
	{
	
	}

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ObjectTracker), typeof(System.Object), null);
		
		L.RegFunction("New", _CreateObjectTracker);
		L.RegFunction("__tostring", ToLua.op_ToString);

		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateObjectTracker(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Any argument makes New raise a Lua error rather than construct.
			if (count == 0)
			{
				ObjectTracker obj = new ObjectTracker();
				ToLua.PushObject(L, obj);
				// Lua's C-function convention: one result, the pushed tracker, is returned.
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ObjectTracker.New");
		}
		catch(Exception e)
		{
			// Turns C# exceptions into Lua errors.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
