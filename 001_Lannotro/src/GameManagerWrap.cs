/// <summary>
/// Exposes GameManager's methods and fields to Lua through ToLua so that scripts can drive the game
/// manager. Register builds the Lua class table, and every static callback below follows the same
/// shape. It reads the GameManager instance from stack slot 1 and any further arguments from the
/// later slots, calls the matching C# member, pushes any result and returns how many values it
/// pushed. C# exceptions are caught in each callback and turned into Lua errors by
/// toluaL_exception. Register has to run before Lua code uses these names, and every registration
/// must sit between BeginClass and EndClass.
/// </summary>
public class GameManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// MonoTracker is passed as the base type, so the GameManager class table is linked to that
		// type's registration and not registered as a standalone class.
		L.BeginClass(typeof(GameManager), typeof(MonoTracker));
		// Each RegFunction binds a Lua-visible name to a static callback below. Lua scripts call
		// these with colon syntax, as in gm:MarkDealClickEvent(), so the instance arrives in slot
		// 1.
		L.RegFunction("MarkDealClickEvent", MarkDealClickEvent);
		L.RegFunction("HasDealClickEvent", HasDealClickEvent);
		L.RegFunction("LateUpdate", LateUpdate);
		L.RegFunction("Update", Update);
		L.RegFunction("GetServerTm", GetServerTm);
		L.RegFunction("SetServerTm", SetServerTm);
		L.RegFunction("GetLocalStringData", GetLocalStringData);
		L.RegFunction("SetLocalStringData", SetLocalStringData);
		L.RegFunction("ExeLuaGC", ExeLuaGC);
		L.RegFunction("GetFps", GetFps);
		L.RegFunction("HasPlayedLogoVideo", HasPlayedLogoVideo);
		L.RegFunction("SetPlayLogoVideoEnd", SetPlayLogoVideoEnd);
		L.RegFunction("ReloadGame", ReloadGame);
		L.RegFunction("CallLuaMethod", CallLuaMethod);
		L.RegFunction("SetVersionTip", SetVersionTip);
		L.RegFunction("DestroyDelayTip", DestroyDelayTip);
		L.RegFunction("ShowDelayTip", ShowDelayTip);
		L.RegFunction("HideDelayTip", HideDelayTip);
		L.RegFunction("ActiveConsoleWindow", ActiveConsoleWindow);
		// Binding __eq makes Lua's == on two wrapped objects go through UnityEngine.Object
		// equality instead of comparing raw userdata identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// The setter is null, so kGameObjectName and kGameObjectTag are read-only from Lua.
		// userName and uid below are registered with both a getter and a setter.
		L.RegVar("kGameObjectName", get_kGameObjectName, null);
		L.RegVar("kGameObjectTag", get_kGameObjectTag, null);
		L.RegVar("userName", get_userName, set_userName);
		L.RegVar("uid", get_uid, set_uid);
		// EndClass closes the table opened by BeginClass. Any RegFunction or RegVar placed after
		// it would not belong to GameManager.
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as callable from native code, which ahead-of-time compiled
	/// builds need for a delegate that Lua invokes.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int MarkDealClickEvent(System.IntPtr L)
	{
		try
		{
			// Exactly one argument, self, is allowed. A call with extra arguments raises a Lua
			// error rather than ignoring them.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject raises an error if slot 1 is nil or not a GameManager, so obj is a valid
			// instance past this line.
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.MarkDealClickEvent();
			// Returning 0 tells Lua that nothing was pushed, so the Lua call yields no values.
			return 0;
		}
		catch(System.Exception e)
		{
			// The exception is converted into a Lua error so it is reported on the Lua side
			// instead of escaping through the native callback.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int HasDealClickEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			bool o = obj.HasDealClickEvent();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// Returning 1 tells Lua that the one boolean just pushed is the call's result.
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int LateUpdate(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.LateUpdate();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Update(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.Update();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetServerTm(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			double o = obj.GetServerTm();
			// The double is pushed as a Lua number without conversion.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetServerTm(System.IntPtr L)
	{
		try
		{
			// Two arguments are expected: self and the new time. luaL_checknumber rejects
			// non-numbers, though a numeric string such as "12.5" is still accepted by Lua's own
			// conversion.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			double arg0 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetServerTm(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLocalStringData(System.IntPtr L)
	{
		try
		{
			// Slot 2 holds the key, and the stored string comes back as the single result.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string o = obj.GetLocalStringData(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetLocalStringData(System.IntPtr L)
	{
		try
		{
			// Three arguments are expected, in this order: self, key and value.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.SetLocalStringData(arg0, arg1);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ExeLuaGC(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.ExeLuaGC();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetFps(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			int o = obj.GetFps();
			// The int result is pushed as a Lua integer.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int HasPlayedLogoVideo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			bool o = obj.HasPlayedLogoVideo();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetPlayLogoVideoEnd(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.SetPlayLogoVideoEnd();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ReloadGame(System.IntPtr L)
	{
		try
		{
			// Two arguments are expected: self and one string.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.ReloadGame(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int CallLuaMethod(System.IntPtr L)
	{
		try
		{
			// This call takes a variable number of arguments, so there is no CheckArgsCount.
			// lua_gettop gives the total number on the stack.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// Everything from slot 3 onward is collected as parameters. For example,
			// gm:CallLuaMethod("f", 1, "a") gives count 4, so 4 - 2 = 2 parameters. A call with
			// only a name gives count 2, so the array is empty.
			object[] arg1 = LuaInterface.ToLua.ToParamsObject(L, 3, count - 2);
			object[] o = obj.CallLuaMethod(arg0, arg1);
			// The returned object array is pushed as a single Lua value, which is why the callback
			// returns 1 rather than one value per element.
			LuaInterface.ToLua.Push(L, (System.Array)o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetVersionTip(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.SetVersionTip(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int DestroyDelayTip(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.DestroyDelayTip();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ShowDelayTip(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.ShowDelayTip(arg0);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int HideDelayTip(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.HideDelayTip();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ActiveConsoleWindow(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)LuaInterface.ToLua.CheckObject<GameManager>(L, 1);
			obj.ActiveConsoleWindow();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject is used instead of CheckObject, so neither operand is required to be a
			// GameManager. A value that is not a UnityEngine.Object fails the cast, and the catch
			// turns that into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// UnityEngine.Object's == also treats a destroyed object as equal to null, so a
			// wrapper around a destroyed GameManager compares equal to nil.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_kGameObjectName(System.IntPtr L)
	{
		try
		{
			// The getter pushes a constant and never reads slot 1, so it does not need an
			// instance.
			LuaInterface.LuaDLL.lua_pushstring(L, "GameManager");
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_kGameObjectTag(System.IntPtr L)
	{
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "GameManager");
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_userName(System.IntPtr L)
	{
		// o is declared before the try so the catch can pass the possibly null object to
		// toluaL_exception along with the nil-index message.
		object o = null;

		try
		{
			// If slot 1 is nil, o and obj are null, and reading userName throws. The catch then
			// reports it with the message below.
			o = LuaInterface.ToLua.ToObject(L, 1);
			GameManager obj = (GameManager)o;
			string ret = obj.userName;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index userName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_uid(System.IntPtr L)
	{
		object o = null;

		try
		{
			// This follows the same path as get_userName. A nil self fails on the field read and
			// is reported as an attempt to index uid.
			o = LuaInterface.ToLua.ToObject(L, 1);
			GameManager obj = (GameManager)o;
			string ret = obj.uid;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index uid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_userName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			GameManager obj = (GameManager)o;
			// The new value comes from slot 2. It is read after the object so that a nil self and
			// a bad value both end up in the same catch.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.userName = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index userName on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_uid(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			GameManager obj = (GameManager)o;
			// CheckString raises an error for a non-string value before uid is assigned, so a
			// failed call leaves the field unchanged.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.uid = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index uid on a nil value");
		}
	}
}
