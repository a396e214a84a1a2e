// Stand-in for the Unity engine: Renderer, its materials (shared, or per-renderer copies made on first
// access of material/materials, as Unity does) and its sorting settings. Draws nothing.
using System.Linq;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        // Copied by Instantiate like Unity's renderer; never changed in place, so copies may share the array.
        [SerializeField] Material[] _shared = new Material[0];
        [SerializeField] bool _instanced;
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material[] sharedMaterials { get { return (Material[])_shared.Clone(); } set { _shared = (Material[])value.Clone(); _instanced = false; } }
        public Material sharedMaterial { get { return _shared.Length > 0 ? _shared[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _shared = _shared.Select(m => m != null ? new Material(m) : null).ToArray();
                    _instanced = true;
                }
                return (Material[])_shared.Clone();
            }
            set { _shared = (Material[])value.Clone(); _instanced = true; }
        }
        public Material material { get { var m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new[] { value }; } }
    }
}
