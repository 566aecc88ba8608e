// Stand-in for the Unity engine (rendering: Material, Shader): written from the game's calls.
// A material keeps the colours and floats set on it; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        static readonly int s_ColorId = Shader.PropertyToID("_Color");

        readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        // Every placeholder shader is taken to declare _Color (white), so alpha fades work on it.
        public Material(Shader shader)
        {
            m_Colors[s_ColorId] = Color.white;
        }

        public Material(Material source)
        {
            if (ReferenceEquals(source, null)) { m_Colors[s_ColorId] = Color.white; return; }
            name = source.name;
            foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
        }

        public Color color
        {
            get { return GetColor(s_ColorId); }
            set { SetColor(s_ColorId, value); }
        }

        public bool HasProperty(int nameID)
        {
            return m_Colors.ContainsKey(nameID) || m_Floats.ContainsKey(nameID);
        }

        public Color GetColor(int nameID) { return m_Colors.TryGetValue(nameID, out Color c) ? c : default(Color); }

        public void SetColor(int nameID, Color value) { m_Colors[nameID] = value; }

        public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Ids stay the same for the whole run, as the engine's do.
        public static int PropertyToID(string name)
        {
            name = name ?? "";
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name] = id;
                }
                return id;
            }
        }

        // No shader assets ship: any name finds a placeholder shader of that name.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!s_Shaders.TryGetValue(name, out Shader s) || s == null)
            {
                s = new Shader { name = name };
                s_Shaders[name] = s;
            }
            return s;
        }
    }
}
