/*
 * Holds the cell grid shared by all tips objects as a lazily created singleton. InitMapData must
 * run first, since it allocates the grids and sets the init and lock values. UpdateMapData records
 * which cells changed. UpdateWidget then widens each change to its 3x3 neighbourhood, when
 * onlyUpdateChange is set, and recomputes each marked cell's 9-bit mask. For each recomputed cell
 * it invokes every registered callback with the cell's coordinates and finally clears the change
 * set. Callbacks are added and removed by list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class PostTipsMapData
{
    /// <summary>
    /// Volatile, together with the lock in Instance, so the double check creates a single instance
    /// across threads.
    /// </summary>
    private static volatile PostTipsMapData _instance = null;
    private static readonly object _lockObj = new object();

    public int width;
    public int height;
    public int initMap;
    protected int[,] _postMapData;
    protected int[,] _widgetList;
    /// <summary>
    /// 1 marks a cell that needs a new mask; it also stops a cell from being added to
    /// _changeDataStruct twice.
    /// </summary>
    private int[,] _changeDatas;
    /// <summary>
    /// Set once the change set has been widened to 3x3 neighbourhoods, so UpdateWidget does not
    /// widen it twice.
    /// </summary>
    private bool _isModifyDatas = false;
    private bool _hasChangeData = false;

    protected struct EdgeNullState
    {
        public int widget; // 8位方向
        public void Clear()
        {
            widget = 0;
        }
    }
    protected EdgeNullState _edgeNullState = new EdgeNullState();

    /// <summary>
    /// When true only marked cells are recomputed; when false every cell is recomputed on each pass
    /// that has changes.
    /// </summary>
    public bool onlyUpdateChange = true;
    protected int maxWidget = (int)Mathf.Pow(2, 9) - 1;
    public int lockMap = -1;

    private bool _needCallback = true;

    private List<ChangeData> _changeDataStruct = new List<ChangeData>();
    private List<Util.VoidDelegateXArgs> _changeWidgetCallBack = new List<Util.VoidDelegateXArgs>();

    public static PostTipsMapData Instance()
    {
        if (_instance == null)
        {
            lock (_lockObj)
            {
                if (_instance == null)
                {
                    _instance = new PostTipsMapData();
                }
            }
        }
        return _instance;
    }

    public virtual void InitMapData(int w, int h, int initMapData,int lockMapData)
    {
        width = w;
        height = h;
        _changeDatas = new int[w, h];
        _postMapData = new int[w, h];
        initMap = initMapData;
        lockMap = lockMapData;

        // The widget grid is kept across re-inits of the same size and made anew for another size.
        if (_widgetList == null || _widgetList.GetLength(0) != width || _widgetList.GetLength(1) != height)
        {
            _widgetList = new int[width, height];
        }
        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                _postMapData[i, j] = initMap;
                _widgetList[i, j] = 0;
            }
        }
    }

    public void UpdateWidget(int x,int y,int widget)
    {
        _widgetList[x, y] = widget;
        // With callbacks turned off, only the stored mask changes.
        if (_needCallback)
        {
            ActionCallBack(x, y);
        }
    }

    public void SetCallbackUpdate(bool isNeedCallback)
    {
         _needCallback = isNeedCallback;
    }

    public int GetWidget(int x,int y)
    {
        // Off-grid coordinates read as 0.
        if(x>= width|| x<0)
        {
            return 0;
        }
        if(y >= height || y<0)
        {
            return 0;
        }
        return _widgetList[x, y];
    }

    public virtual int GetMapData(int w, int h)
    {
        // Coordinates at or beyond width or height log an error and read as lockMap.
        if (w >= width)
        {
            Debugger.LogError("获取的宽度值超过地图数据宽度");
            return lockMap;
        }
        if (h >= height)
        {
            Debugger.LogError("获取的宽度值超过地图数据高度");
            return lockMap;
        }
        return _postMapData[w, h];
    }
    public void ResetMapData()
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                _postMapData[i, j] = initMap;
            }
        }
    }

    public virtual void UpdateMapData(int w, int h, int state)
    {
        // Writing the value a cell already holds records no change.
        if (_postMapData[w, h] != state)
        {
            _postMapData[w, h] = state;
            if (_changeDatas[w, h] == 0)
            {
                ChangeData data = new ChangeData();
                data.w = w;
                data.h = h;
                _changeDataStruct.Add(data);
            }
            _changeDatas[w, h] = 1;
            // Cleared so that the next UpdateWidget widens the neighbourhoods again, now including
            // this cell.
            _isModifyDatas = false;
            _hasChangeData = true;
        }
    }

    public void ClearChangeDatas()
    {
        _changeDatas = null;
        _changeDatas = new int[width, height];
        _changeDataStruct.Clear();
        _isModifyDatas = false;
        _hasChangeData = false;
    }

    public bool NeedChangeWidget(int w, int h)
    {
        return _changeDatas[w, h] == 1;
    }

    public void UpdateMapDatas(int[] xDatas, int[] yDatas, int state)
    {
        for (int i = 0; i < xDatas.Length; i++)
        {
            UpdateMapData(xDatas[i], yDatas[i], state);
        }
    }

    /// <summary>
    /// Starts from 511 and removes a bit for each null cell, using the same layout as in
    /// PostTipsArea: row y+1 is 1, 2, 4; row y is 8, 16 (centre), 32; row y-1 is 64, 128, 256.
    /// Off-map cells are not null, so they keep their bits. For example, a filled cell whose eight
    /// neighbours are all null keeps only 16; a cell in the first column whose in-grid neighbours
    /// are all filled gives 511.
    /// </summary>
    protected EdgeNullState GetEdgeNullState(int x, int y)
    {
        EdgeNullState edgeNullState = _edgeNullState;
        edgeNullState.Clear();

        int widget = maxWidget;
        if (CheckMapDataNull(x, y, -1, 0))
        {
            widget -= 8;
        }
        if (CheckMapDataNull(x, y, 1, 0))
        {
            widget -= 32;
        }
        if (CheckMapDataNull(x, y, 0, -1))
        {
            widget -= 128;
        }
        if (CheckMapDataNull(x, y, 0, 1))
        {
            widget -= 2;
        }

        if (CheckMapDataNull(x, y, 1, 1))
        {
            widget -= 4;
        }
        if (CheckMapDataNull(x, y, -1, -1))
        {
            widget -= 64;
        }
        if (CheckMapDataNull(x, y, -1, 1)) // Left 2
        {
            widget -= 1;
        }
        if (CheckMapDataNull(x, y, 1, -1))
        {
            widget -= 256;
        }
        if (CheckMapDataNull(x, y, 0, 0)) //中间
        {
            widget -= 16;
        }
        edgeNullState.widget = widget;
        return edgeNullState;
    }

    /// <summary>
    /// 更新widget
    /// </summary>
    public virtual void UpdateWidget()
    {
        if (_hasChangeData == false)
        {
            // Nothing has changed since the last pass, so there is no work and no callbacks.
            return;
        }
        // A cell's mask depends on all eight neighbours, so each change must mark its whole 3x3
        // block before the scan.
        if (_isModifyDatas == false && onlyUpdateChange)
        {
            ModifyChangeDatas();
        }

        if (onlyUpdateChange)
        {
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    if (NeedChangeWidget(i, j))
                    {
                        _edgeNullState = GetEdgeNullState(i, j);
                        UpdateWidget(i, j, _edgeNullState.widget);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    _edgeNullState = GetEdgeNullState(i, j);
                    UpdateWidget(i, j, _edgeNullState.widget);
                }
            }
        }
        // Clearing also resets _hasChangeData, so the next call returns early until UpdateMapData
        // records a new change.
        ClearChangeDatas();
    }

    /// <summary>
    /// 是否可以显示widget
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <param name="widthOffset"></param>
    /// <param name="heightOffset"></param>
    /// <returns></returns>
    public bool CheckMapDataNull(int w, int h, int widthOffset, int heightOffset)
    {
        int wx = w + widthOffset;
        int hy = h + heightOffset;
        //超出地图范围
        if (wx < 0 || wx >= width || hy < 0 || hy >= height)
        {
            return false;
        }

        int data = GetMapData(wx, hy);
        // The same init-or-lock test used by PostTipsArea, but here it decides which bits are
        // removed.
        return data == initMap || data == lockMap;
    }


    #region CallBack
    /// <summary>
    /// 添加widget刷新的CallBack
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public int AddWidgetCallBack(Util.VoidDelegateXArgs action)
    {
        _changeWidgetCallBack.Add(action);
        // The returned index stays valid until ClearWidgetCallBack, because removal nulls the slot
        // instead of shifting the list.
        return _changeWidgetCallBack.Count - 1;
    }

    /// <summary>
    /// 清除所有CallBack
    /// </summary>
    public void ClearWidgetCallBack()
    {
        // After this call, indices returned earlier no longer refer to the callbacks they were
        // given for.
        _changeWidgetCallBack.Clear();
    }

    public void RemoveWidgetCallBack(int index)
    {
        if (index >= _changeWidgetCallBack.Count || index < 0) {
            return;
        }

        // Nulling rather than removing keeps every later index pointing at its own callback.
        _changeWidgetCallBack[index] = null;
    }

    #endregion

    #region privateMethod
    /// <summary>
    /// callBack
    /// </summary>
    private void ActionCallBack(int w, int h)
    {
        for (int i = 0; i < _changeWidgetCallBack.Count; i++)
        {
            // Removed slots are null and are skipped.
            if (_changeWidgetCallBack[i] != null)
            {
                _changeWidgetCallBack[i].Invoke(w, h);
            }
        }
    }

    private void ModifyChangeDatas()
    {
        // Set before the loop so that repeated UpdateWidget calls without new changes do not widen
        // the set again.
        _isModifyDatas = true;

        int w,h;
        for (int i = 0; i < _changeDataStruct.Count; i++)
        {
            w = _changeDataStruct[i].w;
            h = _changeDataStruct[i].h;
            for (int x = -1; x < 2; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    int nx = w + x;
                    int ny = h + y;
                    // Neighbours off the grid are skipped; for example, a change at (0,0) marks
                    // only (0,0), (1,0), (0,1) and (1,1).
                    if (nx < 0 || nx >= width || ny < 0 || ny >= height)
                    {
                        continue;
                    }
                    _changeDatas[nx, ny] = 1;
                }
            }
        }
    }

    protected struct ChangeData
    {
        public int w;
        public int h;
    }
    #endregion
}
