/*
 * Lays out a path either as a chain of pooled prefab instances ending in one arrow-head object, or
 * as a single generated mesh. Both CreatePath overloads take points from ParabolaCreate and put
 * one pooled body object at every point but the last, oriented by GetForward. They then move the
 * head to the last point and hide pooled objects left over from a longer earlier path. GetEntity
 * grows the pool only one index at a time, so indices must be requested in increasing order from
 * zero. CreateMesh writes vertices and triangle indices into a child mesh that it creates on first
 * use, and OnDestroy destroys everything the class instantiated.
 */
using UnityEngine;
using System.Collections.Generic;


public class ArrowManager : MonoBehaviour {

    /// <summary>
    /// Prefab cloned once in Awake as the head that sits at the last path point.
    /// </summary>
    public GameObject arrowObj;
    /// <summary>
    /// Prefab cloned for each body point; the clones are kept in allEntity and reused.
    /// </summary>
    public GameObject entityObj;
    /// <summary>
    /// Template material; CreateMesh gives the generated child its own copy of it.
    /// </summary>
    public Material entityMat;

    private GameObject arrowGameObject;

    /// <summary>
    /// Pool of body clones where entry i is placed at path point i; entries beyond the current path
    /// are only deactivated, and they are removed only in OnDestroy.
    /// </summary>
    private List<GameObject> allEntity = new List<GameObject>();

    /// <summary>
    /// Child that holds the generated mesh, created on the first CreateMesh call and reused after
    /// that.
    /// </summary>
    private GameObject _entityObj;
    private MeshFilter _entityFiler;
    private MeshRenderer _entityRenderer;

	// Use this for initialization
	void Awake () {
        // With worldPositionStays false the prefab keeps its local transform under this object;
        // the head stays hidden until a path is drawn.
        arrowGameObject = GameObject.Instantiate(arrowObj);
        arrowGameObject.transform.SetParent(transform, false);
        arrowGameObject.SetActive(false);
    }
	
	/// <summary>
	/// The path needs at least one point, since the head is placed at path[path.Count - 1].
	/// </summary>
	public void CreatePath(Vector3 start, Vector3 end, float height, int count) {
        List<Vector3> path = ParabolaCreate.DrawPathHelper(start, end, height, count);
        for (int i = 0; i < path.Count - 1; ++i) {
            GameObject go = GetEntity(i);
            go.transform.position = path[i];
            go.transform.forward = ParabolaCreate.GetForward(path, i);
        }

        arrowGameObject.SetActive(true);
        arrowGameObject.transform.position = path[path.Count - 1];
        arrowGameObject.transform.forward = ParabolaCreate.GetForward(path, path.Count - 1);
        // Hides pool entries from path.Count - 1 onward; for example, a 12-point path drawn after
        // a 20-point one keeps entries 0 to 10 active and hides 11 to 19.
        EnableEntity(path.Count - 1);
    }

    public void CreatePath(Vector3[] points, int count) {
        List<Vector3> path = ParabolaCreate.DrawPathHelper(points, count);
        for (int i = 0; i < path.Count - 1; ++i) {
            GameObject go = GetEntity(i);
            go.transform.position = path[i];
            go.transform.forward = ParabolaCreate.GetForward(path, i);
        }
        arrowGameObject.SetActive(true);
        arrowGameObject.transform.position = path[path.Count - 1];
        arrowGameObject.transform.forward = ParabolaCreate.GetForward(path, path.Count - 1);
        EnableEntity(path.Count - 1);
    }

    public void CreateMesh(Vector3[] points, int count, int min, int max, int height) {
        List<Vector3> path = ParabolaCreate.DrawPathHelper(points, count);
        Vector3[] vertices = GetVertices(path, min, max, height);
        // Six indices per quad; for example, count 3 gives (4*2+2)*6 = 60 indices, which is 10
        // quads.
        int triangleCount = (4 * (count - 1) + 2) * 6;
        int[] triangles = new int[triangleCount];
        int curTriangleIndex = 0;
        int curIndex = 0;
        for (int i = 0; i < triangleCount / 6; ++i) {
            // Quad n uses vertices 4n to 4n+3, so the vertex array must hold four entries per
            // quad.
            UpdateTrangles(curIndex++, ref triangles, ref curTriangleIndex);
        }

        if (_entityObj == null) {
            _entityObj = new GameObject("arrow");
            _entityObj.transform.SetParent(transform, false);
            _entityFiler = _entityObj.AddComponent<MeshFilter>();
            _entityRenderer = _entityObj.AddComponent<MeshRenderer>();
            _entityRenderer.sharedMaterial = GameObject.Instantiate(entityMat);
        }
        // Clearing first stops the old triangle list from pointing at vertices the new array
        // lacks; vertices are then set before triangles because Unity checks triangle indices
        // against the vertex count.
        _entityFiler.mesh.Clear();
        _entityFiler.mesh.vertices = vertices;
        _entityFiler.mesh.triangles = triangles;
    }

