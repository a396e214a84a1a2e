// Stand-in for the Unity engine: Renderer, its materials (shared, or per-renderer copies made on first
// access of material/materials, as Unity does) and its sorting order. Draws nothing.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material[] _shared = new Material[0];
        bool _instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material[] sharedMaterials { get { return (Material[])_shared.Clone(); } set { _shared = (Material[])value.Clone(); _instanced = false; } }
        public Material sharedMaterial { get { return _shared.Length > 0 ? _shared[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    for (int i = 0; i < _shared.Length; i++) if (_shared[i] != null) _shared[i] = new Material(_shared[i]);
                    _instanced = true;
                }
                return (Material[])_shared.Clone();
            }
            set { _shared = (Material[])value.Clone(); _instanced = true; }
        }
        public Material material { get { var m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new[] { value }; } }
    }
}
