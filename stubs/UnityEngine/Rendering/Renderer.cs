// Stand-in for the Unity engine: Renderer, which holds its materials and draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] Material[] m_Materials;
        [SerializeField] bool m_Enabled = true;
        // The copies this renderer made for .material/.materials, so each slot is copied once.
        readonly HashSet<Material> _instances = new HashSet<Material>();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        /// <summary>A renderer whose art is missing shows Unity's default material.</summary>
        Material[] Slots { get { return m_Materials ?? (m_Materials = new[] { Material.Default }); } }

        public Material sharedMaterial
        {
            get { var s = Slots; return s.Length > 0 ? s[0] : null; }
            set { var s = (Material[])Slots.Clone(); if (s.Length == 0) s = new Material[1]; s[0] = value; m_Materials = s; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])Slots.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
        /// <summary>
        /// Each shared slot is replaced by a copy of its own the first time it is asked for; materials given
        /// through .material/.materials are the renderer's own from then on.
        /// </summary>
        public Material[] materials
        {
            get
            {
                var s = (Material[])Slots.Clone();
                for (int i = 0; i < s.Length; i++)
                    if (s[i] != null && !_instances.Contains(s[i]))
                    {
                        s[i] = new Material(s[i]) { name = s[i].name + " (Instance)" };
                        _instances.Add(s[i]);
                    }
                m_Materials = s;
                return (Material[])s.Clone();
            }
            set { sharedMaterials = value; if (value != null) foreach (var m in value) if (m != null) _instances.Add(m); }
        }
        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; if (value != null) _instances.Add(value); }
        }
    }
}
