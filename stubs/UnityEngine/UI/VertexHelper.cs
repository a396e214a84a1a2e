// Stand-in for Unity's UI: VertexHelper, the vertices and triangles a graphic builds.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> _verts = new List<UIVertex>();
        readonly List<int> _indices = new List<int>();

        public int currentVertCount { get { return _verts.Count; } }
        public void Clear() { _verts.Clear(); _indices.Clear(); }
        public void AddVert(UIVertex v) { _verts.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { _indices.Add(idx0); _indices.Add(idx1); _indices.Add(idx2); }
    }
}
