using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The console's Lua object tab.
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
    }
}
