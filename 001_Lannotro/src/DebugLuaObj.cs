using LuaInterface;

/// <summary>
/// The console's Lua object tab: the memory of the Lua main state and the number of C# objects the
/// scripts still hold.
/// </summary>
public class DebugLuaObj : DebugBase {

    static DebugLuaObj instance = null;
    public static DebugLuaObj Ins
    {
        get
        {
            if (instance == null)
            {
                instance = new DebugLuaObj();
            }
            return instance;
        }
        set { instance = value; }
    }

    public override void Init()
    {
        base.Init();
        mModule = "Lua对象";
    }

    protected override void UpdateLogic()
    {
        base.UpdateLogic();

        LuaState luaState = LuaClient.GetMainState();
        if (luaState == null)
        {
            mFinalStr = "Lua未启动";
            return;
        }
        mFinalStr = string.Format("Lua Mem : {0} KB\nC# Objects : {1}\n",
            luaState.LuaGC(LuaGCOptions.LUA_GCCOUNT), luaState.ObjectCount);
    }
}
