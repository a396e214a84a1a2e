// TEMPORARY, until areas 5 and 10 merge: the members LoadSceneMgr and ResourceManager call from them.
// Delete this file when main has ioo.batchManager and DebugDraw.
using UnityEngine;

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
