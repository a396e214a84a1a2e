/*
 * Builds the per-cell edge texture for a building area from the shared PostTipsMapData singleton.
 * InitByBuildingArea must run first: it binds the map data, registers a callback, swaps the
 * renderer's shader, and copies the area texture's alpha into a new point-filtered texture while
 * keeping the source pixels. When the map data recomputes a cell and invokes its callbacks, the
 * callback here recomputes that cell's 9-bit mask with the neighbour test inverted and stores it
 * in widgets. UpdateDataToMesh then triggers that recomputation and writes each cell's UV index,
 * looked up from the mask through uvIndexs, into the texture. The callback is unregistered in
 * OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 基础地块数据
/// </summary>
public class PostTipsArea : MonoBehaviour {
    public bool isDebugWidget = false;
    public bool isDebugNull = false;
    private Vector3 _startPos;
    protected PostTipsMapData _mapData;
    private Texture2D _mainTex;
    private Color[,] _mainPixel;

    /// <summary>
    /// Per-cell 9-bit masks filled by the map-data callback; sized to the map in InitPostMapData.
    /// </summary>
    protected int[,] widgets;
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
    /// 511: all nine bits set, one for each cell of a 3x3 neighbourhood.
    /// </summary>
    protected int maxWidget = (int)Mathf.Pow(2,9)-1;
    /// <summary>
    /// Lookup from each possible mask (0 to 511) to a UV index; entries not set through
    /// SetUvWidgetIndex stay 0.
    /// </summary>
    protected int[] uvIndexs = new int[(int)Mathf.Pow(2, 9)];
    private Color _wc = Color.black;

    private int _widgetCallBackIndex = -1;

    public void SetStartPosition(float x, float y,float z)
    {
        _startPos = new Vector3(x,y,z);
    }

    /// <summary>
    /// 设置靠边缘的Widget的UVIndex
    /// </summary>
    /// <param name="widget"></param>
    /// <param name="index"></param>
    public virtual void SetUvWidgetIndex(int widget, int index)
    {
        // The widget must be between 0 and 511, the size of uvIndexs.
        uvIndexs[widget] = index;
    }
    /// <summary>
    /// 获取靠边缘的Widget的UVIndex
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    protected int GetEdgeUvIndex(int x, int y)
    {
        int widget = GetWidget(x, y);
        return uvIndexs[widget];
    }

    /// <summary>
    /// 获取widget
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    protected int GetWidget(int x, int y)
    {
        return widgets[x, y];
    }

    protected bool CheckMapDataNull(int w, int h, int widthOffset, int heightOffset)
    {
        int wx = w + widthOffset;
        int hy = h + heightOffset;
        //超出地图范围
        if (wx < 0 || wx >= MapData.width || hy < 0 || hy >= MapData.height) {
            return false;
        }

        int data = MapData.GetMapData(wx, hy);
        // A cell counts as null when it holds the map's init value or its lock value.
        return data == MapData.initMap || data == MapData.lockMap;
    }

    /// <summary>
    /// Bits follow a 3x3 grid read row by row from y+1 down to y-1: (-1,1)=1, (0,1)=2, (1,1)=4,
    /// (-1,0)=8, centre=16, (1,0)=32, (-1,-1)=64, (0,-1)=128, (1,-1)=256. A bit is removed when
    /// that cell is not null, so only null cells keep their bit, and off-map cells lose theirs. For
    /// example, a cell whose nine cells are all null gives 511, and one whose nine cells are all
    /// filled gives 0. This is the complement of the mask PostTipsMapData computes for the same
    /// cell.
    /// </summary>
    protected virtual EdgeNullState GetEdgeNullState(int x, int y) {
        // The shared field is copied by value, so clearing the copy does not touch _edgeNullState.
        EdgeNullState edgeNullState = _edgeNullState;
        edgeNullState.Clear();

        int widget = maxWidget;
        if (!CheckMapDataNull(x, y, -1, 0))
        {
            widget -= 8;
        }
        if (!CheckMapDataNull(x, y, 1, 0))
        {
            widget -= 32;
        }
        if (!CheckMapDataNull(x, y, 0, -1))
        {
            widget -= 128;
        }
        if (!CheckMapDataNull(x, y, 0, 1))
        {
            widget -= 2;
        }

        if (!CheckMapDataNull(x, y, 1, 1))
        {
            widget-=4;
        }
        if (!CheckMapDataNull(x, y, -1, -1))
        {
            widget -= 64;
        }
        if (!CheckMapDataNull(x, y, -1, 1)) // Left 2
        {
            widget -= 1;
        }
        if (!CheckMapDataNull(x, y, 1, -1))
        {
            widget -= 256;
        }
        if (!CheckMapDataNull(x, y, 0, 0)) //中间
        {
            widget -= 16;
        }
        edgeNullState.widget = widget;
        return edgeNullState;
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected virtual void UpdateWidget() {
        // The map data only invokes its callbacks for cells it recomputes, which is when widgets
        // gets refreshed.
        MapData.UpdateWidget();
    }

    protected virtual bool CheckRenderArea(int x, int y)
    {
        int mapData = MapData.GetMapData(x, y);
        // Init and lock cells always render.
        if (mapData == MapData.lockMap || mapData == MapData.initMap)
        {
            return true;
        }

        // Any other cell renders only when the map data's mask is 511, meaning no cell in its 3x3
        // neighbourhood is null.
        int widget = MapData.GetWidget(x, y);
        return widget == maxWidget;
    }

    public void SetColor(float r, float g, float b) {
        Renderer boundRender = gameObject.GetComponent<Renderer>();
        boundRender.material.color = new Color(r,g,b);
    }

    public void RunAnimator(string path) {
        Animator boundAnimator = gameObject.GetComponent<Animator>();
        if (boundAnimator == null) {
            // Adds an Animator when none is present, so the controller can always be assigned.
            boundAnimator = gameObject.AddComponent<Animator>();
        }

        Util.SetRuntimeAnimatorController(boundAnimator, path);
    }

    public void EnableAnimator(bool state) {
        Animator boundAnimator = gameObject.GetComponent<Animator>();
        if (boundAnimator != null) {
            boundAnimator.enabled = state;
        }
    }

    /// <summary>
    /// Virtual so that subclasses can read from another map-data source; UpdateTexture and
    /// CheckMapDataNull go through it.
    /// </summary>
    protected virtual PostTipsMapData MapData {
        get { return _mapData; }
    }

    public void InitByBuildingArea(GameObject buildingArea)
    {
        // Must come first: it creates widgets and registers the callback that UpdateTexture relies
        // on.
        InitPostMapData();
        Renderer editorRenderer = buildingArea.GetComponent<Renderer>();
        editorRenderer.enabled = true;


        editorRenderer.material.shader = Shader.Find("Q5/PostArea");
        Texture2D t2D = editorRenderer.material.mainTexture as Texture2D;
        int width = t2D.width;
        int height = t2D.height;

        _mainTex = new Texture2D(width, height, TextureFormat.RGBA32, true);
        _mainTex.filterMode = FilterMode.Point;
        _mainTex.wrapMode = TextureWrapMode.Clamp;
        // One larger than the texture in each direction; the extra row and column keep the default
        // transparent black.
        _mainPixel = new Color[width + 1, height + 1];

        for (int i = 0; i < width; i++)
            for (int j = 0; j < height; j++)
            {
                // The source alpha goes into both red and alpha; green and blue come from _wc,
                // which starts black.
                var color = t2D.GetPixel(i, j).a;
                _wc.a = color;
                _wc.r = color;
                _mainTex.SetPixel(i, j, _wc);
                _mainPixel[i, j] = _wc;
            }

        // SetPixel changes are only uploaded to the GPU by Apply.
        _mainTex.Apply();
        editorRenderer.material.mainTexture = _mainTex;
        Texture scaleTexture = ioo.resourceManager.SpawnRawResources("Assets/Common/Textures/home/PostArea.png", typeof(UnityEngine.Texture)) as Texture;
        editorRenderer.material.SetTexture("_ScaleTex", scaleTexture);
        editorRenderer.material.SetFloat("_Tile_U", 8);
        editorRenderer.material.SetFloat("_Tile_V", 8);
    }

    public virtual void UpdateDataToMesh()
    {
        UpdateWidget();
        UpdateTexture();
    }

    /// <summary>
    /// Cell (i,j) maps to texel (texWidth-1-i, texHeight-1-j), so the grid is mirrored on both
    /// axes; cell (0,0) lands on the top-right texel. Red and green carry the UV index divided by
    /// 64, so index 32 is stored as 0.5. Alpha is 0 where the cell's mask is 0, meaning its whole
    /// neighbourhood is filled or off-map, and otherwise keeps the source alpha from _mainPixel.
    /// The map must not be larger than the texture.
    /// </summary>
    protected void UpdateTexture()
    {
        int mapWidth = MapData.width;
        int mapHeight = MapData.height;
        int maxWidth = _mainTex.width - 1;
        int maxHeight = _mainTex.height - 1;
        int[] index_widget = new int[mapWidth * mapHeight];


        for (int i = 0; i < mapWidth; i++)
        {
            for (int j = 0; j < mapHeight; j++)
            {
                int x = maxWidth - i;
                int y = maxHeight - j;

                _wc = _mainTex.GetPixel(x, y);
                _wc.r = 1;
                float edgeUV = GetEdgeUvIndex(i, j);
                _wc.a = (GetWidget(i, j) == 0) ? 0 : GetOriginColor(x, y).a;

                index_widget[j + i * mapHeight] = (int)edgeUV;

                edgeUV = (float)(edgeUV) / 64f;
                _wc.r = edgeUV;
                _wc.g = edgeUV;
                _mainTex.SetPixel(x, y, _wc);
            }
        }

        _mainTex.Apply();
    }

    private Color GetOriginColor(int x, int y)
    {
        // Negative coordinates give transparent black instead of indexing the array.
        if (x < 0 || y < 0 || x >= _mainPixel.Length || y >= _mainPixel.Length)
        {
            return new Color(0f,0f,0f,0f);
        }
        return _mainPixel[x, y];
    }

    protected virtual void InitPostMapData() {
        _mapData = PostTipsMapData.Instance();
        widgets = new int[_mapData.width, _mapData.height];

        // Invoked by the map data with boxed (x, y) arguments for every cell it recomputes.
        Util.VoidDelegateXArgs action = (args) =>
        {
            int w1 = (int)args[0];
            int h1 = (int)args[1];
            _edgeNullState = GetEdgeNullState(w1, h1);
            widgets[w1,h1] = _edgeNullState.widget;
        };

        // The returned list index is kept for the removal in OnDestroy.
        _widgetCallBackIndex = _mapData.AddWidgetCallBack(action);
    }

    private void OnDestroy()
    {
        // The map data nulls the slot instead of removing it, so indices held by other instances
        // stay valid.
        _mapData.RemoveWidgetCallBack(_widgetCallBackIndex);
        _widgetCallBackIndex = -1;
    }
}
