/*
 * Boots the game against an update server until its start creates the Lua main state. Lua scripts
 * then check that the bound wraps answer at their module paths, and that each registered delegate
 * factory turns a Lua function into a working delegate of its C# type. Results come back through
 * GameManager.CallLuaMethod as object arrays, with Lua numbers as doubles and nil as null.
 */
using System;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The Lua binder: the main state the start brings up is bound by LuaBinder.Bind, so scripts reach every
/// wrap in the repo at LuaBinder's module paths and build delegates through its factories.
/// </summary>
public class LuaBinderTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test and calls Dispose after it, so each test has its
    /// own update site.
    /// </summary>
    readonly UpdateSite site = new UpdateSite();

    public void Dispose()
    {
        site.Dispose();
    }

    /// <summary>Starts the game against the update server until its start brings up the Lua main state; nothing is registered by hand.</summary>
    static LuaState Boot(UpdateSite site)
    {
        site.Boot();
        // RunUntil advances the player loop until the main state exists or the limit runs out; the
        // message tells a failed start apart from a failed assertion.
        Assert.True(Player.RunUntil(() => LuaClient.GetMainState() != null, 1000000), "the start did not bring up Lua");
        return LuaClient.GetMainState();
    }

    [Fact]
    public void ScriptReachesEveryWrapAtItsModulePath()
    {
        LuaState L = Boot(site);
        var tab = new GameObject("tab");
        var panel = new GameObject("panel");
        new GameObject("item").transform.SetParent(panel.transform);
        Camera cam = Camera.main;
        // Run touches one member of every wrap and returns one value from each; the chunk is named
        // binder so Lua errors point into it.
        L.DoString(@"
function Run(gm, tab, panel, cam)
  gm:SetLocalStringData('binder', 'bound')
  local entry = UITabControlEntry.New(tab, panel)
  local factor = MainCamFactor.New()
  factor.minY = 12
  local main = MainCamControl.New(cam)
  main:SetMainData(factor)
  local explore = ExploreCamControl.New(cam)
  explore:EnableDrag(false)
  local base = CamCtrlBase.New(cam)
  base:EnableUpdataAutoCamera(false)
  local Status = UnityEngine.AI.NavMeshPathStatus
  local late = BuildingLateMapData.New()
  late:InitMapData(3, 3, 0, 9)
  late:UpdateLateMapData(1, 1, 5, 2)
  local api = com.amap.api
  local map = api.AMap.New()
  map:ZoomTo(9)
  local layer = api.AMapLayer.New(map)
  local marker = api.AMapMarker.New(tab.transform, 31.5, 121.5)
  local camPos = api.CameraProsition.New()
  camPos.zoom = 3
  return gm:GetLocalStringData('binder'), tostring(ObjectTracker.New()), TransformUtil.GetChildCount(panel),
    LayerName.kUI, NavMeshAreaName.kWalkable, entry.Panel == panel,
    UnityEngine.AI.NavMeshObstacle.New().radius, tostring(Status.IntToEnum(1)),
    BattlePreset.Assistant.Request('LoadTemplate'), main:GetFactors().minY, tostring(explore), tostring(base),
    late:GetMapData(1, 1), map:GetCurrentZoom(), layer.Count, marker.latitude, camPos.zoom
end", "binder");
        // tab, panel and cam are passed as arguments so the script works on objects created here;
        // the first argument is the game manager itself.
        object[] r = ioo.gameManager.CallLuaMethod("Run", ioo.gameManager, tab, panel, cam);
        // Counts and fields come back as doubles: 1.0 child, 12.0 for minY, and 2.0 from the map
        // cell set by UpdateLateMapData. tostring of a wrapped object gives its type name,
        // IntToEnum(1) gives PathPartial, and the Assistant request returns nil.
        Assert.Equal(new object[] { "bound", "ObjectTracker", 1.0, LayerName.kUI, NavMeshAreaName.kWalkable, true,
            0.5, "PathPartial", null, 12.0, "ExploreCamControl", "CamCtrlBase", 2.0, 9.0, 0.0, 31.5, 3.0 }, r);
    }

    /// <summary>Each factory LuaBinder registers, called from a script with a Lua function, gives a delegate of its type that runs the function.</summary>
    [Fact]
    public void DelegateFactoriesTurnLuaFunctionsIntoDelegates()
    {
        LuaState L = Boot(site);
        // Make evaluates the path to find the factory and wraps a Lua function that records the
        // path and its stringified arguments in the global last and returns ret. It hands back the
        // delegate the factory built. MakeWithSelf passes the table Obj as a second argument.
        L.DoString(@"
function Make(path, ret)
  local factory = load('return ' .. path)()
  return factory(function(...)
    local t = {}
    for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end
    last = path .. '(' .. table.concat(t, ',') .. ')'
    return ret
  end)
end
function Last() return last end
function MakeWithSelf() return System.Action_int(function(self, n) self.got = n end, Obj), Obj end
Obj = {}", "binder");
        var go = new GameObject("go");
        var list = new Lannotro.Q5.Base.CallbackList();
        // Each case gives the factory path, the delegate type it must build, what the Lua function
        // returns, the invocation arguments, the expected result and the argument text Last must
        // show; ints print as 4, while the float 2f prints as 2.0.
        var cases = new (string path, Type type, object ret, object[] args, object result, string seen)[]
        {
            ("UnityEngine.Events.UnityAction", typeof(UnityEngine.Events.UnityAction), null, new object[0], null, "()"),
            ("UnityEngine.Video.VideoPlayer.EventHandler", typeof(UnityEngine.Video.VideoPlayer.EventHandler), null, new object[] { null }, null, "(nil)"),
            ("UnityEngine.Video.VideoPlayer.ErrorEventHandler", typeof(UnityEngine.Video.VideoPlayer.ErrorEventHandler), null, new object[] { null, "m" }, null, "(nil,m)"),
            ("UnityEngine.Video.VideoPlayer.FrameReadyEventHandler", typeof(UnityEngine.Video.VideoPlayer.FrameReadyEventHandler), null, new object[] { null, 7L }, null, "(nil,7)"),
            ("UnityEngine.Canvas.WillRenderCanvases", typeof(Canvas.WillRenderCanvases), null, new object[0], null, "()"),
            ("UnityEngine.RectTransform.ReapplyDrivenProperties", typeof(RectTransform.ReapplyDrivenProperties), null, new object[] { null }, null, "(nil)"),
            ("UnityEngine.Camera.CameraCallback", typeof(Camera.CameraCallback), null, new object[] { Camera.main }, null, "(MainCamera(Clone) (UnityEngine.Camera))"),
            ("UnityEngine.AudioClip.PCMReaderCallback", typeof(AudioClip.PCMReaderCallback), null, new object[] { new float[2] }, null, "(System.Single[])"),
            ("UnityEngine.AudioClip.PCMSetPositionCallback", typeof(AudioClip.PCMSetPositionCallback), null, new object[] { 5 }, null, "(5)"),
            ("UnityEngine.Application.LowMemoryCallback", typeof(Application.LowMemoryCallback), null, new object[0], null, "()"),
            ("UnityEngine.Application.AdvertisingIdentifierCallback", typeof(Application.AdvertisingIdentifierCallback), null, new object[] { "id", true, "" }, null, "(id,true,)"),
            ("UnityEngine.Application.LogCallback", typeof(Application.LogCallback), null, new object[] { "c", "s", LogType.Warning }, null, "(c,s,Warning)"),
            ("System.Action", typeof(Action), null, new object[0], null, "()"),
            ("System.Predicate_string", typeof(Predicate<string>), true, new object[] { "a" }, true, "(a)"),
            ("System.Action_string", typeof(Action<string>), null, new object[] { "a" }, null, "(a)"),
            ("System.Comparison_string", typeof(Comparison<string>), -1, new object[] { "a", "b" }, -1, "(a,b)"),
            ("System.Predicate_int", typeof(Predicate<int>), false, new object[] { 4 }, false, "(4)"),
            ("System.Action_int", typeof(Action<int>), null, new object[] { 4 }, null, "(4)"),
            ("System.Comparison_int", typeof(Comparison<int>), 2, new object[] { 4, 5 }, 2, "(4,5)"),
            ("System.Predicate_Lannotro_Q5_Base_CallbackList", typeof(Predicate<Lannotro.Q5.Base.CallbackList>), true, new object[] { list }, true, "(Lannotro.Q5.Base.CallbackList)"),
            ("System.Action_Lannotro_Q5_Base_CallbackList", typeof(Action<Lannotro.Q5.Base.CallbackList>), null, new object[] { list }, null, "(Lannotro.Q5.Base.CallbackList)"),
            ("System.Comparison_Lannotro_Q5_Base_CallbackList", typeof(Comparison<Lannotro.Q5.Base.CallbackList>), 0, new object[] { list, list }, 0, "(Lannotro.Q5.Base.CallbackList,Lannotro.Q5.Base.CallbackList)"),
            ("System.Action_UnityEngine_GameObject", typeof(Action<GameObject>), null, new object[] { go }, null, "(go (UnityEngine.GameObject))"),
            ("System.Action_float", typeof(Action<float>), null, new object[] { 1.5f }, null, "(1.5)"),
            ("System.Action_float_float", typeof(Action<float, float>), null, new object[] { 1.5f, 2f }, null, "(1.5,2.0)"),
            ("Util.VoidDelegate", typeof(Util.VoidDelegate), null, new object[] { go, null }, null, "(go (UnityEngine.GameObject),nil)"),
            ("Util.VoidDelegateXArgs", typeof(Util.VoidDelegateXArgs), null, new object[] { new object[] { 7, "b" } }, null, "(7,b)"),
            ("Util.BoolDelagete", typeof(Util.BoolDelagete), null, new object[] { true }, null, "(true)"),
            ("Util.DragDelegate", typeof(Util.DragDelegate), null, new object[] { null }, null, "(nil)"),
            ("IGIMDelegate.VoidDelegate", typeof(IGIMDelegate.VoidDelegate), null, new object[0], null, "()"),
            ("IGIMDelegate.VoidStringDelegate", typeof(IGIMDelegate.VoidStringDelegate), null, new object[] { "s" }, null, "(s)"),
            ("IGIMDelegate.VoidIntDelegate", typeof(IGIMDelegate.VoidIntDelegate), null, new object[] { 3 }, null, "(3)"),
            ("IGIMDelegate.VoidStringStringStringDelegate", typeof(IGIMDelegate.VoidStringStringStringDelegate), null, new object[] { "a", "b", "c" }, null, "(a,b,c)"),
            ("IGIMDelegate.VoidStringIntDelegate", typeof(IGIMDelegate.VoidStringIntDelegate), null, new object[] { "a", 3 }, null, "(a,3)"),
        };
        foreach (var c in cases)
        {
            object[] made = ioo.gameManager.CallLuaMethod("Make", c.path, c.ret);
            // The factory's result must be a delegate of exactly the case's type, and invoking it
            // must return ret converted back, for example -1 for Comparison_string.
            Delegate d = Assert.IsAssignableFrom<Delegate>(made[0]);
            Assert.IsType(c.type, d);
            Assert.Equal(c.result, d.DynamicInvoke(c.args));
            // Last proves the function saw the arguments in order. The object[] given to
            // VoidDelegateXArgs arrives as its two elements, and null arrives as nil.
            Assert.Equal(c.path + c.seen, ioo.gameManager.CallLuaMethod("Last")[0]);
        }

        // With a table as the second argument the function is called as its method.
        object[] withSelf = ioo.gameManager.CallLuaMethod("MakeWithSelf");
        ((Action<int>)withSelf[0])(9);
        // The delegate ran the function with Obj as self, and the stored 9 reads back through
        // LuaTable as the double 9.0.
        Assert.Equal(9.0, ((LuaTable)withSelf[1])["got"]);

        // Passing a non-function to a factory fails inside pcall with function expected. A
        // delegate whose function raises an error surfaces in C# as a LuaException carrying the
        // Lua message.
        L.DoString("ok, err = pcall(System.Action, 5) failing = System.Action(function() error('handler failed') end)", "binder");
        Assert.Equal(false, L.GetTable("_G")["ok"]);
        Assert.Contains("function expected", (string)L.GetTable("_G")["err"]);
        var e = Assert.Throws<LuaException>(() => ((Action)L.GetTable("_G")["failing"])());
        Assert.Contains("handler failed", e.Message);
    }
}
