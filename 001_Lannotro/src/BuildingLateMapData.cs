/*
 * Keeps a map grid plus a same-sized scratch grid that records cells written by UpdateLateMapData,
 * and builds a static table of wall UV quads shared by every instance. UpdateLateMapData keeps the
 * smaller of two states per cell. The wall table is built once by InitWallAllUvPoint from the
 * static page count and stays until ClearWallAllUvPoint.
 */
using UnityEngine;

public class BuildingLateMapData : PostTipsMapData
{
    /// <summary>
    /// Copies of this struct share one corner array, and a default instance has no array at all.
    /// </summary>
    public struct UvPointData
    {
        private Vector2[] uvPoint;
        private int _pageIndex;
        public UvPointData(int length)
        {
            _pageIndex = 0;
            uvPoint = new Vector2[length];
        }

        public void SetPageIndex(int index)
        {
            _pageIndex = index;
        }
        public int GetPageIndex()
        {
            return _pageIndex;
        }
        public Vector2[] GetUvPoints()
        {
            return uvPoint;
        }
        public Vector2 GetUvPoint(int index)
        {
            return uvPoint[index];
        }

        public void SetUvPoint(int index, float x, float y)
        {
            uvPoint[index].Set(x, y);
        }

        public void SetUvPoint(int index, Vector2 uv)
        {
            uvPoint[index].Set(uv.x, uv.y);
        }
    }
    public bool isCheckTempData = false;

    protected int[,] _tempData = null;
    private static volatile BuildingLateMapData.UvPointData[,] _wallAllUvPoint = null;
    private static BuildingLateMapData.UvPointData _fullWallUvData = new BuildingLateMapData.UvPointData(4);
    private static int _pageCount = 9;
    public override void InitMapData(int w, int h, int initMap, int initLock)
    {
        base.InitMapData(w, h, initMap, initLock);
        InitTempData();
    }
    public static void SetWallMapPageCount(int count){
        _pageCount = count;
    }
    public static int GetWallMapPageCount(){
        return _pageCount;
    }
    public void InitTempData()
    {
        // Reallocates only when the size changed, then resets every cell to initMap.
        if (_tempData == null || _tempData.GetLength(0) != width || _tempData.GetLength(1) != height){
            _tempData = new int[width, height];
        }
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                _tempData[i, j] = initMap;
            }
        }
    }
    public void UpdateLateMapData(int x, int y, int stateOne, int stateTwo)
    {
        // A cell still at initMap, or holding more than the smaller state, takes that state:
        // states 3 and 5 write 3 over a stored 4 but leave a stored 2.
        int values = stateOne > stateTwo ? stateTwo : stateOne;
		if ( GetMapData(x, y) == initMap)
        {
            UpdateMapData(x,y,values);
            _tempData[x, y] = values;
        }
        else if (GetMapData(x, y) > values)
        {
            UpdateMapData(x,y,values);
            _tempData[x, y] = values;
        }
    }
    public override int GetMapData(int w, int h){
        // Out-of-range coordinates log a warning and read as initMap.
        if (w >= width || w < 0){
            Debugger.LogWarning("获取的宽度值超过地图数据宽度");
            return initMap;
        }
        if (h >= height || h < 0){
            Debugger.LogWarning("获取的宽度值超过地图数据高度");
            return initMap;
        }
        // While isCheckTempData is set, cells already written read as initMap, so
        // UpdateLateMapData then overwrites them whatever they hold.
        if (isCheckTempData && _tempData[w,h] != initMap)
        {
            return initMap;
        }
        return base.GetMapData(w,h);
    }
    public static BuildingLateMapData.UvPointData GetWallUvPointData(int w, int h)
    {
        Debug.Assert(_wallAllUvPoint != null);
        return _wallAllUvPoint[w, h];
    }
    public static BuildingLateMapData.UvPointData GetFullWallUvPointData(){
        Debug.Assert(_wallAllUvPoint != null);
        return _fullWallUvData;
    }
    public static void ClearWallAllUvPoint(){
        _wallAllUvPoint = null;
    }
    /// <summary>
    /// Builds the table only when none exists, so a page count set afterwards has no effect until
    /// ClearWallAllUvPoint. With 9 pages, kWallWidthPage is 3: j % 3 = 0, 1, 2 selects pages 4–6,
    /// 7–9 or 1–3, and i % 3 picks within them. For example i = 2, j = 0 gives tempW 0, tempH 4,
    /// index 12 % 9 = 3, then 3 + 3 = 6.
    /// </summary>
    public static void InitWallAllUvPoint(int w, int h)
    {
        if (_wallAllUvPoint != null)
        {
            return;
        }

        _wallAllUvPoint = new BuildingLateMapData.UvPointData[w, h];
        int index = 1;
        int tempW, tempH;
        int kWallWidthPage = (int)Mathf.Sqrt(_pageCount);
        BuildingLateMapData.UvPointData ip;
        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                ip = new BuildingLateMapData.UvPointData(4);
                tempW = (i + 1) % kWallWidthPage;
                tempH = kWallWidthPage + (j + 1) % kWallWidthPage;
                index = (tempW + tempH * kWallWidthPage) % _pageCount;
                index = (i + 1) % kWallWidthPage == 0? index + kWallWidthPage: index;
                Vector2[] vec2s = PostTipsBase.GetUvPoints(_pageCount, index);
                ip.SetUvPoint(0, vec2s[0]);
                ip.SetUvPoint(1, vec2s[1]);
                ip.SetUvPoint(2, vec2s[2]);
                ip.SetUvPoint(3, vec2s[3]);
                ip.SetPageIndex(index);
                _wallAllUvPoint[i, j] = ip;
            }
        }
        InitFullUvPoint();
    }
    /// <summary>
    /// The full-wall entry is filled only here, so GetFullWallUvPointData relies on
    /// InitWallAllUvPoint having run.
    /// </summary>
    private static void InitFullUvPoint()
    {
        Vector2[] vec2s = PostTipsBase.GetUvPoints(1, 1);
        _fullWallUvData.SetUvPoint(0, vec2s[0]);
        _fullWallUvData.SetUvPoint(1, vec2s[1]);
        _fullWallUvData.SetUvPoint(2, vec2s[2]);
        _fullWallUvData.SetUvPoint(3, vec2s[3]);
    }
}
