/*
 * Builds the obstacle bottom mesh from quads queued with AddObstacleData and hands the same list
 * to a shadow bottom, which rebuilds its own mesh right after. SetShadowBottom has to be called
 * before an update runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleBottom : BuildingBottom
{
    private BuildingBottom shadowBottom;
    private List<BuildingBottom.BottomData> oList = new List<BuildingBottom.BottomData>();
    public void SetShadowBottom(BuildingBottom shadowBottom)
    {
        this.shadowBottom = shadowBottom;
    }

    public override void UpdateDataToMesh()
    {
        if (!_updateBuildingBottom)
        {
            return;
        }
        _vertices.Clear();
        _uvs.Clear();
        _triangles.Clear();
        // Passed by ref so each quad's triangles index past the vertices that earlier quads
        // already added.
        int vIndex = 0;
        foreach (var bdata in oList)
        {
            UpdateUVDatas(ref _vertices,
                ref _uvs, ref _triangles, ref vIndex,
                bdata.bottomIndex, _bottomPageCount, bdata.edgPos);
        }
        SetMeshData(bottomMeshFilter, _vertices, _uvs, _triangles);
        shadowBottom.SetObstacleShadowData(oList);
		shadowBottom.UpdateDataToMesh();
    }

    public void AddObstacleData(Vector3[] edgePos, int bottomIndex, int sIndex)
    {
        BuildingBottom.BottomData bdata = new BuildingBottom.BottomData();
        bdata.edgPos = edgePos;
        bdata.bottomIndex = bottomIndex;
        bdata.sIndex = sIndex;
        oList.Add(bdata);
    }

    /// <summary>
    /// Only empties the queue; the mesh keeps its old data until the next UpdateDataToMesh.
    /// </summary>
    public void ClearObstacleData()
    {
        oList.Clear();
    }
}
