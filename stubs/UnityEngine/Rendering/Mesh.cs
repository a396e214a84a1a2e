// Stand-in for the Unity engine: Mesh, which holds its arrays; CombineMeshes joins meshes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Vector3[] _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        Color[] _colors = new Color[0];
        List<int[]> _subMeshes = new List<int[]> { new int[0] };
        readonly Dictionary<int, MeshTopology> _topologies = new Dictionary<int, MeshTopology>();

        public Mesh() { }

        public Rendering.IndexFormat indexFormat { get; set; }

        /// <summary>Rejected, as in Unity, while the triangles index past the new array, or past 65535 vertices with 16-bit indices.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set
            {
                if (_subMeshes.Any(t => t.Any(i => i >= value.Length))) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
                if (indexFormat == Rendering.IndexFormat.UInt16 && value.Length > 65535) { Debug.LogError("Mesh.vertices is too large. A mesh with 16-bit indices may not have more than 65535 vertices."); return; }
                _vertices = (Vector3[])value.Clone();
            }
        }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
        public int vertexCount { get { return _vertices.Length; } }
        /// <summary>All sub-meshes' triangles in one list.</summary>
        public int[] triangles
        {
            get { return _subMeshes.SelectMany(t => t).ToArray(); }
            set { _subMeshes = new List<int[]> { (int[])value.Clone() }; }
        }
        public int subMeshCount
        {
            get { return _subMeshes.Count; }
            set { var l = new List<int[]>(); for (int i = 0; i < value; i++) l.Add(i < _subMeshes.Count ? _subMeshes[i] : new int[0]); _subMeshes = l; }
        }
        /// <summary>Sets a sub-mesh's indices (null for none); the topology is kept beside them.</summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds = true)
        {
            var l = new List<int[]>(_subMeshes); l[submesh] = indices == null ? new int[0] : (int[])indices.Clone(); _subMeshes = l;
            _topologies[submesh] = topology;
        }
        public int[] GetIndices(int submesh) { return (int[])_subMeshes[submesh].Clone(); }
        public MeshTopology GetTopology(int submesh) { return _topologies.TryGetValue(submesh, out var t) ? t : MeshTopology.Triangles; }
        public int[] GetTriangles(int submesh) { return (int[])_subMeshes[submesh].Clone(); }
        public void SetTriangles(int[] triangles, int submesh)
        {
            // This stub takes any indices without checking them against the vertex count, unlike
            // Unity, which logs an error and rejects indices that point past the vertices.
            var l = new List<int[]>(_subMeshes); l[submesh] = (int[])triangles.Clone(); _subMeshes = l;
        }
        public Bounds bounds
        {
            get
            {
                if (_vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 min = _vertices[0], max = _vertices[0];
                foreach (var v in _vertices)
                {
                    min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                    max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public void Clear()
        {
            _vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0]; _colors = new Color[0];
            _subMeshes = new List<int[]> { new int[0] };
        }
        /// <summary>
        /// Does nothing in this stub; instead, bounds are worked out from the vertices each time
        /// they are read. Unity keeps stored bounds that this call updates.
        /// </summary>
        public void RecalculateBounds() { }
        /// <summary>
        /// Leaves the normals as they are in this stub, unlike Unity, which computes them from the
        /// triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void MarkDynamic() { }

        /// <summary>
        /// Joins the meshes into this one, each moved by its matrix; with mergeSubMeshes false each instance
        /// becomes a sub-mesh of its own. An instance without a mesh is skipped, as Unity does after logging.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var cols = new List<Color>();
            var subs = new List<int[]>(); var merged = new List<int>();
            foreach (var ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) { Debug.LogError("Combine mesh instance is null"); continue; }
                int baseIndex = verts.Count;
                foreach (var v in m._vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                foreach (var n in m._normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(n).normalized : n);
                uvs.AddRange(m._uv); cols.AddRange(m._colors);
                int[] tris = m._subMeshes[System.Math.Clamp(ci.subMeshIndex, 0, m._subMeshes.Count - 1)].Select(t => t + baseIndex).ToArray();
                if (mergeSubMeshes) merged.AddRange(tris); else subs.Add(tris);
            }
            _vertices = verts.ToArray();
            _normals = norms.Count == verts.Count ? norms.ToArray() : new Vector3[0];
            _uv = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
            _colors = cols.Count == verts.Count ? cols.ToArray() : new Color[0];
            _subMeshes = mergeSubMeshes || subs.Count == 0 ? new List<int[]> { merged.ToArray() } : subs;
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(Mesh)] = n => new Mesh(); }
    }
}

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16 = 0, UInt32 = 1 }
}
