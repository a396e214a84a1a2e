/*
 * Draws one selection grid under a building, or under a group of wall buildings, using a single
 * lazily created shared object. The grid is built in world coordinates with the object moved to
 * the origin at scale one, then parented to the building so it follows it. A non-empty id list
 * turns on wall mode, in which single-building updates and RemoveBottomMesh are ignored; only an
 * empty list turns it off. Each footprint cell gets a quad whose tile in a 3×3 layout depends on
 * whether the cell is a corner, edge or inner cell.
 */
using UnityEngine;
using System.Collections.Generic;
using Lannotro.Q5.Base;

public class BuildingBottomSelected : PostTipsBase
{


    private const string kBottomGridPrefabPath = "Assets/Prefabs/others/BottomGrid.prefab";
    private bool _isOnWall = false;
    private static BuildingBottomSelected _instance = null;
    
    /// <summary>
    /// Creates the object again when there is no instance or its game object compares equal to
    /// null, as happens after Unity destroys it.
    /// </summary>
    public static BuildingBottomSelected Instance()
    {
        if (_instance == null || _instance.gameObject == null){
            GameObject go = CreateBottomQuad("BuildingSelectedBottom", kBottomGridPrefabPath);
            _instance = go.AddComponent<BuildingBottomSelected>();
            _instance.SetMaterialPath("Assets/Common/Materials/BottomGrid.mat");
            _instance.InitGameObject(go, false, false);
            _instance.InitPostTipsData(go, 0.0f, 0.0f);
        }
        return _instance;
    }
	public void SetUseful(bool isUseful){
		bottomRenderer.material.SetFloat("_Useful", isUseful ? 1 : 0);
	}
    public void UpdateMesh2BuildingByBuildingIdList(int[] bids){
        if (bids.Length > 0){
            _isOnWall = true;
            bottomObj.transform.SetParent(null);
            // With the object at the origin and at unit scale, the world positions from
            // GetPosition equal mesh-local coordinates while the mesh is built.
            bottomObj.transform.position = Vector3.zero;
            bottomObj.transform.localScale = Vector3.one;
            bottomObj.SetActive(true);
            _ClearMeshData();
            int vIndex = 0;
            Dictionary<int, ObjectBase> objectDic = ObjectManager.Instance.GetObjectList();
            // The combined mesh follows the first id's building; an id missing from the object
            // list makes the indexer throw.
            Building parent = objectDic[bids[0]] as Building;
            for (int i = 0; i < bids.Length; ++i){
                Building b = objectDic[bids[i]] as Building;
                UpdateUVDatas(ref b, ref vIndex);
            }
            // SetParent keeps the world placement by default, so the grid stays where it was built
            // and then moves with the building.
            bottomObj.transform.SetParent(parent.transform);
            SetMeshData(bottomMeshFilter, _vertices, _uvs, _triangles);
            this.SetUseful(true);
        }else{
            _isOnWall = false;
            RemoveBottomMesh();
        }
    }
    public void UpdateMesh2BuildingByBuildingId(int bid){
        // While wall mode is on this call does nothing; an empty list must first go to
        // UpdateMesh2BuildingByBuildingIdList.
        if (_isOnWall){
            return;
        }
        bottomObj.transform.SetParent(null);
        bottomObj.transform.position = Vector3.zero;
        bottomObj.transform.localScale = Vector3.one;
        bottomObj.SetActive(true);
        _ClearMeshData();
        int vIndex = 0;
        Dictionary<int, ObjectBase> objectDic = ObjectManager.Instance.GetObjectList();
        Building building = objectDic[bid] as Building;
        UpdateUVDatas(ref building, ref vIndex);
        bottomObj.transform.SetParent(building.transform);
        SetMeshData(bottomMeshFilter, _vertices, _uvs, _triangles);
        this.SetUseful(true);
    }
    public void RemoveBottomMesh(){
        if (_isOnWall){
            return;
        }
        bottomObj.transform.SetParent(null);
        bottomObj.SetActive(false);
    }

