// Stand-in for the Unity engine: Renderer; it holds its settings and material (an instance of its own on first use
// of material) and draws nothing.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material _shared;
        Material _instance;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get { return _shared; } set { _shared = value; _instance = null; } }
        public Material material
        {
            get
            {
                if (_instance == null) { _instance = _shared != null ? new Material(_shared) : new Material(); _shared = _instance; }
                return _instance;
            }
            set { _shared = _instance = value; }
        }
    }
}
