/*
 * Drives the map view from start to finish. The Map helper builds an AMapView on an inactive
 * object under an orthographic camera, resets the AMap singleton, and starts it at a set zoom and
 * position. Each test then scripts touches one frame at a time through Frame. Touches reach the
 * map only after interactable is set, and the map's change callbacks fill _scales and _moves,
 * which the tests read back. The Lua test reaches the same singleton through the registered wraps.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.amap.api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The map: AMapView shows AMap (the map SDK stand-in's Java side) under an orthographic camera, places markers and
/// turns scripted touches into scrolls and zooms.
/// </summary>
public class MapTests : IDisposable
{
    /// <summary>
    /// Taken when xUnit builds the class for each test, so Dispose can put back the screen size
    /// that Map changes to 1280 square.
    /// </summary>
    readonly int _screenWidth = Screen.width, _screenHeight = Screen.height;
    AMapView _view;
    /// <summary>
    /// Every zoom reported through OnScaleChanged, oldest first; _moves stores each position as
    /// (longitude, latitude), so its x is longitude.
    /// </summary>
    readonly List<float> _scales = new List<float>();
    readonly List<Vector2> _moves = new List<Vector2>();

    public void Dispose() { Screen.width = _screenWidth; Screen.height = _screenHeight; }

    AMap Map()
    {
        Game.Boot();
        // A fresh start of the app has no map yet, so the first frame reports the start's zoom and position.
        typeof(AMap).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Screen.width = Screen.height = 1280;
        var cam = new GameObject("MapCamera", typeof(Camera)).GetComponent<Camera>();
        // An orthographic size of 640 makes the view 1280 units tall on a 1280 pixel screen, so
        // one pixel is one unit and a 40 pixel drag moves a marker 40 units.
        cam.orthographicSize = 640;
        cam.transform.position = new Vector3(0, 0, -10);
        var go = new GameObject("AMapView");
        // The object stays inactive while its components are added, so AMapView's Unity start-up
        // callbacks run only at activation, after its camera, marker layer and image are set.
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer(LayerName.kMovie);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
        _view = go.AddComponent<AMapView>();
        _view.targetCamera = cam;
        _view.targetLayer = new GameObject("Markers").transform;
        _view.targetImage = new GameObject("MapImage", typeof(RawImage)).GetComponent<RawImage>();
        go.SetActive(true);
        AMap map = AMap.Instance;
        map.MoveToLatLng(31.23, 121.47);
        map.ZoomTo(12);
        map.OnScaleChanged = _scales.Add;
        map.OnPositionChanged = (lng, lat) => _moves.Add(new Vector2(lng, lat));
        // Runs the first frame, whose reports become the first entries of _scales and _moves that
        // the tests check.
        Player.RunFrame();
        return map;
    }

    /// <summary>Scripts one frame's touch events, then runs that frame.</summary>
    static void Frame(Action script)
    {
        script();
        Player.RunFrame();
    }

    [Fact]
    public void MapShowsMarkersAndFollowsTheFingers()
    {
        AMap map = Map();
        Assert.Same(_view.targetImage.texture, _view.GetComponent<Renderer>().material.mainTexture);
        // The view's quad is scaled to the camera's full 1280 by 1280 view.
        Assert.Equal(new Vector3(1280, 1280, 1), _view.transform.localScale);
        Assert.Equal(12f, map.GetCurrentZoom());
        Assert.Equal(12f, _scales[0]);
        Assert.Equal(121.47f, _moves[0].x, 3);

        var marker = new GameObject("Marker").transform;
        map.layer.Add(marker, 31.24, 121.47);
        Assert.Equal(0f, marker.localPosition.x);
        Assert.InRange(marker.localPosition.y, 30f, 40f); // 0.01 degree north at zoom 12
        float north = marker.localPosition.y;

        // Ignored while the map is not interactable.
        Frame(() => Input.BeginTouch(0, new Vector2(640, 640)));
        Frame(() => Input.MoveTouch(0, new Vector2(600, 640)));
        Frame(() => Input.EndTouch(0));
        // Longitude is unchanged to four places, so the drag was not applied.
        Assert.Equal(121.47f, (float)map.GetCameraPosition().longitude, 4);

        // One finger drags the map: it follows the finger.
        map.interactable = true;
        Frame(() => Input.BeginTouch(0, new Vector2(640, 640)));
        Frame(() => Input.MoveTouch(0, new Vector2(600, 650)));
        Frame(() => Input.EndTouch(0));
        // The finger moved 40 pixels left and 10 up, and the marker moves by the same amounts: x
        // from 0 to -40, y from north to north + 10.
        Assert.Equal(-40f, marker.localPosition.x, 0);
        Assert.Equal(north + 10, marker.localPosition.y, 0);
        // One report came from the start and one from the whole drag; the earlier ignored drag
        // reported nothing.
        Assert.Equal(2, _moves.Count);

        // Two fingers spreading from 200 to 220 pixels zoom in by 0.1 about their midpoint.
        Frame(() => { Input.BeginTouch(0, new Vector2(540, 640)); Input.BeginTouch(1, new Vector2(740, 640)); });
        // Finger spacing goes from 200 to 220, a ratio of 1.1, and the zoom goes from 12 to 12.1.
        Frame(() => { Input.MoveTouch(0, new Vector2(530, 640)); Input.MoveTouch(1, new Vector2(750, 640)); });
        Assert.Equal(12.1f, map.GetCurrentZoom(), 3);
        Assert.Equal(12.1f, _scales[_scales.Count - 1], 3);
        // A jump of 30% or more in one frame is dropped.
        Frame(() => { Input.MoveTouch(0, new Vector2(400, 640)); Input.MoveTouch(1, new Vector2(900, 640)); });
        Frame(() => { Input.EndTouch(0); Input.EndTouch(1); });
        // The spacing jumped from 220 to 500 in one frame, so the zoom stayed at 12.1.
        Assert.Equal(12.1f, map.GetCurrentZoom(), 3);

        // A double tap zooms in one step at the tap.
        Frame(() => Input.BeginTouch(0, new Vector2(700, 700)));
        Frame(() => Input.EndTouch(0));
        // An idle frame separates the two taps; the second touch-down alone brings the step from
        // 12.1 to 13.1.
        Player.RunFrame();
        Frame(() => Input.BeginTouch(0, new Vector2(700, 700)));
        Assert.Equal(13.1f, map.GetCurrentZoom(), 3);

        map.layer.RemoveAll();
        Assert.Equal(0, map.layer.Count);
    }

    [Fact]
    public void ScriptsReachTheMapThroughItsWraps()
    {
        AMap map = Map();
        // A Lua state separate from the game's main state, with the wraps registered into nested
        // tables so the script can write com.amap.api.
        var L = new LuaInterface.LuaState();
        L.Start();
        L.BeginModule(null);
        ObjectTrackerWrap.Register(L);
        L.BeginModule("com"); L.BeginModule("amap"); L.BeginModule("api");
        com_amap_api_AMapWrap.Register(L);
        com_amap_api_AMapLayerWrap.Register(L);
        com_amap_api_AMapMarkerWrap.Register(L);
        com_amap_api_CameraPrositionWrap.Register(L);
        // The four closes pair with the root module and the com, amap and api modules opened
        // above.
        L.EndModule(); L.EndModule(); L.EndModule(); L.EndModule();
        L.DoString(@"
            local api = com.amap.api
            local map = api.AMap.Instance
            map:SetZoomRange(4, 16)
            map:ZoomTo(8)
            zoom = map:GetCameraPosition().zoom
            markers = map.layer.Count
            local p = api.CameraProsition.New()
            p.tilt = 30
            tilt = p.tilt
            km = math.floor(map:CalculateLineDistance(31.23, 121.47, 31.24, 121.47))");
        // Lua numbers come back as doubles, so the expected values are written as doubles.
        Assert.Equal(8.0, L.GetTable("_G")["zoom"]);
        Assert.Equal(0.0, L.GetTable("_G")["markers"]);
        Assert.Equal(30.0, L.GetTable("_G")["tilt"]);
        // The Lua variable named km holds the floored distance between points 0.01 degree of
        // latitude apart, which is 1111. The C# check elsewhere rounds the same distance to 1112,
        // so the distance lies between 1111.5 and 1112.5.
        Assert.Equal(1111.0, L.GetTable("_G")["km"]);
        // The zoom set from Lua shows on the C# side, since both reach AMap.Instance.
        Assert.Equal(8f, map.GetCurrentZoom());
        L.Dispose();
    }

    [Fact]
    public void EachFingersOwnPhaseCounts()
    {
        AMap map = Map();
        map.interactable = true;
        Frame(() => { Input.BeginTouch(0, new Vector2(540, 640)); Input.BeginTouch(1, new Vector2(740, 640)); });
        // The second finger lifts as the first moves: no pinch.
        Frame(() => { Input.MoveTouch(0, new Vector2(530, 640)); Input.EndTouch(1); });
        // Finger 1 lifting in the same frame that finger 0 moves leaves the zoom at 12.
        Assert.Equal(12f, map.GetCurrentZoom());
    }

    [Fact]
    public void DoubleTapCanBeArmedAndSizeIsPassedOn()
    {
        AMap map = Map();
        map.interactable = true;
        Frame(() => Input.BeginTouch(0, new Vector2(640, 640)));
        Frame(() => Input.MoveTouch(0, new Vector2(650, 640)));
        Frame(() => Input.EndTouch(0));
        // Armed after a drag, the double tap fires on the next single touch-down, taking the zoom
        // from 12 to 13.
        map.SetDoubleTouch(true);
        Player.RunFrame();
        Frame(() => Input.BeginTouch(0, new Vector2(640, 640)));
        Assert.Equal(13f, map.GetCurrentZoom());

        map.SetSize(800, 600);
        // SetSize passes the width on to the renderer's map object.
        Assert.Equal(800, AMapJava.UnityGLRenderer.getInstance().getMap().width);

        map.SetZoomRange(15, 5);
        // The bounds are given high first, and a zoom of 18 still stops at 15.
        map.ZoomTo(18);
        Assert.Equal(15f, map.GetCurrentZoom());
        Assert.Equal(1112f, map.CalculateLineDistance(31.23, 121.47, 31.24, 121.47), 0);
        Vector2 gcj = map.CoordinateConvert(31.23, 121.47);
        // The converted point shifts south by 0.001 to 0.003 degree and east by 0.004 to 0.005,
        // with x holding latitude and y longitude.
        Assert.InRange(gcj.x - 31.23f, -0.003f, -0.001f);
        Assert.InRange(gcj.y - 121.47f, 0.004f, 0.005f);
    }
}
