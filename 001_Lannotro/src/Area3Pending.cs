// TEMPORARY, until area 10 merges: the members LoadSceneMgr and ResourceManager call from them.
// Delete this file when main has DebugDraw.
using UnityEngine;

public class DebugDraw
{
    public static DebugDraw Ins = new DebugDraw();
    public bool IsSceneStop() { return false; }
}
