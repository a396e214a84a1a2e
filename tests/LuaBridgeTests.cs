/*
 * Exercises the bridge between C# and the Lua main state after a real boot. Scripts call the
 * GameManager, TransformUtil, NavMeshObstacle, constant, tracker and tab-entry wraps, while C#
 * calls Lua through GameManager.CallLuaMethod and LuaHelper delegates. Object counts and registry
 * references are checked after collection. Run loads a chunk that defines a global Run and then
 * calls it, so each chunk replaces the previous Run. Bad arguments, read-only fields and Lua
 * errors must come back as messages a script or test can catch.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The Lua bridge: the main state the start brings up, with the bridge's wraps bound into it at the
/// module paths LuaBinder gives them; scripts reach C# through the wraps and C# reaches Lua.
/// </summary>
public class LuaBridgeTests : IDisposable
{
    /// <summary>
    /// xUnit builds a fresh instance per test, so every test boots against its own update site,
    /// disposed afterwards.
    /// </summary>
    readonly UpdateSite site = new UpdateSite();

    public void Dispose()
    {
        site.Dispose();
    }

    /// <summary>Starts the game against the update server until its start brings up the Lua main state, bound by LuaBinder.</summary>
    LuaState Boot()
    {
        site.Boot();
        Assert.True(Player.RunUntil(() => LuaClient.GetMainState() != null, 1000000), "the start did not bring up Lua");
        return LuaClient.GetMainState();
    }

    /// <summary>Runs the chunk's global Run(args...) through GameManager.CallLuaMethod.</summary>
    static object[] Run(string chunk, params object[] args)
    {
        // Each chunk is loaded under the name test and must define a global Run; CallLuaMethod
        // returns its results as an object array.
        LuaClient.GetMainState().DoString(chunk, "test");
        return ioo.gameManager.CallLuaMethod("Run", args);
    }

    [Fact]
    public void StartBringsUpMainStateAndCallLuaMethodReturnsResults()
    {
        // Main.lua is written before the boot so the start runs its Main, and it is deleted
        // afterwards even if the boot fails; mainRan of 1 shows Main ran exactly once.
        string main = System.IO.Path.Combine(LuaConst.luaDir, "Main.lua");
        System.IO.Directory.CreateDirectory(LuaConst.luaDir);
        System.IO.File.WriteAllText(main, "function Main() mainRan = (mainRan or 0) + 1 end");
        try { Boot(); }
        finally { System.IO.File.Delete(main); }
        Assert.Equal(new object[] { 1.0 }, Run("function Run() return mainRan end"));
        // Multiple returns map in order, with the Lua number 5 as 5.0 and nil as null.
        object[] r = Run("function Run(a, b) return a + b, 'sum', nil, true end", 2, 3);
        Assert.Equal(new object[] { 5.0, "sum", null, true }, r);
        // Calling a global that does not exist returns null instead of throwing.
        Assert.Null(ioo.gameManager.CallLuaMethod("NoSuchFunction"));

        var e = Assert.Throws<LuaException>(() => Run("function Run() error('boom') end"));
        Assert.Contains("boom", e.Message);

        LuaState first = LuaClient.GetMainState();
        // This delegate is bound to the first state's Run and kept so it can be called after the
        // reload.
        UnityEngine.Events.UnityAction old = LuaHelper.UnityAction(first.GetFunction("Run"));
        // ReloadGame replaces the main state; once the new state is up, Run no longer exists there
        // and the old delegate throws.
        Run("function Run(gm) gm:ReloadGame('test') return 1 end", ioo.gameManager);
        Assert.True(Player.RunUntil(() => LuaClient.GetMainState() != first, 1000000));
        Assert.Null(ioo.gameManager.CallLuaMethod("Run"));
        Assert.Throws<LuaException>(() => old());
    }

    [Fact]
    public void GameManagerWrapFromLua()
    {
        Boot();
        GameManager gm = ioo.gameManager;
        // SetServerTm accepts the string 5000 as a number but rejects soon, reported as bad
        // argument #2 because gm counts as #1.
        object[] r = Run(@"
function Add(a, b) return a + b end
function Run(gm)
  gm:SetServerTm('5000')
  gm:SetLocalStringData('account', 'guest')
  gm.userName = 'alice'
  local res = gm:CallLuaMethod('Add', 1, 2)
  local badArg, err = pcall(gm.SetServerTm, gm, 'soon')
  local readOnly, err2 = pcall(function() gm.kGameObjectName = 'x' end)
  local extra, err3 = pcall(gm.GetFps, gm, 1)
  return gm:GetServerTm(), gm:GetLocalStringData('account'), gm.userName, gm.kGameObjectTag,
    res[0], res.Length, badArg, err, readOnly, err2, extra, err3, gm == gm
end", gm);
        // The server time reads back within 5000..5001.
        Assert.InRange((double)r[0], 5000.0, 5001.0);
        Assert.Equal("guest", r[1]);
        // Setting userName from Lua writes the C# field itself.
        Assert.Equal("alice", gm.userName);
        Assert.Equal("alice", r[2]);
        // kGameObjectTag reads as the Tag.kGameManager value, while kGameObjectName refuses writes
        // as read-only.
        Assert.Equal(Tag.kGameManager, r[3]);
        // The nested CallLuaMethod result stays a C# array in Lua, indexed from 0: res[0] is 3 and
        // Length is 1.
        Assert.Equal(3.0, r[4]);
        Assert.Equal(1.0, r[5]);
        Assert.Equal(false, r[6]);
        Assert.Contains("bad argument #2 (number expected, got string)", (string)r[7]);
        Assert.Equal(false, r[8]);
        Assert.Contains("read-only", (string)r[9]);
        Assert.Equal(false, r[10]);
        // The extra argument to GetFps, with gm counted, finds no two-argument overload.
        Assert.Contains("no overload for method takes '2' arguments", (string)r[11]);
        Assert.Equal(true, r[12]);
    }

    [Fact]
    public void TransformUtilWrapFromLua()
    {
        Boot();
        var root = new GameObject("root");
        var child = new GameObject("child");
        child.transform.SetParent(root.transform);
        var leaf = new GameObject("leaf");
        leaf.transform.SetParent(child.transform);
        var other = new GameObject("other");
        // other is parented to root and moved to the front, so the original child becomes index 1.
        // Its position is read inside a coroutine to show that wrap calls work there.
        object[] r = Run(@"
function Run(root, other)
  TransformUtil.SetPosition(root, 1, 2, 3)
  TransformUtil.SetLocalPosition(TransformUtil.GetChild(root, 0), 0, 0, 5)
  local leaf = TransformUtil.Find(root, 'child/leaf')
  TransformUtil.SetParent(other, root)
  TransformUtil.SetAsFirstSibling(other)
  TransformUtil.Rotate(other, 0, 90, 0)
  local p = coroutine.wrap(function() return TransformUtil.GetPosition(TransformUtil.GetChild(root, 1)) end)()
  local f = TransformUtil.GetForward(other)
  local bad, err = pcall(TransformUtil.SetPosition, root, 'x', 2, 3)
  local badParent, err2 = pcall(TransformUtil.SetParent, other, 5)
  return p.x, p.y, p.z, TransformUtil.GetChildCount(root), TransformUtil.GetSiblingIndex(other),
    TransformUtil.HasComponent(leaf, 'Transform'), TransformUtil.HasComponent(leaf, typeof('UnityEngine.RectTransform')),
    TransformUtil.GetChild(root, 7), f.x, bad, err, badParent, err2
end", root, other);
        // Root at (1, 2, 3) plus the child's local (0, 0, 5) puts the leaf, which sits at the
        // child's origin, at (1, 2, 8).
        Assert.Equal(new Vector3(1, 2, 8), leaf.transform.position);
        // Child count 2 and sibling index 0 follow from the re-parenting. HasComponent accepts a
        // name or a type, and an out-of-range GetChild gives nil.
        Assert.Equal(new object[] { 1.0, 2.0, 8.0, 2.0, 0.0, true, false, null }, r[..8]);
        // Rotating 90 degrees about y turns forward to +x, so f.x is 1 to four decimals.
        Assert.Equal(1.0, (double)r[8], 4);
        Assert.Same(root.transform, other.transform.parent);
        Assert.Equal(false, r[9]);
        // A string where a number belongs fails the overload check, and a number given as a parent
        // fails the GameObject type check.
        Assert.Contains("invalid arguments to method: TransformUtil.SetPosition", (string)r[10]);
        Assert.Equal(false, r[11]);
        Assert.Contains("UnityEngine.GameObject expected, got number", (string)r[12]);
    }

    [Fact]
    public void NavMeshObstacleAndPathStatusWrapsFromLua()
    {
        Boot();
        var go = new GameObject("obstacle");
        NavMeshObstacle obstacle = go.AddComponent<NavMeshObstacle>();
        // A Lua table with x, y and z is taken as a Vector3 for center, and reading shape and
        // writing it back must round-trip.
        object[] r = Run(@"
function Run(obs)
  obs.radius = 2.5
  obs.carving = true
  obs.center = { x = 1, y = 2, z = 3 }
  local shape = obs.shape
  obs.shape = shape
  local made = UnityEngine.AI.NavMeshObstacle.New()
  local badValue, err = pcall(function() obs.height = 'tall' end)
  local badField, err2 = pcall(function() obs.speed = 1 end)
  local Status = UnityEngine.AI.NavMeshPathStatus
  return obs.radius, obs.carving, obs.center.y, tostring(shape), made.radius,
    badValue, err, badField, err2,
    Status.IntToEnum(2) == Status.PathInvalid, Status.PathPartial == Status.PathInvalid, tostring(Status.PathPartial)
end", obstacle);
        // The writes must land on the component itself, so they are checked here from C#.
        Assert.Equal(2.5f, obstacle.radius);
        Assert.True(obstacle.carving);
        Assert.Equal(new Vector3(1, 2, 3), obstacle.center);
        // shape reads as Capsule by default, and an obstacle made with New has radius 0.5.
        Assert.Equal(new object[] { 2.5, true, 2.0, "Capsule", 0.5, false }, r[..6]);
        Assert.Contains("number expected, got string", (string)r[6]);
        Assert.Equal(false, r[7]);
        // Writing an unknown member is reported as an error rather than stored on the object.
        Assert.Contains("field or property speed does not exist", (string)r[8]);
        // IntToEnum(2) equals PathInvalid, distinct enum values compare unequal, and tostring
        // gives the member name.
        Assert.Equal(new object[] { true, false, "PathPartial" }, r[9..]);
    }

    [Fact]
    public void ConstantsTrackerTabEntryAndAssistantWrapsFromLua()
    {
        Boot();
        var tab = new GameObject("tab");
        var panel = new GameObject("panel");
        // The entry starts without a panel; the script sets one, and C# must then see the same
        // object.
        var entry = new UITabControlEntry(tab, null);
        var log = new List<string>();
        // Log conditions are collected to catch the warning the Assistant request writes.
        Application.logMessageReceived += (c, st, t) => log.Add(c);
        object[] r = Run(@"
function Run(entry, tab, panel)
  entry.Panel = panel
  local layer = LayerName.New()
  local readOnly = pcall(function() LayerName.kUI = 'x' end)
  local newBad, err = pcall(LayerName.New, 1)
  local tabBad, err2 = pcall(function() entry.Tab = 5 end)
  local tracker = ObjectTracker.New()
  local res = BattlePreset.Assistant.Request('LoadTemplate', 1, 'a')
  local respondBad, err3 = pcall(BattlePreset.Assistant.Respond, 3)
  return LayerName.kUnit, layer.kMovie, NavMeshAreaName.kWalkable, readOnly, newBad, err,
    entry.Tab == tab, tabBad, err2, tostring(tracker), res, respondBad, err3
end", entry, tab, panel);
        Assert.Same(panel, entry.Panel);
        // Constants read from the class or from an instance made with New. Assigning one fails,
        // and so does New with an argument.
        Assert.Equal(new object[] { LayerName.kUnit, LayerName.kMovie, NavMeshAreaName.kWalkable, false, false }, r[..5]);
        Assert.Contains("invalid arguments to ctor method: LayerName.New", (string)r[5]);
        // Tab reads back as the C# tab object, and assigning a number to it is rejected with a
        // GameObject type error.
        Assert.Equal(new object[] { true, false }, r[6..8]);
        Assert.Contains("UnityEngine.GameObject expected, got number", (string)r[8]);
        Assert.Equal("ObjectTracker", r[9]);
        // The Assistant request returns nil and logs its editor-only warning, while Respond wants
        // a Command value, not a number.
        Assert.Null(r[10]);
        Assert.Contains(log, l => l.Contains("DESIGNED FOR EDITOR ONLY"));
        Assert.Equal(false, r[11]);
        Assert.Contains("BattlePreset.Assistant+Command expected, got number", (string)r[12]);
    }

    [Fact]
    public void LuaHelperDelegatesCallLuaFunctions()
    {
        LuaState L = Boot();
        // Each handler appends a line to the global calls, so the order and arguments of every
        // call can be checked at once.
        L.DoString(@"
calls = {}
function OnClick(go, data) calls[#calls + 1] = 'click ' .. tostring(go ~= nil) .. ' ' .. tostring(data) end
function OnBool(b) calls[#calls + 1] = 'bool ' .. tostring(b) end
function OnArgs(...) calls[#calls + 1] = 'args ' .. select('#', ...) .. ' ' .. tostring((select(2, ...))) end
function OnAction() calls[#calls + 1] = 'action' end
function OnFail() error('handler failed') end", "test");
        var go = new GameObject("button");
        LuaHelper.VoidDelegate(L.GetFunction("OnClick"))(go, null);
        LuaHelper.BoolDelegate(L.GetFunction("OnBool"))(true);
        // The object arguments arrive as separate Lua values, so OnArgs counts 2 and its second
        // argument is b.
        LuaHelper.VoidDelegateXArgs(L.GetFunction("OnArgs"))(7, "b");
        LuaHelper.UnityAction(L.GetFunction("OnAction"))();
        // DragDelegate is given OnBool, so its null argument is recorded as bool nil.
        LuaHelper.DragDelegate(L.GetFunction("OnBool"))(null);
        // A handler that raises an error throws LuaException at the C# call and records nothing.
        var e = Assert.Throws<LuaException>(() => LuaHelper.UnityAction(L.GetFunction("OnFail"))());
        Assert.Contains("handler failed", e.Message);

        // CallLuaMethod resolves the dotted name table.concat, which joins the entries with a
        // vertical bar.
        object[] calls = ioo.gameManager.CallLuaMethod("table.concat", L.GetTable("calls"), "|");
        Assert.Equal("click true nil|bool true|args 2 b|action|bool nil", calls[0]);
    }

    [Fact]
    public void LuaGCFreesObjectsDroppedByScripts()
    {
        LuaState L = Boot();
        // Fifty wrapped objects are held only by a Lua table.
        L.DoString("held = {} for i = 1, 50 do held[i] = ObjectTracker.New() end", "test");
        int before = L.ObjectCount;
        L.DoString("held = nil", "test");
        ioo.gameManager.ExeLuaGC();
        // Dropping the table and running ExeLuaGC must release exactly those 50 from the state's
        // object count.
        Assert.Equal(before - 50, L.ObjectCount);

        // Twenty objects created and dropped in one chunk are freed by Util.LuaGC, so the count
        // returns to the same level.
        L.DoString("held = {} for i = 1, 20 do held[i] = LayerName.New() end held = nil", "test");
        Util.LuaGC();
        Assert.Equal(before - 50, L.ObjectCount);
    }

    /// <summary>Tables and functions C# drops leave the registry: queued when collected, released at the next call in.</summary>
    [Fact]
    public void ReferencesCSharpDropsAreFreed()
    {
        LuaState L = Boot();
        L.DoString("function Make() return { 1, 2, 3 } end function Fail() error('x') end", "test");
        ioo.gameManager.ExeLuaGC();
        // LUA_GCCOUNT gives Lua's memory use in kilobytes, measured after a full collection to
        // serve as the baseline.
        int before = L.LuaGC(LuaGCOptions.LUA_GCCOUNT);
        // C# collects along the way, as over a game's frames (Lua keeps its registry's freed slots for reuse).
        for (int i = 1; i <= 20000; i++)
        {
            // Each call returns a fresh table whose reference the discarded C# result holds. The
            // GC.Collect with finalizers every 1000 calls lets those references be queued for
            // release.
            ioo.gameManager.CallLuaMethod("Make");
            if (i % 1000 == 0) { GC.Collect(); GC.WaitForPendingFinalizers(); }
        }
        ioo.gameManager.ExeLuaGC();
        // After 20000 tables, memory may exceed the baseline by at most 64 KB, so the dropped
        // tables must not stay in the registry.
        Assert.InRange(L.LuaGC(LuaGCOptions.LUA_GCCOUNT), 0, before + 64);

        for (int i = 0; i < 100; i++) Assert.Throws<LuaException>(() => ioo.gameManager.CallLuaMethod("Fail"));
        // After 100 failing calls, the scan counts registry entries equal to Fail and expects
        // none, so failures leave no reference behind.
        object[] held = Run("function Run() local n = 0 for _, v in pairs(debug.getregistry()) do if v == Fail then n = n + 1 end end return n end");
        Assert.Equal(0.0, held[0]);
    }

    [Fact]
    public void ErrorsCrossBothWaysWithoutUnwindingCSharp()
    {
        Boot();
        // Each pcall catches a failure from a different layer: a Lua error raised inside a nested
        // C# call back into Lua, indexing userName through GameManager rather than an instance,
        // and a method called with no arguments.
        object[] r = Run(@"
function Fail() error('deep failure') end
function Run(gm)
  local ok, err = pcall(gm.CallLuaMethod, gm, 'Fail')
  local ok2, err2 = pcall(function() return GameManager.userName end)
  local ok3, err3 = pcall(TransformUtil.GetChildCount)
  return ok, err, ok2, err2, ok3, err3
end", ioo.gameManager);
        Assert.Equal(false, r[0]);
        Assert.Contains("deep failure", (string)r[1]);
        Assert.Equal(false, r[2]);
        Assert.Contains("attempt to index userName on a nil value", (string)r[3]);
        Assert.Equal(false, r[4]);
        Assert.Contains("invalid arguments to method: TransformUtil.GetChildCount", (string)r[5]);
    }
}
