/// <summary>
/// Exposes the LayerName type to Lua under the tolua binding layer. Register opens a Lua class
/// table for LayerName, binds a zero-argument constructor and a string conversion, and adds twelve
/// read-only fields whose getters each push a fixed string literal. Each callback reads its
/// arguments from the Lua stack it is given, pushes its results there, and returns how many values
/// it pushed. A thrown C# exception is caught in the callback and turned into a Lua error instead
/// of escaping into native code.
/// </summary>
public class LayerNameWrap
{
	public LayerNameWrap()
	{
	}

	/// <summary>
	/// Must run with the LuaState passed in before any Lua script touches LayerName. Every binding
	/// goes between BeginClass and EndClass, because the registrations attach to the class table
	/// that BeginClass opens.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// The second argument makes object the base type. The null third argument passes no custom
		// name, which tolua takes to mean the class keeps its default name.
		L.BeginClass(typeof(LayerName), typeof(object), null);
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateLayerName));
		// Routes Lua's tostring() through tolua's shared helper, which formats the wrapped C#
		// object.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// The setter argument is null, so each field is read-only from Lua. A script that assigns
		// to it gets a Lua error and the value does not change.
		L.RegVar("kUI", new LuaInterface.LuaCSFunction(get_kUI), null);
		L.RegVar("kUnit", new LuaInterface.LuaCSFunction(get_kUnit), null);
		L.RegVar("kGround", new LuaInterface.LuaCSFunction(get_kGround), null);
		L.RegVar("kSprite", new LuaInterface.LuaCSFunction(get_kSprite), null);
		L.RegVar("kRTHero", new LuaInterface.LuaCSFunction(get_kRTHero), null);
		L.RegVar("kDefault", new LuaInterface.LuaCSFunction(get_kDefault), null);
		L.RegVar("kSkillPresentation", new LuaInterface.LuaCSFunction(get_kSkillPresentation), null);
		L.RegVar("kMainSkill", new LuaInterface.LuaCSFunction(get_kMainSkill), null);
		L.RegVar("kUnlockAreas", new LuaInterface.LuaCSFunction(get_kUnlockAreas), null);
		L.RegVar("kBroken", new LuaInterface.LuaCSFunction(get_kBroken), null);
		L.RegVar("kLight", new LuaInterface.LuaCSFunction(get_kLight), null);
		L.RegVar("kMovie", new LuaInterface.LuaCSFunction(get_kMovie), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks a static method that native Lua code calls back into. Ahead-of-time
	/// builds such as IL2CPP need it to create the native entry point.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateLayerName(System.IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop gives the number of arguments on the stack. For example, LayerName.New()
			// gives 0, and LayerName.New(1) gives 1.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			// Only a call with no arguments builds an object. Any argument at all goes to the
			// error branch.
			if (num == 0)
			{
				LayerName o = new LayerName();
				LuaInterface.ToLua.PushObject(L, o);
				// Returning 1 tells Lua that one result was pushed: the new LayerName.
				result = 1;
			}
			else
			{
				// luaL_throw raises a Lua error. Its int is returned only so the method has a
				// value on every path.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LayerName.New");
			}
		}
		catch (System.Exception message)
		{
			// The exception is turned into a Lua error, so a C# failure shows up as an error in
			// the calling script.
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	/// <summary>
	/// Every getter below follows the same pattern. It ignores any arguments, pushes one constant
	/// string, and returns 1. Because the strings are pushed fresh on each read, Lua gets string
	/// values and no shared object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kUI(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "UI");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kUnit(System.IntPtr L)
	{
		int result;
		try
		{
			// The case of the pushed text does not always match the field name. kUnit, kGround and
			// kSprite yield lower-case "unit", "ground" and "sprite", while the other fields keep
			// a capital first letter. Lua string comparisons are case-sensitive, so scripts must
			// use the exact text.
			LuaInterface.LuaDLL.lua_pushstring(L, "unit");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kGround(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "ground");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kSprite(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "sprite");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kRTHero(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "RTHero");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kDefault(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "Default");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kSkillPresentation(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "SkillPresentation");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kMainSkill(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "MainSkill");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kUnlockAreas(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "UnlockAreas");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kBroken(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "Broken");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kLight(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushstring(L, "Light");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_kMovie(System.IntPtr L)
	{
		int result;
		try
		{
			// This is the last field bound in Register. Any new field needs both a getter shaped
			// like this one and its own RegVar line before EndClass.
			LuaInterface.LuaDLL.lua_pushstring(L, "Movie");
			result = 1;
		}
		catch (System.Exception message)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}
}
