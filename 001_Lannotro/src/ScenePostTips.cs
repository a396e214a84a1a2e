/*
 * Builds a flat mesh of unit quads over the MapData grid and fades its bottom renderer's _Color
 * alpha in or out. UpdateDataToMesh refreshes MapData widgets, rebuilds the vertex, UV and
 * triangle lists cell by cell while skipping cells that CheckRenderArea rejects, and hands the
 * lists to the mesh filter. ShowPostTips starts or skips a fade. Update advances the fade with
 * FightTime and, when it is done, sets the final visibility and calls animateFinishedCallBack.
 * InitPostTipsData must run first, because it caches the colour that every alpha change reuses.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePostTips : PostTipsBase {

    public Util.VoidDelegateXArgs animateFinishedCallBack;
    /// <summary>
    /// 2^9 - 1 = 511; a cell whose widget equals this value is not drawn.
    /// </summary>
    protected int maxWidget = (int)Mathf.Pow(2, 9) - 1;  //最大的面片索引
    /// <summary>
    /// Has 512 entries, so any widget from 0 to 511 can index it.
    /// </summary>
    protected int[] uvIndexs = new int[(int)Mathf.Pow(2, 9)];     //第一个位置为边界贴图，其余位置暂时为0

    /// <summary>
    /// Elapsed fade time, in the same units as _dution.
    /// </summary>
    private float _nowDution;
    private bool _isHasAnimate;                           //是否需要渐变显示
    private float _alphaMax = 1;
    private float _alphaMin;
    private float _fromAlpha;
    private float _toAlpha;
    private float _dution = 1;
    private bool _bottomState = true;
    private Color _color;

    public virtual void SetUvWidgetIndex(int widget, int index)
    {
        uvIndexs[widget] = index;
    }

    protected virtual void UpdateWidget()
    {

    }

    public virtual void SetAnimateData(float alphaMax, float alphaMin, float dution)
    {
        _alphaMax = alphaMax;
        _alphaMin = alphaMin;
        _dution = dution;
        // The alpha drops to the minimum at once, before any fade is started.
        SetAlpha(_alphaMin);
    }
    public override void InitPostTipsData(GameObject basePostTips, float posX, float posZ)
    {
        base.InitPostTipsData(basePostTips, posX, posZ);
        // Cached so that SetAlpha can change the alpha while keeping this colour; the current
        // alpha becomes the fade maximum.
        _color = bottomRenderer.material.GetColor("_Color");
        _alphaMax = _color.a;
    }

    protected virtual void UpdateMeshData(ref List<Vector3> vertices, ref List<Vector2> uvs, ref List<int> triangles)
    {
        // Cleared first, so each call rebuilds the whole mesh rather than appending to it.
        vertices.Clear();
        uvs.Clear();
        triangles.Clear();

        int count = 0;
        Vector3 tmpPos = Vector3.zero;
        Vector2 uv1 = Vector2.zero;
        Vector2 uv2 = Vector2.zero;
        Vector2 uv3 = Vector2.zero;
        Vector2 uv4 = Vector2.zero;

        float x;
        float z;

        for (int i = 0; i < MapData.width; i++)
        {
            for (int j = 0; j < MapData.height; j++)
            {
                if (CheckRenderArea(i, j))
                {
                    continue;
                }
                x = i;
                z = j;
                tmpPos.x = x;
                tmpPos.y = 0;
                tmpPos.z = z;
                // Corners go (x,z), (x,z+1), (x+1,z+1), (x+1,z) at height 0, so cell (2,3) spans x
                // 2 to 3 and z 3 to 4.
                vertices.Add(tmpPos);

                tmpPos.x = x;
                tmpPos.z = z + 1;
                vertices.Add(tmpPos);

                tmpPos.x = x + 1;
                vertices.Add(tmpPos);
                tmpPos.x = x + 1;
                tmpPos.z = z;
                vertices.Add(tmpPos);

                GetUvPoints(x, z, ref uv1, ref uv2, ref uv3, ref uv4);
                SetUVs(ref uvs, ref uv1, ref uv2, ref uv3, ref uv4);
                // count starts at 0 and is shared by ref across every drawn cell.
                SetTrangles(ref triangles, ref count);
            }
        }
    }

    void Update()
    {
        if (!_isHasAnimate)
        {
            return;
        }
        _nowDution += FightTime.deltaTime;
        // Once the elapsed time passes the duration, the fade snaps to its target; ShowPostTips
        // without animation then sets the final active state, which hides the object after a fade
        // out.
        if (_nowDution > _dution)
        {
            _isHasAnimate = false;
            SetAlpha(_toAlpha);
            ShowPostTips(_bottomState, false);
            if (animateFinishedCallBack != null)
            {
                animateFinishedCallBack();
            }
            return;
        }

        // Linear step: going from 0 to 1 over 2 seconds, the alpha is 0.25 after 0.5 seconds.
        SetAlpha(_fromAlpha + (_toAlpha - _fromAlpha) * (_nowDution / _dution));
    }

    #region Animator

    public void RunAnimator(string path)
    {
        Animator anim = this.gameObject.GetComponent<Animator>();
        if (anim == null)
        {
            // An Animator is added when missing, so the controller always has a component to go
            // on.
            anim = this.gameObject.AddComponent<Animator>();
        }
        Util.SetRuntimeAnimatorController(anim, path);
    }

    public void EnableAnimator(bool state)
    {
        Animator anim = this.gameObject.GetComponent<Animator>();
        if (anim != null)
        {
            anim.enabled = state;
        }
    }
    #endregion

    void SetAlpha(float alpha)
    {
        _color.a = alpha;
        // Only the alpha varies; the colour channels come from the value cached in
        // InitPostTipsData.
        bottomRenderer.material.SetColor("_Color", _color);
    }

    public virtual void ShowPostTips(bool state, bool hasAnimate)
    {
        if (hasAnimate)
        {
            _bottomState = state;
            // Kept active in both directions so that a fade out stays visible. The start time is
            // then set from the current alpha so that an interrupted fade resumes: with min 0, max
            // 1, duration 1 and alpha 0.6, a fade out starts at 0.4, leaving 0.6 seconds.
            bottomObj.SetActive(true);
            if (state)
            {
                _fromAlpha = _alphaMin;
                _toAlpha = _alphaMax;
            }
            else
            {
                _fromAlpha = _alphaMax;
                _toAlpha = _alphaMin;
            }

            //计算开始时间截
            _nowDution = (_color.a - _fromAlpha) / (_toAlpha - _fromAlpha) * _dution;
        }
        else
        {
            if (state)
            {
                // Showing without a fade restores the maximum alpha; hiding just deactivates the
                // object and leaves the alpha as it is.
                SetAlpha(_alphaMax);
            }
            bottomObj.SetActive(state);
        }
        _isHasAnimate = hasAnimate;
    }

    public override void UpdateDataToMesh()
    {
        // Widgets are refreshed before the mesh is rebuilt, because CheckRenderArea and the UV
        // lookup both read them.
        MapData.UpdateWidget();
        UpdateMeshData(ref _vertices, ref _uvs, ref _triangles);
        SetMeshData(bottomMeshFilter, _vertices, _uvs, _triangles);
    }

    protected bool CheckMapDataNull(int w, int h, int widthOffset, int heightOffset)
    {
        return MapData.CheckMapDataNull(w, h, widthOffset, heightOffset);
    }

    protected virtual bool CheckRenderArea(int x, int y)
    {
        int mapData = MapData.GetMapData(x, y);

        // Locked and initial cells are skipped outright; returning true means the cell is not
        // drawn.
        if (mapData == MapData.lockMap || mapData == MapData.initMap)
        {
            return true;
        }

        int widget = MapData.GetWidget(x, y);
        return widget == maxWidget;
    }

    protected virtual bool CheckRenderArea(int postData)
    {
        return MapData.initMap == postData;
    }

    protected int GetEdgeUvIndex(int x, int y)
    {
        int widget = MapData.GetWidget(x, y);
        // The widget value selects the UV index set through SetUvWidgetIndex.
        return uvIndexs[widget];
    }

    protected virtual void GetUvPoints(float a, float b, ref Vector2 uv1, ref Vector2 uv2, ref Vector2 uv3, ref Vector2 uv4)
    {
        // Grid coordinates arrive as floats and are truncated back to cell indices.
        int x = (int)a;
        int z = (int)b;

        int index = GetEdgeUvIndex(x, z);
        SetUvPoints(ref uv1, ref uv2, ref uv3, ref uv4, index, 64);
    }

    protected bool BottomState()
    {
        return _bottomState;
    }

    void Destroy()
    {
        // Drops the finish callback and clears MapData's widget callback.
        animateFinishedCallBack = null;
        MapData.ClearWidgetCallBack();
    }
}
