/*
 * Checks that the minimap forwards press, drag and release to Lua. A Lua factory builds one logger
 * per event, and each logger records its tag and the point it is given. The test sends pointer
 * events through the event system and reads the log back as one string.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinimapTests
{
    [Fact]
    public void MinimapCallsLuaOnPressDragAndRelease()
    {
        Game.Boot();
        // The Lua main state, as GameManager brings it up after the update.
        ioo.gameManager.gameObject.AddComponent<LuaClient>();
        LuaState lua = LuaClient.GetMainState();
        // mark returns a closure that appends its tag, followed by the floored x and y of the
        // point passed in, to the global list seen.
        lua.DoString("seen = {} function mark(tag) return function(p) seen[#seen + 1] = tag .. math.floor(p.x) .. ',' .. math.floor(p.y) end end");
        var es = UiBuilder.Events();
        var main = Camera.main;
        main.transform.position = new Vector3(0, 50, 0);
        main.transform.rotation = Quaternion.Euler(90, 0, 0);
        var uiGo = new GameObject("UICamera") { tag = "UICamera" };
        var uiCam = uiGo.AddComponent<Camera>();
        uiCam.orthographic = true; uiCam.orthographicSize = 360;
        uiGo.transform.position = new Vector3(0, 0, -100);
        var canvas = UiBuilder.Canvas("main_canvas", uiCam);
        var rt = UiBuilder.Rect("minimap", canvas.transform, new Vector2(238, 236));
        rt.pivot = Vector2.zero;
        var raw = rt.gameObject.AddComponent<RawImage>();
        raw.material = new Material(Shader.Find("UI/Minimap"));
        var map = rt.gameObject.AddComponent<Minimap>();
        var mark = lua.GetFunction("mark");
        map.SetOnDownFunction(mark.Invoke<string, LuaFunction>("down"));
        map.SetOnDragFunction(mark.Invoke<string, LuaFunction>("drag"));
        map.SetOnUpFunction(mark.Invoke<string, LuaFunction>("up"));
        Player.RunFrame();
        Assert.Equal(map.exploredColor, raw.material.GetColor("_Explored"));

        // The logs place the minimap's lower-left corner at screen (640, 360): the press at
        // (759.5, 478.5) logs 119,118, and the drag to (700, 400) logs 60,40.
        es.PointerDown(new Vector2(759.5f, 478.5f));
        es.PointerMove(new Vector2(760, 480));
        es.PointerMove(new Vector2(700, 400));
        // This move leaves the image and adds no entry, while the release there is logged as the
        // unshifted 100,100.
        es.PointerMove(new Vector2(100, 100));
        es.PointerUp(new Vector2(100, 100));
        // A corner of the map that the main camera does not see calls nothing.
        es.PointerDown(new Vector2(877, 595));
        lua.DoString("function dump() return table.concat(seen, ' ') end");
        Assert.Equal("down119,118 drag120,120 drag60,40 up100,100", lua.GetFunction("dump").Invoke<string>());
    }
}
