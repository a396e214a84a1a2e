/// <summary>
/// Wraps Lua functions in the delegate types used by UI and effect code, so C# callers can invoke
/// Lua callbacks. Each wrapper passes its arguments to the Lua function when it is invoked.
/// </summary>
public static class LuaHelper
{
	public static Util.VoidDelegate VoidDelegate(LuaInterface.LuaFunction func)
	{
		Util.VoidDelegate function = delegate(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
		{
			func.Call(go, eventData);
		};
		return function;
	}
	
	public static Util.DragDelegate DragDelegate(LuaInterface.LuaFunction func)
	{
		Util.DragDelegate function = delegate(UnityEngine.EventSystems.PointerEventData eventData)
		{
			func.Call(eventData);
		};
		return function;
	}

    public static Util.BoolDelagete BoolDelegate(LuaInterface.LuaFunction func)
    {
        Util.BoolDelagete function = delegate(bool boolVal)
        {
            func.Call(boolVal);
        };
        return function;
    }

	public static Util.VoidDelegateXArgs VoidDelegateXArgs(LuaInterface.LuaFunction func)
	{
		Util.VoidDelegateXArgs function = delegate(System.Object[] args)
		{
			// Uses LazyCall instead of Call and passes the argument array as given.
			func.LazyCall(args);
		};
		return function;
	}

	public static UnityEngine.Events.UnityAction UnityAction(LuaInterface.LuaFunction func)
	{
		UnityEngine.Events.UnityAction function = delegate()
		{
			// Calls the Lua function with no arguments.
			func.Call();
		};

		return function;
	}
}
