/*
 * Base for flat mesh overlays driven by the shared PostTipsMapData singleton. InitGameObject must
 * run first: it binds the map data, stores the bottom quad and attaches a MeshFilter and renderer
 * with a fresh mesh. InitPostTipsData then parents this object, lifts the quad to the tips height
 * and gives it the lazily loaded material. Subclasses override UpdateDataToMesh to fill _vertices,
 * _uvs and _triangles, four vertices per quad, using SetUvPoints, SetUVs and SetTrangles, and then
 * push them with SetMeshData. GetUvPoints maps an atlas page index to the four UV corners of that
 * page.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 基础地块数据
/// </summary>
public class PostTipsBase : MonoBehaviour
{
    public bool isDebug = false;

    protected GameObject bottomObj;
    protected MeshFilter bottomMeshFilter;
    protected Renderer bottomRenderer;
    protected Material material;
    protected PostTipsMapData _mapData;
    /// <summary>
    /// Must be set through SetMaterialPath before GetMaterial first loads the material.
    /// </summary>
    private string materialPath = string.Empty;

    protected List<Vector3> _vertices = new List<Vector3>();
    protected List<Vector2> _uvs = new List<Vector2>();
    protected List<int> _triangles = new List<int>();
    /// <summary>
    /// Default Y offset given to the bottom quad so it sits just above its parent plane.
    /// </summary>
    private float _postTipsHeight = 0.01f;

    #region 创建Mesh信息
    /// <summary>
    /// 创建小块Mesh
    /// </summary>
    /// <param name="materialPath"></param>
    /// <param name="name"></param>
    /// <param name="childObj"></param>
    /// <param name="meshFilter"></param>
    /// <param name="renderer"></param>
    /// <param name="receiveShadow"></param>
    /// <param name="shadowCasting"></param>
    public virtual void CreateChildMaterial(string materialPath, string name, Vector3 pos, bool receiveShadow, bool shadowCasting,
                                    out GameObject childObj, out MeshFilter meshFilter, out Renderer renderer)
    {
        // Requires bottomObj from InitGameObject; the child becomes its sibling.
        childObj = new GameObject (name);
        childObj.transform.SetParent(bottomObj.transform.parent);
        childObj.transform.localPosition = pos;
        childObj.transform.SetAsFirstSibling();  // 重要
        InitMesh(childObj, out meshFilter, out renderer, receiveShadow, shadowCasting);
        // Each child loads its own material from the path instead of reusing the cached one.
        renderer.material = ioo.resourceManager.SpawnRawResources(materialPath, typeof(Material)) as Material;
    }

    /// <summary>
    /// 更新Mesh数据
    /// </summary>
    public virtual void UpdateDataToMesh() {
        Debugger.LogWarning("Not override UpdateDataToMesh");
    }
    #endregion

    #region 纹理UV设置

    /// <summary>
    /// 获取UV
    /// </summary>
    /// <param name="pageCount"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Vector2[] GetUvPoints(int pageCount, int index)
    {
        // The atlas is a c-by-c grid counted from 1, where c is the square root of pageCount;
        // index 0 wraps to the last page. For example, with pageCount 16 and index 6: c is 4, row
        // r is ceil(6/4) = 2, column l is 6 % 4 = 2, and one cell is 0.25, so u = 0.5, s = 0.25, v
        // = 0.5, e = 0.25. Rows count upward in v from 0.
        if (index == 0) index = pageCount;
        float sqrt = Mathf.Sqrt(pageCount);
        int c = (int)sqrt;
        // When pageCount is not a perfect square, only a warning is logged; c is truncated while
        // the cell size still uses the real root.
        if (c != sqrt)
        {
            Debugger.LogWarning(pageCount + "不能被开平方");
        }

        Vector2[] vec = new Vector2[4]; 
        float s, e, u, v;
        int r = Mathf.CeilToInt(index * 1f / (c * 1f)); // 行数

        int l = index % c; // 列数
        // The last column gives remainder 0, so it is mapped back to c.
        l = (l == 0) ? c : l;

        float one = 1f/sqrt;
        u = l*one;
        s = u - one;

        v = r*one;
        e = v - one;
        vec[0].Set(s, e);
        vec[1].Set(s, v);
        vec[2].Set(u, v);
        vec[3].Set(u, e);
        // lb lt rt rb

        return vec;
    }


    #endregion

    #region 创建与信息初始化

    #region GameObject创建
    /// <summary>
    /// 创建GameObject
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject CreateNewGameObject(string name)
    {
        return new GameObject(name);
    }

    public virtual void SetMaterialPath(string path) {
        materialPath = path;
    }

    protected virtual Material GetMaterial() {
        // Cached after the first load, so later SetMaterialPath calls do not change what this
        // method returns.
        if (material != null) {
            return material;
        }
        material = ioo.resourceManager.SpawnRawResources(materialPath, typeof(Material)) as Material;
        return material;
    }

    public virtual void SetPostTipsHeight(float height) {
        _postTipsHeight = height;
    }

    public virtual float GetPostTipsHeight() {
        return _postTipsHeight;
    }

    public virtual void InitPostTipsData(GameObject basePostTips, float posX, float posZ) {
        SetPostTipsTransfrom(basePostTips);
        // The tips height lifts the quad above its parent, so the overlay does not sit at the same
        // height as the surface below it.
        bottomObj.transform.localPosition = new Vector3(posX, GetPostTipsHeight(), posZ);

        bottomRenderer.material = GetMaterial();
    }

    public static GameObject CreateBottomQuad(string name,string bottomQuadPrefabPath)
    {
        GameObject bottomQuad = ioo.resourceManager.SpawnGameObject(bottomQuadPrefabPath);
        bottomQuad.name = name;
        return bottomQuad;
    }

    protected virtual PostTipsMapData MapData {
        get { return _mapData; }
    }
    /// <summary>
    /// 制作渲染物体
    /// </summary>
    /// <param name="bottomQuad"></param>
    /// <param name="receiveShadow"></param>
    /// <param name="shadowCasting"></param>
    public virtual void InitGameObject(GameObject bottomQuad, bool receiveShadow, bool shadowCasting)
    {
        InitPostMapData();
        Debug.Assert(bottomQuad);
        bottomObj = bottomQuad;    
        MeshFilter mf = null;
        Renderer meshRenderer = null;
        InitMesh(bottomQuad, out mf, out meshRenderer, receiveShadow, shadowCasting);   
        bottomMeshFilter = mf;
        bottomRenderer = meshRenderer;
    }
    protected void SetPostTipsTransfrom(GameObject basePostTips)
    {
        // Assigning parent keeps the world position; only the local rotation and scale are reset.
        transform.parent = basePostTips.transform;
        transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    protected void SetMeshData(MeshFilter filter,List<Vector3> vertices,List<Vector2> uvs,List<int> triangles)
    {
        // Writes into the mesh that InitMesh created for this filter.
        Mesh mesh = filter.sharedMesh;
        // Clearing first drops the old triangles, so a new vertex list that is shorter than before
        // is not checked against stale indices.
        mesh.Clear();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        // Triangles are assigned after the vertices because they index into them.
        mesh.triangles = triangles.ToArray();
    }

    protected virtual void SetUvPoints(ref Vector2 uv1, ref Vector2 uv2, ref Vector2 uv3, ref Vector2 uv4,int pageIndex,int pageCount)
    {
        Vector2[] vec = GetUvPoints(pageCount, pageIndex);  
        uv1.Set(vec[0].x, vec[0].y);
        uv2.Set(vec[1].x, vec[1].y);
        uv3.Set(vec[2].x, vec[2].y);
        uv4.Set(vec[3].x, vec[3].y);
    }

    protected virtual void SetUVs(ref List<Vector2> uv, ref Vector2 uv1, ref Vector2 uv2, ref Vector2 uv3,ref Vector2 uv4)
    {
        uv.Add(uv1);
        uv.Add(uv2);
        uv.Add(uv3);
        uv.Add(uv4);
    }

    /// <summary>
    /// Two triangles over the quad whose four vertices start at index, in the lb, lt, rt, rb order
    /// that GetUvPoints returns: (0,1,2) and (2,3,0). The index moves on by 4, so the next quad's
    /// vertices follow directly.
    /// </summary>
    protected virtual void SetTrangles(ref List<int> trangle,ref int index)
    {
        trangle.Add(index);
        trangle.Add(index + 1);
        trangle.Add(index + 2);

        trangle.Add(index + 2);
        trangle.Add(index + 3);
        trangle.Add(index);

        index = index + 4;
    }

    /// <summary>
    /// g物体的数据
    /// </summary>
    /// <param name="bottom"></param>
    /// <param name="meshFilter"></param>
    /// <param name="renderer"></param>
    /// <param name="receiveShadow"></param>
    /// <param name="shadowCasting"></param>
    /// <returns></returns>
    protected GameObject InitMesh(GameObject bottom, out MeshFilter meshFilter, out Renderer renderer, bool receiveShadow, bool shadowCasting)
    {
        // Existing components are reused, but a new Mesh is always created, so calling this again
        // drops the previous mesh from the filter.
        meshFilter = bottom.GetComponent<MeshFilter>();
        renderer = bottom.GetComponent<MeshRenderer>();

        if (meshFilter == null)
        {
			meshFilter = bottom.AddComponent<MeshFilter> ();
        }

        if (renderer == null)
        {
			renderer = bottom.AddComponent<MeshRenderer> ();
        }

        renderer.receiveShadows = receiveShadow;
        // Shadow casting is only ever turned off here; passing true leaves the renderer's current
        // mode unchanged.
        if (!shadowCasting)
        {
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        Mesh mesh = new Mesh();
        mesh.name = "PostTipsBase";
        meshFilter.sharedMesh = mesh;

        return bottom;
    }

    protected virtual void InitPostMapData() {
        _mapData = PostTipsMapData.Instance();
    }

    #endregion

    public virtual void SetMapDataUpdateState(bool state) {
        // Writes to the shared singleton, so it changes the update mode for every user of the map
        // data.
        MapData.onlyUpdateChange = state;
    }
    #endregion
}
