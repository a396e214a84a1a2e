/*
 * Rebuilds three ground meshes from the object list: a bottom layer, a bottom-shadow layer and a
 * link-shadow layer for wall buildings. CreateBottomMaterial must run first, since it creates the
 * shadow and link children and sets offSetPos, the point every vertex is measured from.
 * UpdateDataToMesh clears all lists and appends one quad per four edge points, first for each
 * building and then for each obstacle in shadowList. It then hands each list set to SetMeshData.
 */
using UnityEngine;
using Lannotro.Q5.Base;
using System.Collections.Generic;

public class BuildingBottom : PostTipsBase
{
    /// <summary>
    /// Obstacle shadow input: edgPos holds quad corners in groups of four, all drawn with shadow
    /// page sIndex.
    /// </summary>
    public struct BottomData{
        public Vector3[] edgPos;
        public int bottomIndex, sIndex;
    }
	private bool _isAllBuildingUpdate = false;
    protected GameObject linkShadowObj = null;
    protected MeshFilter linkShadowMeshFilter = null;
    protected Renderer linkShadowRenderer = null;

    protected GameObject bottomShadowObj = null;
    protected MeshFilter bottomShadowMeshFilter = null;
    protected Renderer bottomShadowRenderer = null;

    /// <summary>
    /// Vertices are stored relative to this point in x and z.
    /// </summary>
    protected Vector3 offSetPos;

    public List<BottomData> shadowList = new List<BottomData>();

    protected List<Vector3> _shadowVer = new List<Vector3>();
    protected List<Vector2> _shadowUvs = new List<Vector2>();
    protected List<int> _shadowTrangle = new List<int>();

    protected List<Vector3> _linkShadowVer = new List<Vector3>();
    protected List<Vector2> _linkShadowUvs = new List<Vector2>();
    protected List<int> _linkShadowTrangle = new List<int>();

    protected int _bottomPageCount = 1;
    protected int _bottomShadowPageCount = 1;

    protected bool _updateBuildingBottom = true;
    public void CreateBottomMaterial(string materialPath, string name ,Vector3 pos, bool receiveShadow, bool shadowCasting){
        CreateChildMaterial(materialPath, name, pos, receiveShadow, shadowCasting, out bottomShadowObj, out bottomShadowMeshFilter, out bottomShadowRenderer);
        // The link layer sits 0.01 above the shadow layer; offSetPos takes this raised position,
        // though only its x and z are used.
        pos.y += 0.01f;
        CreateChildMaterial(materialPath, name+"Link", pos, receiveShadow, shadowCasting, out linkShadowObj, out linkShadowMeshFilter, out  linkShadowRenderer );
        offSetPos = pos;
    }

