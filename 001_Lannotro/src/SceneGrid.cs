/*
 * Draws a flat grid overlay as one mesh. Awake turns shadows off, creates an empty mesh if none is
 * assigned and loads the grid material. BuildMesh then rebuilds that shared mesh from a flat cell
 * array, adding one unit quad in the XZ plane for every cell whose value is 0, centred on this
 * object's origin. BuildMesh relies on Awake having run.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SceneGrid : MonoBehaviour
{
    private MeshFilter mMeshFilter;
    private MeshRenderer mRenderer;

    private void Awake()
    {
        mMeshFilter = gameObject.GetComponent<MeshFilter>();
        mRenderer = gameObject.GetComponent<MeshRenderer>();
        mRenderer.receiveShadows = false;
        mRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        var mesh = mMeshFilter.sharedMesh;
        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.name = "SceneGrid";
            mMeshFilter.sharedMesh = mesh;
        }

        var mat = ioo.resourceManager.SpawnRawResources("Assets/Common/Materials/GridObject.mat", typeof(Material)) as Material; 
        mRenderer.material = mat;
    }

    public void BuildMesh(int[] grids, int width, int height)
    {
        List<Vector3> verts = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> triangles = new List<int>();

        int triangleCount = 0;
        for (int i = 0; i< grids.Length; i++)
        {
            if(grids[i] == 0)
            {
                // The array holds height entries per x column. For example, with height 4, index 9
                // gives x = 2 and z = 1.
                var x = i / height;
                var z = i % height;
                int halfW = width / 2;
                int halfH = height / 2;

                // Subtracts half the size to centre the grid; with width 196, column 0 sits at
                // -98.
                var px = -halfW + x;
                var pz = -halfH + z;
                var v1 = new Vector3(px, 0, pz);
                verts.Add(v1);
                var v2 = new Vector3(px, 0, pz + 1);
                verts.Add(v2);
                var v3 = new Vector3(px + 1, 0, pz + 1);
                verts.Add(v3);
                var v4 = new Vector3(px + 1, 0, pz);
                verts.Add(v4);

                // Every quad maps the whole texture, so each cell shows one full tile.
                var uv1 = new Vector2(0,1);
                uvs.Add(uv1);
                var uv2 = new Vector2(0, 0);
                uvs.Add(uv2);
                var uv3 = new Vector2(1, 0);
                uvs.Add(uv3);
                var uv4 = new Vector2(1, 1);
                uvs.Add(uv4);

                // triangleCount is the first vertex index of this quad; the two triangles share
                // corners 0 and 2, and the index advances by 4 per quad.
                triangles.Add(triangleCount + 0);
                triangles.Add(triangleCount + 1);
                triangles.Add(triangleCount + 2);

                triangles.Add(triangleCount + 2);
                triangles.Add(triangleCount + 3);
                triangles.Add(triangleCount + 0);

                triangleCount += 4;
            }
        }

        var mesh = mMeshFilter.sharedMesh;
        mesh.Clear();
        // 32-bit indices, as a large grid such as 196 by 196 has more than 65535 vertices.
        mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
        mesh.vertices = verts.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
    }
}
