// TEMPORARY, until areas 2, 5 and 10 merge: the members LoadSceneMgr and ResourceManager call from them.
// Delete this file when main has GameManager.CallLuaMethod, Util.LuaGC, ioo.batchManager and DebugDraw.
using UnityEngine;

public partial class GameManager
{
    public object[] CallLuaMethod(string name, params object[] args) { Debugger.Log("CallLuaMethod {0}", name); return null; }
}

public static partial class Util
{
    public static void LuaGC() { }
}

public class MeshBatchManager : MonoBehaviour { public void ClearAll() { } }

public static partial class ioo
{
    public static MeshBatchManager batchManager { get { return manager == null ? null : manager.GetComponent<MeshBatchManager>(); } }
}

public class DebugDraw
{
    public static DebugDraw Ins = new DebugDraw();
    public bool IsSceneStop() { return false; }
}