	public void SetBottomsPageCount(int bottomPageCount, int bottomShadowPageCount){
		_bottomPageCount = bottomPageCount;
		_bottomShadowPageCount = bottomShadowPageCount;
	}
    public void SetBottomUpdateState(bool state){
        _updateBuildingBottom = state;
    }
    public void SetAllBuildingUpdate(bool isAllBuildingUpdate){
        _isAllBuildingUpdate = isAllBuildingUpdate;
    }
    public override void UpdateDataToMesh()
    {
        if (!this._updateBuildingBottom)
        {
            return;
        }
        _vertices.Clear();
        _shadowVer.Clear();
        _uvs.Clear();
        _shadowUvs.Clear();
        _triangles.Clear();
        _shadowTrangle.Clear();
        _linkShadowTrangle.Clear();
        _linkShadowUvs.Clear();
        _linkShadowVer.Clear();
        // Each layer has its own running index, passed by ref into every quad write so that
        // layer's quads follow one another.
        int vIndex = 0, sIndex = 0, linkIndex = 0;
        ObjectManager om = ObjectManager.Instance;
        Dictionary<int, ObjectBase> objectDic = om.GetObjectList();
        // Walks a copy of the keys, and ContainsKey skips any id no longer in the dictionary.
        List<int> listKey = new List<int>( objectDic.Keys );
        foreach( int id in listKey ) {
            if (objectDic.ContainsKey(id))
            {
                ObjectBase ob = objectDic[id];
                if (ob.IsCharacter())
                {
                    Character character = ob as Character;
                    if (character.IsBuilding())
                    {
                        Building building = character as Building;
                        Vector3 pos = building.GetPosition();
                        // Buildings with the bottom-arrow state on are left out unless
                        // SetAllBuildingUpdate(true) was called; a page index of 0 means no quad
                        // for that layer.
                        if (!building.BottomArrowState() || _isAllBuildingUpdate)
                        {
                            if (building.GetBottomIndex() != 0)
                            {
                                UpdateUVDatas(ref _vertices, ref _uvs, ref _triangles, ref vIndex, building.GetBottomIndex(), _bottomPageCount, building.GetBottomsEdgePos(pos));
                            }
                            if (building.GetBottomShadowIndex() != 0)
                            {
                                UpdateUVDatas(ref _shadowVer, ref _shadowUvs, ref _shadowTrangle, ref sIndex, building.GetBottomShadowIndex(), _bottomShadowPageCount, building.GetBottomsEdgePos(pos));
                            }
                        }
                        // Wall link shadows are added even when the arrow check above skipped the
                        // building.
                        if (building.IsWallBuilding())
                        {
                            WallBuilding wall = building as WallBuilding;
                            UpdateLinkUvDatas(ref wall, ref _linkShadowVer, ref _linkShadowUvs, ref _linkShadowTrangle, ref linkIndex, wall.GetLinkBottomShadowIndex(), _bottomShadowPageCount);
                        }
                    }
                }
            }
        }
        //障碍阴影的额外数据
        foreach (BottomData bd in shadowList)
        {
            // Obstacle quads come after the building quads in the shadow lists and continue the
            // same sIndex count.
            UpdateUVDatas(ref _shadowVer, ref _shadowUvs, ref _shadowTrangle, ref sIndex, bd.sIndex, _bottomShadowPageCount, bd.edgPos);
        }
        SetMeshData(bottomMeshFilter, _vertices, _uvs, _triangles);
        SetMeshData(bottomShadowMeshFilter, _shadowVer, _shadowUvs, _shadowTrangle);
        SetMeshData(linkShadowMeshFilter, _linkShadowVer, _linkShadowUvs, _linkShadowTrangle);
    }

    
    /// <summary>
    /// Does nothing when the link page is 0 or the wall's link shadow state is off.
    /// </summary>
    protected void UpdateLinkUvDatas(ref WallBuilding b, ref List<Vector3> vertices, ref List<Vector2> uvs, ref List<int> triangles, ref int index, int pageIndex, int pageCount)
    {
        if (pageIndex == 0 || !b.GetLinkShadowState())
        {
            return;
        }
        UpdateUVDatas(ref vertices, ref uvs, ref triangles, ref index, pageIndex, pageCount, b.GetLinkEdgePos());
    }
    /// <summary>
    /// Each group of four points becomes one quad whose corners all get the same page's UVs; points
    /// past the last full group are ignored, so 10 points give 2 quads. Vertex y is 0 and x, z are
    /// offset: point (5, 2, 7) with offSetPos (1, 0.01, 3) becomes (4, 0, 4).
    /// </summary>
    protected void UpdateUVDatas(ref List<Vector3> vertices, ref List<Vector2> uvs, ref List<int> triangles, ref int index, int pageIndex, int pageCount, Vector3[] edgePos)
    {

        Vector3 tempVec3 = Vector3.zero;
        Vector2 uv1 = Vector2.zero;
        Vector2 uv2 = Vector2.zero;
        Vector2 uv3 = Vector2.zero;
        Vector2 uv4 = Vector2.zero;

        int length = edgePos.Length;
        int num = length / 4;
        for (int i = 0; i < num; i++)
        {
            tempVec3.x = edgePos[i * 4].x - offSetPos.x;
            tempVec3.y = 0.0f;
            tempVec3.z = edgePos[i * 4].z - offSetPos.z;
            vertices.Add(tempVec3);

            tempVec3.x = edgePos[1 + i * 4].x - offSetPos.x;
            tempVec3.z = edgePos[1 + i * 4].z - offSetPos.z;
            vertices.Add(tempVec3);

            tempVec3.x = edgePos[2 + i * 4].x - offSetPos.x;
            tempVec3.z = edgePos[2 + i * 4].z - offSetPos.z;
            vertices.Add(tempVec3);

            tempVec3.x = edgePos[3 + i * 4].x - offSetPos.x;
            tempVec3.z = edgePos[3 + i * 4].z - offSetPos.z;
            vertices.Add(tempVec3);

            SetUvPoints(ref uv1, ref uv2, ref uv3, ref uv4, pageIndex, pageCount);
            SetUVs(ref uvs, ref uv1, ref uv2, ref uv3, ref uv4);
            SetTrangles(ref triangles, ref index);
        }
    }


    /// <summary>
    /// Keeps the caller's list itself rather than a copy, so later changes to it show up in the
    /// next UpdateDataToMesh.
    /// </summary>
    public void SetObstacleShadowData(List<BottomData> data){
        shadowList = data;
    }
}