    /// <summary>
    /// Splits a quad into triangles (0,2,3) and (0,3,1) of its four vertices; for example, index 2
    /// writes 8,10,11,8,11,9.
    /// </summary>
    private void UpdateTrangles(int index, ref int[] triangles, ref int curCount) {
        triangles[curCount++] = index * 4 + 0;
        triangles[curCount++] = index * 4 + 2;
        triangles[curCount++] = index * 4 + 3;
        triangles[curCount++] = index * 4 + 0;
        triangles[curCount++] = index * 4 + 3;
        triangles[curCount++] = index * 4 + 1;
    }

    private Vector3[] GetVertices(List<Vector3> path, int min, int max, int height) {
        int pointCount = path.Count;
        Vector3[] vertices = new Vector3[(4 * (pointCount - 1) + 2) * 4];
        // Starts at zero, so the first cross-section at path[0] is a vertical line of the given
        // height.
        int mesWidth = 0;
        Vector3 p1 = path[0];
        Vector3 p2 = Vector3.zero;
        // mesWidth and height are ints, so the halves truncate: height 3 gives offsets of 1, not
        // 1.5.
        vertices[0].Set(p1.x + mesWidth / 2, p1.y + height / 2, p1.z);
        vertices[1].Set(p1.x - mesWidth / 2, p1.y + height / 2, p1.z);
        vertices[2].Set(p1.x + mesWidth / 2, p1.y - height / 2, p1.z);
        vertices[3].Set(p1.x - mesWidth / 2, p1.y - height / 2, p1.z);

        for (int i = 0; i < pointCount - 1; ++i) {
            // Width grows along the path in integer steps; for example, min 0, max 10, pointCount
            // 5 and i 2 give 0 + 20/5 = 4.
            mesWidth = min + (max - min) * i / pointCount;
            p1 = path[i];
            p2 = path[i + 1];
            // Each pass writes 16 entries starting at i*4, so the next pass overwrites the last 12
            // of them.
            vertices[i * 4 + 0].Set(p2.x + mesWidth / 2, p2.y + height / 2, p2.z);
            vertices[i * 4 + 1].Set(p1.x - mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 2].Set(p1.x + mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 3].Set(p1.x - mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 4].Set(p1.x - mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 5].Set(p1.x - mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 6].Set(p1.x + mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 7].Set(p1.x - mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 8].Set(p1.x + mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 9].Set(p1.x - mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 10].Set(p1.x + mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 11].Set(p1.x - mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 12].Set(p1.x + mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 13].Set(p1.x - mesWidth / 2, p1.y + height / 2, p1.z);
            vertices[i * 4 + 14].Set(p1.x + mesWidth / 2, p1.y - height / 2, p1.z);
            vertices[i * 4 + 15].Set(p1.x - mesWidth / 2, p1.y - height / 2, p1.z);
        }
        return vertices;
    }
    private void EnableEntity(int sIndex) {
        // Only deactivates, so the objects stay in the pool for a later, longer path.
        for (int i = sIndex; i < allEntity.Count; ++i) {
            allEntity[i].SetActive(false);
        }
    }

    private GameObject GetEntity(int index) {
        // The pool grows only when index equals its size, so an index beyond that would be out of
        // range.
        if (index == allEntity.Count) {
            GameObject entity = GameObject.Instantiate(entityObj);
            entity.transform.SetParent(transform, false);
            allEntity.Add(entity);
        }
        allEntity[index].SetActive(true);
        return allEntity[index];
    }

    void OnDestroy() {
        for (int i = 0; i < allEntity.Count; ++i) {
            GameObject.Destroy(allEntity[i]);
        }
        allEntity.Clear();
        GameObject.Destroy(arrowGameObject);
    }
}
