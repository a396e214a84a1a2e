/// <summary>
/// Exposes com.amap.api.AMap to Lua scripts through the LuaInterface binding layer. Register
/// declares the class on a LuaState and maps each Lua-visible name to one static callback below.
/// Each callback reads the AMap instance from stack slot 1 and its arguments from slot 2 onward,
/// calls the matching AMap member, pushes any result and returns the number of values it pushed.
/// Every callback catches managed exceptions and hands them to toluaL_exception, so none crosses
/// the native boundary as a C# exception. Method wrappers check the argument count and types
/// strictly, while property accessors fetch slot 1 with ToObject and a plain cast and report
/// failures with a nil-index message.
/// </summary>
public class com_amap_api_AMapWrap
{
	/// <summary>
	/// Binds every wrapper below under its Lua name between BeginClass and EndClass. A wrapper that
	/// lacks a RegFunction or RegVar line here cannot be reached from Lua. Names registered with a
	/// null setter (Instance, cameraProsition, touchControl, layer, width, height, center) are
	/// read-only from Lua.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// ObjectTracker is passed as the base type, so AMap is registered as a subclass of that
		// type in Lua.
		L.BeginClass(typeof(com.amap.api.AMap), typeof(ObjectTracker), null);
		L.RegFunction("SetDoubleTouch", SetDoubleTouch);
		L.RegFunction("SetSize", SetSize);
		L.RegFunction("GetCameraPosition", GetCameraPosition);
		L.RegFunction("Update", Update);
		L.RegFunction("GetScalePerPixel", GetScalePerPixel);
		L.RegFunction("SetPointToCenter", SetPointToCenter);
		L.RegFunction("GetCurrentZoom", GetCurrentZoom);
		L.RegFunction("SetZoomRange", SetZoomRange);
		L.RegFunction("ZoomIn", ZoomIn);
		L.RegFunction("ZoomOut", ZoomOut);
		L.RegFunction("ZoomBy", ZoomBy);
		L.RegFunction("ZoomTo", ZoomTo);
		L.RegFunction("ScrollBy", ScrollBy);
		L.RegFunction("MoveToLatLng", MoveToLatLng);
		L.RegFunction("ChangeTilt", ChangeTilt);
		L.RegFunction("ChangeBearing", ChangeBearing);
		L.RegFunction("toOpenGLLocation", toOpenGLLocation);
		L.RegFunction("fromScreenLocation", fromScreenLocation);
		L.RegFunction("toScreenLocation", toScreenLocation);
		L.RegFunction("CoordinateConvert", CoordinateConvert);
		L.RegFunction("CalculateLineDistance", CalculateLineDistance);
		// Lua creates instances through AMap.New, which is routed to the constructor wrapper
		// below.
		L.RegFunction("New", _Createcom_amap_api_AMap);
		// Uses ToLua's shared op_ToString, so tostring or print on an AMap in Lua yields the
		// object's C# ToString text.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// OnScaleChanged and OnPositionChanged are read/write from Lua. Their setters convert a
		// Lua function into the matching Action delegate.
		L.RegVar("OnScaleChanged", get_OnScaleChanged, set_OnScaleChanged);
		L.RegVar("OnPositionChanged", get_OnPositionChanged, set_OnPositionChanged);
		// Instance has only a getter, and that getter reads no stack slot, so it works as a static
		// value: AMap.Instance.
		L.RegVar("Instance", get_Instance, null);
		L.RegVar("interactable", get_interactable, set_interactable);
		L.RegVar("camera", get_camera, set_camera);
		L.RegVar("cameraProsition", get_cameraProsition, null);
		L.RegVar("touchControl", get_touchControl, null);
		L.RegVar("layer", get_layer, null);
		L.RegVar("width", get_width, null);
		L.RegVar("height", get_height, null);
		L.RegVar("center", get_center, null);
		L.EndClass();
	}

	/// <summary>
	/// Accepts only the zero-argument form. Any argument, for example AMap.New(1), makes count 1
	/// and raises a Lua error instead of constructing. The method returns 1 because the new object
	/// is left on the stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _Createcom_amap_api_AMap(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				com.amap.api.AMap obj = new com.amap.api.AMap();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: com.amap.api.AMap.New");
			}
		}
		catch (System.Exception e)
		{
			// Turns the C# exception into a Lua error in the calling script.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Expects exactly two slots: the map at 1 and a boolean at 2. luaL_checkboolean raises a Lua
	/// error for a non-boolean instead of coercing it. The method returns 0 because nothing is
	/// pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetDoubleTouch(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.SetDoubleTouch(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetSize(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			// Lua numbers arrive as doubles, and the (int) cast truncates toward zero. For
			// example, m:SetSize(640.9, 480.5) passes 640 and 480.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.SetSize(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the map and pushes the returned CameraProsition as an object reference, giving
	/// one return value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCameraPosition(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			com.amap.api.CameraProsition o = obj.GetCameraPosition();
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes only the map and pushes nothing, hence the return of 0. Any state AMap.Update changes
	/// is visible only through the other accessors.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Update(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			obj.Update();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The float result is widened to a Lua number, so Lua may see float rounding such as 0.1
	/// becoming 0.100000001490116.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetScalePerPixel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float o = obj.GetScalePerPixel();
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Both coordinates are truncated to int in the same way as SetSize. For example, 99.7 becomes
	/// 99.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetPointToCenter(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.SetPointToCenter(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCurrentZoom(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float o = obj.GetCurrentZoom();
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Both bounds are narrowed from double to float and passed in the order given. Nothing here
	/// checks that the first is not above the second.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetZoomRange(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.SetZoomRange(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes no argument besides the map. The size of each zoom step is decided entirely by
	/// AMap.ZoomIn.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ZoomIn(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			obj.ZoomIn();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Mirror of ZoomIn, with the same single-slot stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ZoomOut(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			obj.ZoomOut();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Chooses the overload by stack size, and the map itself counts as one slot. m:ZoomBy(2) gives
	/// count 2 and calls ZoomBy(amount). m:ZoomBy(2, 100, 50) gives count 4 and calls
	/// ZoomBy(amount, x, y) with truncated ints. m:ZoomBy(2, 100) gives count 3, matches neither
	/// branch and raises the invalid-arguments error.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ZoomBy(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
				float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				obj.ZoomBy(arg0);
				return 0;
			}
			else if (count == 4)
			{
				com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
				float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				obj.ZoomBy(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: com.amap.api.AMap.ZoomBy");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Passes an absolute zoom value narrowed to float. This differs from ZoomBy, which passes a
	/// relative amount.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ZoomTo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.ZoomTo(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Both offsets are narrowed to float and passed in Lua argument order.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ScrollBy(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.ScrollBy(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The coordinates stay double from Lua to AMap, so no precision is lost in the binding. The
	/// first Lua argument becomes the first parameter.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int MoveToLatLng(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			double arg0 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.MoveToLatLng(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Passes the tilt value narrowed to float, with no range check in the binding.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeTilt(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.ChangeTilt(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same pattern as ChangeTilt: slot 2 is narrowed to float and passed on unchecked.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeBearing(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.ChangeBearing(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes two doubles and returns a Vector2. Vector2 is a struct, so Lua receives a copy, and
	/// changing it does not affect the map.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int toOpenGLLocation(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			double arg0 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			UnityEngine.Vector2 o = obj.toOpenGLLocation(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes screen coordinates as ints, truncating any fractional part (for example 10.9 becomes
	/// 10), and returns a Vector2 copy.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int fromScreenLocation(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			UnityEngine.Vector2 o = obj.fromScreenLocation(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The inverse direction of fromScreenLocation. The inputs stay double, and the screen position
	/// comes back as a float Vector2.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int toScreenLocation(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			double arg0 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			UnityEngine.Vector2 o = obj.toScreenLocation(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes two doubles and returns the converted pair as a Vector2, so the result has only float
	/// precision.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CoordinateConvert(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			double arg0 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			UnityEngine.Vector2 o = obj.CoordinateConvert(arg0, arg1);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Needs exactly five slots: the map followed by two coordinate pairs in the order AMap
	/// expects. The float distance is widened to a Lua number.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CalculateLineDistance(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			com.amap.api.AMap obj = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
			double arg0 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			double arg2 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			double arg3 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			float o = obj.CalculateLineDistance(arg0, arg1, arg2, arg3);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Property getters use ToObject without a type check. If slot 1 is nil, obj is null and
	/// reading the field throws. If slot 1 holds another type, the cast throws. Either case reaches
	/// the catch, which passes o so toluaL_exception can report the nil-index message.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnScaleChanged(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			// Pushes the current delegate to Lua, which can call it like a function.
			System.Action<float> ret = obj.OnScaleChanged;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnScaleChanged on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnPositionChanged(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			// Same as OnScaleChanged, but the delegate takes two floats.
			System.Action<float, float> ret = obj.OnPositionChanged;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnPositionChanged on a nil value");
		}
	}

	/// <summary>
	/// Reads the static AMap.Instance and ignores any stack arguments.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Instance(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.PushObject(L, com.amap.api.AMap.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Pushes a real Lua boolean, so Lua tests on it behave as true or false.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_interactable(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			bool ret = obj.interactable;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index interactable on a nil value");
		}
	}

	/// <summary>
	/// Uses PushSealed because Camera is a sealed type, which lets the binding push it without
	/// looking up a more derived runtime type.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_camera(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			UnityEngine.Camera ret = obj.camera;
			LuaInterface.ToLua.PushSealed<UnityEngine.Camera>(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index camera on a nil value");
		}
	}

	/// <summary>
	/// Read-only from Lua because Register gives it no setter. The returned CameraProsition is
	/// pushed as an object reference.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_cameraProsition(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			com.amap.api.CameraProsition ret = obj.cameraProsition;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index cameraProsition on a nil value");
		}
	}

	/// <summary>
	/// Read-only. The TouchControl is pushed as an object reference, so Lua can use its own
	/// registered members.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_touchControl(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			com.amap.api.TouchControl ret = obj.touchControl;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index touchControl on a nil value");
		}
	}

	/// <summary>
	/// Read-only. The AMapLayer is pushed the same way as touchControl.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_layer(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			com.amap.api.AMapLayer ret = obj.layer;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index layer on a nil value");
		}
	}

	/// <summary>
	/// Pushed as a Lua integer rather than a float number. Lua can read it but not set it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_width(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			int ret = obj.width;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index width on a nil value");
		}
	}

	/// <summary>
	/// Same as width: a read-only integer.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_height(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			int ret = obj.height;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index height on a nil value");
		}
	}

	/// <summary>
	/// Returns a Vector2 copy of the field. Assigning to its components in Lua does not change the
	/// map.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_center(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			UnityEngine.Vector2 ret = obj.center;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index center on a nil value");
		}
	}

	/// <summary>
	/// CheckDelegate converts the Lua function in slot 2 into an Action&lt;float&gt;. The plain
	/// assignment replaces any delegate already stored, so earlier handlers set this way are
	/// dropped.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnScaleChanged(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			System.Action<float> arg0 = (System.Action<float>)LuaInterface.ToLua.CheckDelegate<System.Action<float>>(L, 2);
			obj.OnScaleChanged = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnScaleChanged on a nil value");
		}
	}

	/// <summary>
	/// Same replacement rule as OnScaleChanged, but the Lua function receives two float arguments.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnPositionChanged(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			System.Action<float, float> arg0 = (System.Action<float, float>)LuaInterface.ToLua.CheckDelegate<System.Action<float, float>>(L, 2);
			obj.OnPositionChanged = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index OnPositionChanged on a nil value");
		}
	}

	/// <summary>
	/// A non-boolean value in slot 2 raises a Lua error through luaL_checkboolean. For example,
	/// m.interactable = 1 is rejected.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_interactable(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.interactable = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index interactable on a nil value");
		}
	}

	/// <summary>
	/// CheckObject with an explicit type raises a Lua error when slot 2 is not a Camera, so the
	/// field is never set to a wrong type.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_camera(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMap obj = (com.amap.api.AMap)o;
			UnityEngine.Camera arg0 = (UnityEngine.Camera)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.Camera));
			obj.camera = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index camera on a nil value");
		}
	}
}
