/// <summary>
/// Exposes BattlePreset.Assistant's Request and Respond to Lua as a static library named
/// "Assistant", set up by Register. Each callback reads its arguments from the Lua stack, forwards
/// them, and pushes the returned object array back as a single value.
/// </summary>
public class BattlePreset_AssistantWrap
{
	public BattlePreset_AssistantWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginStaticLibs("Assistant");
		L.RegFunction("Request", new LuaInterface.LuaCSFunction(Request));
		L.RegFunction("Respond", new LuaInterface.LuaCSFunction(Respond));
		L.EndStaticLibs();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Request(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			string name = LuaInterface.ToLua.CheckString(L, 1);
			// Everything after the first argument becomes args: a call with a name plus two values
			// has count 3, giving two elements.
			object[] args = LuaInterface.ToLua.ToParamsObject(L, 2, count - 1);
			object[] result = BattlePreset.Assistant.Request(name, args);
			LuaInterface.ToLua.Push(L, result);
			return 1;
		}
		catch (System.Exception e)
		{
			// Converts a managed exception into a Lua error instead of letting it escape the
			// native callback.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Respond(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			BattlePreset.Assistant.Command command = (BattlePreset.Assistant.Command)LuaInterface.ToLua.CheckObject(L, 1, typeof(BattlePreset.Assistant.Command));
			object[] args = LuaInterface.ToLua.ToParamsObject(L, 2, count - 1);
			object[] result = BattlePreset.Assistant.Respond(command, args);
			LuaInterface.ToLua.Push(L, result);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