    /// <summary>
    /// Splits the footprint into (int)width by (int)height cells and appends four vertices per
    /// cell, with y left at 0. For width 3 and height 2 centered at the origin, tx and tz are 1 and
    /// the first cell runs from x 1.5 to 0.5 and z 1 to 0. A width under 1 truncates to 0 cells and
    /// adds nothing.
    /// </summary>
    protected void UpdateUVDatas(ref Building b, ref int index)
    {
        Vector3 tempVec3 = Vector3.zero;
        Vector3 pos = b.GetPosition();
        Vector3 tempSetVec3 = Vector3.zero;
        Vector2 uv1 = Vector2.zero;
        Vector2 uv2 = Vector2.zero;
        Vector2 uv3 = Vector2.zero;
        Vector2 uv4 = Vector2.zero;

        Vector3[] vects = GetBottomsEdgePos(ref b, ref pos);
        int bw = (int)b.GetBottomWidth();
        int bh = (int)b.GetBottomHeight();
        int pageNum = 4;
        int pageCount = 9;
        float orgX = vects[0].x;
        float orgZ = vects[0].z;
        float tx = (orgX - vects[2].x) / bw;
        float tz = (orgZ - vects[2].z) / bh;
        for (int h = 0; h < bh; h++){
            float z = orgZ - tz * h;
            for (int w = 0; w < bw; w++)
            {
                float x = orgX - tx * w;
                tempVec3.x = x;
                tempVec3.z = z;
                // p 0 to 3 give corners (x,z), (x,z−tz), (x−tx,z−tz), (x−tx,z), the same order as
                // GetBottomsEdgePos.
                for (int p = 0; p < pageNum; p++)
                {
                    if (p > 1)
                    {
                        tempSetVec3.x = tempVec3.x - tx;
                    }
                    else
                    {
                        tempSetVec3.x = tempVec3.x;
                    }
                    if (p > 0 && p < 3)
                    {
                        tempSetVec3.z = tempVec3.z - tz;
                    }
                    else
                    {
                        tempSetVec3.z = tempVec3.z;
                    }
                    _vertices.Add(tempSetVec3);
                }
                int uvIndex = _GetMapIndexByWidthHeight(w + 1, h + 1, bw, bh);
                
                SetUvPoints(ref uv1, ref uv2, ref uv3, ref uv4, uvIndex, pageCount);

                SetTrangles(ref _triangles, ref index);
                SetUVs(ref _uvs, ref uv1, ref uv2, ref uv3, ref uv4);
            }
        }
    }

    protected Vector3[] GetBottomsEdgePos(ref Building b, ref Vector3 pos)
    {
        Vector3[] vects = new Vector3[4];

        // Width is spread along x and height along z, the same axes as bw and bh in UpdateUVDatas.
        vects[0] = new Vector3(pos.x + b.GetBottomWidth() / 2, pos.y, pos.z + b.GetBottomHeight() / 2);
        vects[1] = new Vector3(pos.x + b.GetBottomWidth() / 2, pos.y, pos.z - b.GetBottomHeight() / 2);
        vects[2] = new Vector3(pos.x - b.GetBottomWidth() / 2, pos.y, pos.z - b.GetBottomHeight() / 2);
        vects[3] = new Vector3(pos.x - b.GetBottomWidth() / 2, pos.y, pos.z + b.GetBottomHeight() / 2);

        return vects;

    }
    /// <summary>
    /// Numbers tiles 1 to 9 row by row: h = 1 picks 1–3, h = maxH picks 7–9 and rows between pick
    /// 4–6, while w = 1, w = maxW and the rest pick the first, last or middle of those. A 3×2 grid
    /// gets 1, 2, 3 then 7, 8, 9. A grid one cell wide or high uses 5 throughout.
    /// </summary>
    protected int _GetMapIndexByWidthHeight(int w, int h, int maxW, int maxH){
        if (maxH == 1 || maxW == 1){
            return 5;
        }
        if (w == 1){
            if (h == 1){
                return 1;
            }else if(h == maxH){
                return 7;
            }else{
                return 4;
            }
        }else if( w == maxW){
            if (h == 1){
                return 3;
            }else if(h == maxH){
                return 9;
            }else{
                return 6;
            }
        }else{
            if (h == 1){
                return 2;
            }else if(h == maxH){
                return 8;
            }else{
                return 5;
            }
        }

    }
    protected void _ClearMeshData(){
        _vertices.Clear();
        _triangles.Clear();
        _uvs.Clear();
    }

}
