// Stand-in for the engine's Material, MaterialPropertyBlock and Shader: named shader properties,
// keywords and tags held by name (and the shader globals); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();
        private readonly Dictionary<string, string> m_Tags = new Dictionary<string, string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of another material's shader, properties, keywords and tags.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> p in source.m_Properties) m_Properties[p.Key] = p.Value is System.Array a ? a.Clone() : p.Value;
            m_Keywords.UnionWith(source.m_Keywords);
            foreach (KeyValuePair<string, string> t in source.m_Tags) m_Tags[t.Key] = t.Value;
        }

        public Shader shader { get; set; }

        /// <summary>
        /// The queue stays at 2000 until it is set, while in Unity a material with no queue of its
        /// own reports its shader's queue.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        private T Get<T>(string name, T fallback) => m_Properties.TryGetValue(name, out object v) && v is T t ? t : fallback;

        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => m_Properties[name] = (float)value;
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloatArray(string name, float[] values) => m_Properties[name] = values.Clone();
        public void SetVectorArray(string name, Vector4[] values) => m_Properties[name] = values.Clone();
        public void SetTextureOffset(string name, Vector2 value) => m_Properties[name + "_ST.offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);
        private void SetTextureScale(string name, Vector2 value) => m_Properties[name + "_ST.scale"] = value;
        private Vector2 GetTextureScale(string name) => Get(name + "_ST.scale", Vector2.one);

        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);

        public void SetOverrideTag(string tag, string value) => m_Tags[tag] = value;
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => m_Properties[name] = value;

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Properties.Clear();
            if (other == null) return;
            foreach (KeyValuePair<string, object> p in other.m_Properties) m_Properties[p.Key] = p.Value;
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name; the shaders here are names only, made on first request.</summary>
        public static Shader Find(string name)
        {
            // Any name gives back a shader here, created on first request and reused after that,
            // whereas Unity's Shader.Find returns null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out Shader shader)) s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static void SetGlobalFloat(string name, float value) => s_Globals[name] = value;
        public static float GetGlobalFloat(string name) => s_Globals.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public static void SetGlobalVector(string name, Vector4 value) => s_Globals[name] = value;
        public static Vector4 GetGlobalVector(string name) => s_Globals.TryGetValue(name, out object v) && v is Vector4 f ? f : default(Vector4);
        public static void SetGlobalTexture(string name, Texture value) => s_Globals[name] = value;

        internal static void Reset()
        {
            s_Globals.Clear();
            s_Shaders.Clear();
        }
    }
}
