/*
 * Drives the guide UI pieces by advancing frames with Player. The pieces are the highlight mask
 * that lets clicks through only a hole over a world target, the circle effect spawned by a guide
 * hand's tap event, lookup of guide objects by name, dragging, and a scroll grid that shows only
 * the cells near its view. Each test boots the game, builds its own canvas, cameras and objects,
 * and advances frames before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>A button under the guide mask: counts the clicks that reach it.</summary>
public class ClickCounter : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Raised only by clicks the event system delivers to this object, so it shows whether the mask
    /// or a drag let one through.
    /// </summary>
    public int clicks;
    public void OnPointerClick(PointerEventData eventData) { clicks++; }
}

public class GuideTests
{
    /// <summary>
    /// With orthographic size 360, one world unit spans one pixel of a 720-pixel-high view, which
    /// the rect and click numbers below assume.
    /// </summary>
    static Camera OrthoCamera(string name, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true; cam.orthographicSize = 360;
        go.transform.position = new Vector3(0, 0, -100);
        return cam;
    }

    [Fact]
    public void HighlightMaskLetsClicksThroughOnlyInItsHole()
    {
        Game.Boot();
        var es = UiBuilder.Events();
        var uiCam = OrthoCamera("UICamera", "UICamera");
        var mainCam = OrthoCamera("Main", "MainCamera");
        // The main camera looks at x = 1000, so a target's horizontal screen offset from centre is
        // its x minus 1000.
        mainCam.transform.position = new Vector3(1000, 0, -100);
        var canvas = UiBuilder.Canvas("guide_canvas", uiCam);
        var button = UiBuilder.Rect("button", canvas.transform, new Vector2(1280, 720)).gameObject;
        button.AddComponent<Image>();
        var counter = button.AddComponent<ClickCounter>();
        var mask = UiBuilder.Rect("mask", canvas.transform, new Vector2(1280, 720)).gameObject.AddComponent<GoHighLightMask>();
        mask.uiCamera = uiCam; mask.mainCamera = mainCam;
        var target = new GameObject("building").transform;
        // Target (1100, 50) is (100, 50) from the main camera's centre. With the 80×80 size, the
        // hole's corner is (100 - 40, 50 - 40) = (60, 10) and its screen centre is (640 + 100, 360
        // + 50) = (740, 410).
        target.position = new Vector3(1100, 50, 0);
        int changes = 0;
        // changes counts each call of the callback; by the time the target has moved once, it must
        // have run three times.
        mask.SetTargetTransform(target, new Vector2(80, 80), () => changes++);
        Player.RunFrame();

        Rect hole = mask.GetTargetRect();
        Assert.Equal(60f, hole.x, 3); Assert.Equal(10f, hole.y, 3); Assert.Equal(80f, hole.width, 3);
        // The mask is drawn as its own mesh, with 16 vertices once a hole exists and none after
        // the target is cleared.
        Assert.Equal(16, mask.mesh.currentVertCount);
        Assert.True(mask.IsTargetRectContainsScreenPoint(new Vector2(740, 410)));
        // A click inside the hole reaches the full-screen button under the mask; the click at
        // (200, 600) lies outside and is blocked.
        UiBuilder.Click(es, new Vector2(740, 410));
        Assert.Equal(1, counter.clicks);
        UiBuilder.Click(es, new Vector2(200, 600));
        Assert.Equal(1, counter.clicks);

        // The hole follows the target; a lost target empties the mask.
        target.position = new Vector3(900, 0, 0);
        Player.RunFrame();
        // Moving the target to (900, 0) gives offset (-100, 0), so the hole's corner becomes (-100
        // - 40, 0 - 40) = (-140, -40).
        Assert.Equal(-140f, mask.GetTargetRect().x, 3);
        Assert.Equal(-40f, mask.GetTargetRect().y, 3);
        Assert.Equal(3, changes);
        mask.ClearTargetTransform();
        Player.RunFrame();
        Assert.Equal(0, mask.mesh.currentVertCount);
    }

    [Fact]
    public void GuideCircleSpawnsOnceOnCanvasLayerAndReplays()
    {
        Game.Boot();
        // The bundle prefab has an Animator with an idle clip and the e_ui_circle02 clip the
        // effect plays, plus a child renderer that must take the canvas's sorting order.
        var prefab = UiBuilder.BundlePrefab("circle", "{\"name\":\"circle\",\"components\":[\"Animator\"],\"clips\":[{\"name\":\"idle\"},{\"name\":\"e_ui_circle02\"}],\"children\":[{\"name\":\"ring\",\"components\":[\"MeshRenderer\"]}]}");
        var canvas = UiBuilder.Canvas();
        canvas.sortingOrder = 7;
        var holder = UiBuilder.Rect("guide", canvas.transform, new Vector2(10, 10));
        // The effect sits on a small holder under the canvas, and the circle it spawns goes onto
        // the canvas itself with offset as its local position.
        var circle = holder.gameObject.AddComponent<GuideCircleEffect>();
        circle.circlePrefab = prefab;
        circle.offset = new Vector2(30, -20);
        // The guide hand's looping tap (0.5 s) calls AnimationCallback through its event at 0.25 s.
        var tap = new AnimationClip { name = "hand_tap", length = 0.5f, wrapMode = WrapMode.Loop };
        tap.AddEvent(new AnimationEvent { time = 0.25f, functionName = "AnimationCallback" });
        var hand = new RuntimeAnimatorController();
        hand.AddState(tap);
        // The hand animator on the same object fires AnimationCallback, which is what makes the
        // effect spawn or replay its circle.
        holder.gameObject.AddComponent<Animator>().runtimeAnimatorController = hand;
        Player.RunFrames(10);
        // After 10 frames the holder is still the canvas's only child, so nothing spawns before
        // the first tap event.
        Assert.Equal(1, canvas.transform.childCount);
        Player.RunFrames(30);
        var spawned = canvas.transform.Find("circle(Clone)");
        Assert.NotNull(spawned);
        Assert.Equal(new Vector3(30, -20, 0), spawned.localPosition);
        Assert.Equal(7, spawned.GetComponentInChildren<MeshRenderer>().sortingOrder);
        var anim = spawned.GetComponent<Animator>();
        // The spawned circle's animator is switched to e_ui_circle02 rather than left in idle.
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("e_ui_circle02"));
        float before = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
        // The next tap replays the same circle from the start.
        Player.RunFrames(10);
        // There are still only two children, the holder and one circle: a later tap replays the
        // existing instance instead of spawning another, and the drop in normalized time confirms
        // the restart.
        Assert.Equal(2, canvas.transform.childCount);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).normalizedTime < before);
    }

    [Fact]
    public void GuideInfoFindsTaggedObjectByGuideName()
    {
        Game.Boot();
        // Log conditions are collected to catch the message about a guide-tagged object without a
        // GuideInfo; the handler is removed in finally so later tests don't receive it.
        var log = new List<string>();
        Application.LogCallback onLog = (c, s, t) => log.Add(c);
        Application.logMessageReceived += onLog;
        try
        {
            // Only an object tagged guide that carries a GuideInfo with the matching name
            // qualifies. The untagged object with the same name is passed over, and the tagged
            // object without the script gets its name logged.
            var plain = new GameObject("untagged");
            plain.AddComponent<GuideInfo>().GuideName = "build";
            var tagged = new GameObject("btn_build") { tag = "guide" };
            tagged.AddComponent<GuideInfo>().GuideName = "build";
            new GameObject("noscript") { tag = "guide" };
            Assert.Equal(tagged, GuideInfo.GetGuideGameObject("build"));
            // An unknown guide name gives null.
            Assert.Null(GuideInfo.GetGuideGameObject("attack"));
            Assert.Contains(log, l => l.Contains("noscript"));
        }
        finally { Application.logMessageReceived -= onLog; }
    }

    [Fact]
    public void DragItemFollowsPointerKeepingItsOffset()
    {
        Game.Boot();
        var es = UiBuilder.Events();
        var canvas = UiBuilder.Canvas();
        // The item is 100×100 at local (100, 0). With the canvas centred on screen (640, 360), it
        // covers x 690..790 and y 310..410, so the press at (760, 380) lands on it.
        var item = UiBuilder.Rect("item", canvas.transform, new Vector2(100, 100), new Vector3(100, 0, 0));
        item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<DragItem>();
        var clicks = item.gameObject.AddComponent<ClickCounter>();
        es.PointerDown(new Vector2(760, 380));
        es.PointerMove(new Vector2(800, 400));
        // The drag begins at (800, 400), and the item follows the delta to (700, 300), which is
        // (-100, -100), ending at local (0, -100). The release at x 700 is then off the moved item
        // (x 590..690), so no click is counted.
        es.PointerMove(new Vector2(700, 300));
        es.PointerUp(new Vector2(700, 300));
        // The drag starts at the first move; from there the item moves with the pointer.
        Assert.Equal(new Vector3(0, -100, 0), item.localPosition);
        // A press beside the item drags nothing.
        es.PointerDown(new Vector2(100, 100));
        es.PointerMove(new Vector2(200, 200));
        es.PointerUp(new Vector2(200, 200));
        Assert.Equal(new Vector3(0, -100, 0), item.localPosition);
        Assert.Equal(0, clicks.clicks);
        // A short drag released on the item it moved is also a click, as in Unity.
        es.PointerDown(new Vector2(640, 260));
        es.PointerMove(new Vector2(645, 260));
        es.PointerMove(new Vector2(650, 260));
        es.PointerUp(new Vector2(650, 260));
        Assert.Equal(new Vector3(5, -100, 0), item.localPosition);
        Assert.Equal(1, clicks.clicks);
    }

    [Fact]
    public void GridShowsOnlyCellsNearTheViewAsItScrolls()
    {
        Game.Boot();
        var es = UiBuilder.Events();
        var canvas = UiBuilder.Canvas();
        var view = UiBuilder.Rect("scroll", canvas.transform, new Vector2(100, 400));
        view.gameObject.AddComponent<Image>();
        var scroll = view.gameObject.AddComponent<ScrollRect>();
        scroll.horizontal = false;
        // Content starts inactive and is activated only after the grid, the layout and the handler
        // are attached, so its first refresh already reports to the handler.
        var content = UiBuilder.Rect("content", view, new Vector2(100, 2000), active: false);
        scroll.content = content;
        // Each of the 20 slots c0..c19 wraps a 100×100 cell; Shown checks that inner cell, which
        // the grid turns on and off.
        for (int i = 0; i < 20; i++) UiBuilder.Rect("cell" + i, UiBuilder.Rect("c" + i, content, new Vector2(100, 100)), new Vector2(100, 100));
        content.localPosition = new Vector3(0, -800, 0);
        content.gameObject.AddComponent<GridLayoutGroup>();
        var grid = content.gameObject.AddComponent<GridControl>();
        var updated = new List<int>();
        // The handler's first argument is a cell number one above the child index, so cells 0-4
        // report 1-5.
        grid.SetCellUpdateHandler(a => updated.Add((int)a[0]));
        content.gameObject.SetActive(true);
        Player.RunFrame();

        bool Shown(int i) => content.GetChild(i).GetChild(0).gameObject.activeSelf;
        // The view shows cells 0-3; one cell either side is kept.
        Assert.True(Shown(0) && Shown(4));
        Assert.False(Shown(5));
        // The first comparison uses Distinct, so repeats in the first refresh don't matter; after
        // scrolling, the exact sequence is required.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, updated.Distinct());

        updated.Clear();
        es.PointerDown(new Vector2(640, 300));
        // The 5-pixel move starts the drag. The next 600 pixels move the content from y -800 to
        // -200, bringing cells 6-9 into view; with one spare cell each side they show as 5-10 and
        // report as 6-11.
        es.PointerMove(new Vector2(640, 305));
        es.PointerMove(new Vector2(640, 905));
        es.PointerUp(new Vector2(640, 905));
        Player.RunFrame();
        Assert.Equal(-200f, content.localPosition.y);
        Assert.False(Shown(0));
        Assert.True(Shown(5) && Shown(10));
        Assert.False(Shown(11));
        Assert.Equal(new[] { 6, 7, 8, 9, 10, 11 }, updated);
    }
}
