// Stand-in for the Unity engine: Material, its shader and the property values set on it. The stand-in has
// no shader source, so a material has the properties that have been given values (HasProperty). Missing art is a blank material.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var kv in source._values) _values[kv.Key] = kv.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public bool HasProperty(string name) { return _values.ContainsKey(name); }
        public void SetColor(string name, Color value) { _values[name] = value; }
        public Color GetColor(string name) { object v; return _values.TryGetValue(name, out v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { _values[name] = value; }
        public float GetFloat(string name) { object v; return _values.TryGetValue(name, out v) && v is float f ? f : 0f; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(Material)] = n => new Material((Shader)null); }
    }
}
