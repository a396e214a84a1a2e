// Stand-in for Unity's UI: Graphic's material, its mesh (rebuilt at the canvas update when dirty) and its canvas.
namespace UnityEngine.UI
{
    public abstract partial class Graphic
    {
        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial { get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); } }

        protected Material m_Material;
        public virtual Material material { get { return m_Material != null ? m_Material : defaultGraphicMaterial; } set { m_Material = value; SetAllDirty(); } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        /// <summary>Stand-in: the mesh built at the last canvas update, for reading what the graphic shows.</summary>
        public VertexHelper mesh { get; private set; }

        public virtual void SetAllDirty() { CanvasUpdateRegistry.RegisterGraphic(this); }
        public virtual void SetVerticesDirty() { CanvasUpdateRegistry.RegisterGraphic(this); }

        protected virtual void OnEnable() { SetAllDirty(); }

        internal void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            mesh = vh;
        }

        // The default mesh is one quad over the rect, in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            RectTransform rt = rectTransform;
            if (rt == null) return;
            Rect r = rt.rect;
            UIVertex v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(r.xMin, r.yMin); vh.AddVert(v);
            v.position = new Vector3(r.xMin, r.yMax); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMax); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMin); vh.AddVert(v);
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
