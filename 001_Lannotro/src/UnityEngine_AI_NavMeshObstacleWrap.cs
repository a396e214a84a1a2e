/*
 * Exposes Unity's NavMeshObstacle component to Lua through ToLua bindings. Register fills a Lua
 * class table whose base is Behaviour with a constructor, an equality metamethod, tostring, and a
 * getter/setter pair for each property. Each callback takes its receiver from Lua stack index 1,
 * reads or writes one property, and returns how many values it pushed: one for getters, zero for
 * setters. Exceptions raised inside a callback are caught and passed to toluaL_exception together
 * with a property-specific message, so they are reported as Lua errors instead of crossing the
 * native boundary.
 */
using System;
using LuaInterface;

public class UnityEngine_AI_NavMeshObstacleWrap
{
	/// <summary>
	/// Called with the LuaState while bindings are set up; every registration sits between
	/// BeginClass, which opens the class table for NavMeshObstacle with Behaviour as its base type,
	/// and EndClass, which closes it.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AI.NavMeshObstacle), typeof(UnityEngine.Behaviour));
		// "__eq" and "__tostring" are Lua metamethod names, so a == comparison of two wrapped
		// objects and tostring() in Lua reach these callbacks, while "New" routes the Lua
		// constructor call to the creation callback.
		L.RegFunction("New", UnityEngine_AI_NavMeshObstacleWrap._CreateUnityEngine_AI_NavMeshObstacle);
		L.RegFunction("__eq", UnityEngine_AI_NavMeshObstacleWrap.op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a Lua field name with a getter and a setter; reading obstacle.height
		// in Lua runs get_height, and assigning obstacle.height = 2 runs set_height.
		L.RegVar("height", UnityEngine_AI_NavMeshObstacleWrap.get_height, UnityEngine_AI_NavMeshObstacleWrap.set_height);
		L.RegVar("radius", UnityEngine_AI_NavMeshObstacleWrap.get_radius, UnityEngine_AI_NavMeshObstacleWrap.set_radius);
		L.RegVar("velocity", UnityEngine_AI_NavMeshObstacleWrap.get_velocity, UnityEngine_AI_NavMeshObstacleWrap.set_velocity);
		L.RegVar("carving", UnityEngine_AI_NavMeshObstacleWrap.get_carving, UnityEngine_AI_NavMeshObstacleWrap.set_carving);
		L.RegVar("carveOnlyStationary", UnityEngine_AI_NavMeshObstacleWrap.get_carveOnlyStationary, UnityEngine_AI_NavMeshObstacleWrap.set_carveOnlyStationary);
		L.RegVar("carvingMoveThreshold", UnityEngine_AI_NavMeshObstacleWrap.get_carvingMoveThreshold, UnityEngine_AI_NavMeshObstacleWrap.set_carvingMoveThreshold);
		L.RegVar("carvingTimeToStationary", UnityEngine_AI_NavMeshObstacleWrap.get_carvingTimeToStationary, UnityEngine_AI_NavMeshObstacleWrap.set_carvingTimeToStationary);
		L.RegVar("shape", UnityEngine_AI_NavMeshObstacleWrap.get_shape, UnityEngine_AI_NavMeshObstacleWrap.set_shape);
		L.RegVar("center", UnityEngine_AI_NavMeshObstacleWrap.get_center, UnityEngine_AI_NavMeshObstacleWrap.set_center);
		L.RegVar("size", UnityEngine_AI_NavMeshObstacleWrap.get_size, UnityEngine_AI_NavMeshObstacleWrap.set_size);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as callable from native code, which ahead-of-time
	/// compiled Mono/IL2CPP builds require for delegates handed to the Lua runtime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUnityEngine_AI_NavMeshObstacle(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop returns the number of arguments on the stack; only the zero-argument form
			// is accepted, so New() creates an instance and New(1) falls through to the error
			// below.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				UnityEngine.AI.NavMeshObstacle o = new UnityEngine.AI.NavMeshObstacle();
				// PushSealed pushes the new instance typed as the sealed NavMeshObstacle class;
				// returning 1 tells Lua one value is on the stack.
				ToLua.PushSealed<UnityEngine.AI.NavMeshObstacle>(L, o);
				result = 1;
				return result;
			}
			// With any arguments present, raises a Lua error that names the constructor.
			result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.AI.NavMeshObstacle.New");
		}
		catch (Exception e)
		{
			// No receiver exists in the constructor, so no object or nil message is passed to the
			// exception reporter.
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			// Exactly two operands are required; any other count raises an error that is caught
			// below.
			ToLua.CheckArgsCount(L, 2);
			// Casting both sides to UnityEngine.Object makes the comparison use Unity's overloaded
			// == operator rather than plain reference equality, so a destroyed object compares
			// equal to null; a non-Object operand throws InvalidCastException, caught below.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool o = x == y;
			LuaDLL.lua_pushboolean(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_height(IntPtr L)
	{
		// The receiver is declared outside the try so the catch can pass it to toluaL_exception
		// together with the message for a nil receiver.
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			// Casting a null receiver yields null, and the property read on the next line then
			// throws NullReferenceException, which the catch turns into a Lua error.
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			float num = navMeshObstacle.height;
			// Lua numbers are doubles, so the float is widened; 0.1f, for example, arrives in Lua
			// as about 0.100000001490116.
			LuaDLL.lua_pushnumber(L, (double)num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index height on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_radius(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			float num = navMeshObstacle.radius;
			LuaDLL.lua_pushnumber(L, (double)num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index radius on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_velocity(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// Vector3 is a struct, so this is a copy of the velocity; changing it on the Lua side
			// does not move the obstacle until it is written back through set_velocity.
			UnityEngine.Vector3 velocity = navMeshObstacle.velocity;
			ToLua.Push(L, velocity);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index velocity on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_carving(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			bool carving = navMeshObstacle.carving;
			// Pushed as a real Lua boolean, so Lua code can test it directly in an if.
			LuaDLL.lua_pushboolean(L, carving);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carving on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_carveOnlyStationary(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			bool carveOnlyStationary = navMeshObstacle.carveOnlyStationary;
			LuaDLL.lua_pushboolean(L, carveOnlyStationary);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carveOnlyStationary on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_carvingMoveThreshold(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			// Same pattern as the other float getters: the receiver comes from index 1, the float
			// is widened to a double, and one value is returned.
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			float carvingMoveThreshold = navMeshObstacle.carvingMoveThreshold;
			LuaDLL.lua_pushnumber(L, (double)carvingMoveThreshold);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carvingMoveThreshold on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_carvingTimeToStationary(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			float carvingTimeToStationary = navMeshObstacle.carvingTimeToStationary;
			LuaDLL.lua_pushnumber(L, (double)carvingTimeToStationary);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carvingTimeToStationary on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shape(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			UnityEngine.AI.NavMeshObstacleShape shape = navMeshObstacle.shape;
			// The cast to Enum selects ToLua's enum overload of Push for the NavMeshObstacleShape
			// value.
			ToLua.Push(L, (Enum)shape);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index shape on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_center(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// center is a Vector3 copy, like velocity; edits in Lua must be assigned back through
			// set_center.
			UnityEngine.Vector3 center = navMeshObstacle.center;
			ToLua.Push(L, center);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index center on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_size(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// size is likewise a Vector3 copy that only takes effect when written back through
			// set_size.
			UnityEngine.Vector3 size = navMeshObstacle.size;
			ToLua.Push(L, size);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index size on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_height(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// luaL_checknumber raises a Lua error if argument 2 is not a number; the double is
			// then narrowed to float, so 2.5 stays 2.5 while 1e40 becomes positive infinity.
			float height = (float)LuaDLL.luaL_checknumber(L, 2);
			navMeshObstacle.height = height;
			// Setters push nothing, so they report zero return values.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index height on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_radius(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// The same float narrowing applies: a Lua value of 0.3 is stored as the nearest float.
			float radius = (float)LuaDLL.luaL_checknumber(L, 2);
			navMeshObstacle.radius = radius;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index radius on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_velocity(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// ToVector3 converts the Lua value at index 2 into a Vector3, and the whole struct
			// replaces the property in one assignment.
			UnityEngine.Vector3 velocity = ToLua.ToVector3(L, 2);
			navMeshObstacle.velocity = velocity;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index velocity on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_carving(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// luaL_checkboolean requires an actual boolean at index 2 and raises an error for
			// other values.
			bool carving = LuaDLL.luaL_checkboolean(L, 2);
			navMeshObstacle.carving = carving;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carving on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_carveOnlyStationary(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			bool carveOnlyStationary = LuaDLL.luaL_checkboolean(L, 2);
			navMeshObstacle.carveOnlyStationary = carveOnlyStationary;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carveOnlyStationary on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_carvingMoveThreshold(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// Argument 2 must be a number; it is narrowed to float before assignment.
			float carvingMoveThreshold = (float)LuaDLL.luaL_checknumber(L, 2);
			navMeshObstacle.carvingMoveThreshold = carvingMoveThreshold;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carvingMoveThreshold on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_carvingTimeToStationary(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// As in the other float setters, a non-number at index 2 raises a Lua error that the
			// catch reports with this property's name.
			float carvingTimeToStationary = (float)LuaDLL.luaL_checknumber(L, 2);
			navMeshObstacle.carvingTimeToStationary = carvingTimeToStationary;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index carvingTimeToStationary on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shape(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// CheckObject verifies that argument 2 is a NavMeshObstacleShape and returns it boxed;
			// the cast then unboxes it to the enum value.
			UnityEngine.AI.NavMeshObstacleShape shape = (UnityEngine.AI.NavMeshObstacleShape)ToLua.CheckObject(L, 2, typeof(UnityEngine.AI.NavMeshObstacleShape));
			navMeshObstacle.shape = shape;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index shape on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_center(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// The receiver is read before the value, so a nil receiver and a bad vector argument
			// both end in the catch with this property's message.
			UnityEngine.Vector3 center = ToLua.ToVector3(L, 2);
			navMeshObstacle.center = center;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index center on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_size(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AI.NavMeshObstacle navMeshObstacle = (UnityEngine.AI.NavMeshObstacle)o;
			// The new size is converted from index 2 and assigned as a complete Vector3.
			UnityEngine.Vector3 size = ToLua.ToVector3(L, 2);
			navMeshObstacle.size = size;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, o, "attempt to index size on a nil value");
		}
		return result;
	}
}
