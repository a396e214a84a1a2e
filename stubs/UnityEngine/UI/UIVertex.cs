// Stand-in for Unity's UI: UIVertex, one vertex of a UI mesh.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public static UIVertex simpleVert { get { return new UIVertex { position = Vector3.zero, color = new Color32(255, 255, 255, 255) }; } }
    }
}
