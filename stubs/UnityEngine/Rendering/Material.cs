// Stand-in for the Unity engine: Material, a shader with named colours, floats and textures.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        Dictionary<string, object> _props = new Dictionary<string, object>();
        Material _owner;

        /// <summary>The material a renderer shows when its art is missing.</summary>
        internal static Material Default { get { return s_default ? s_default : (s_default = new Material(Shader.Find("Standard")) { name = "Default-Material" }); } }
        static Material s_default;

        public Material(Shader shader) { this.shader = shader; _owner = this; }
        public Material(Material source) { shader = source.shader; name = source.name; _props = new Dictionary<string, object>(source.Props); _owner = this; }

        // Instantiate copies the object member by member: a copy takes its own table on first use.
        Dictionary<string, object> Props
        {
            get
            {
                if (!ReferenceEquals(_owner, this)) { _props = new Dictionary<string, object>(_props); _owner = this; }
                return _props;
            }
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name)
        {
            // A name counts once any Set call has stored it, unlike Unity, which answers from the
            // shader's own properties only.
            return Props.ContainsKey(name) || System.Array.IndexOf(Shader.BaseProperties, name) >= 0;
        }
        T Get<T>(string name, T def) { return Props.TryGetValue(name, out var v) && v is T t ? t : def; }

        public void SetColor(string name, Color value) { Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { Props[name] = (float)value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetVector(string name, Vector4 value) { Props[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, default(Vector4)); }
        public void SetTexture(string name, Texture value) { Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureScale(string name, Vector2 value) { Props[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
        public void SetTextureOffset(string name, Vector2 value) { Props[name + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(Material)] = n => new Material(Shader.Find("Standard")); }
    }
}
