// Stand-in for UnityEngine.Material (Unity engine): a plain holder of the shader properties and keywords set
// on it (no drawing). Values live in dictionaries keyed by property name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();
        // The renderer whose own copy this is (Renderer.material), so a copied renderer makes its own.
        internal Renderer instanceOwner;

        /// <summary>Host API: a blank material (Unity makes them from a shader, which this project does not use).</summary>
        public Material() { name = "Material"; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
        }

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }
}
