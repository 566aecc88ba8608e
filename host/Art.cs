// The start, doing the engine's part: blank placeholder art for the scenes it builds (the game's
// models, textures and sounds are not in the repository): empty materials, a quad mesh, silent clips.
using UnityEngine;

namespace AgentDestruct.Host
{
    static class Art
    {
        public static Material Blank(string name)
        {
            var m = new Material(Shader.Find("Standard"));
            m.name = name;
            return m;
        }

        public static AudioClip Silence(string name, float seconds)
        {
            return AudioClip.Create(name, Mathf.Max(1, Mathf.RoundToInt(seconds * 44100f)), 1, 44100, false);
        }

        static Mesh Quad()
        {
            var mesh = new Mesh();
            mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
            mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
            mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
            mesh.RecalculateBounds();
            return mesh;
        }

        // An object drawn as a blank quad.
        public static GameObject Quad(string name, Vector3 position, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.position = position;
            go.AddComponent<MeshFilter>().sharedMesh = Quad();
            go.AddComponent<MeshRenderer>().sharedMaterial = Blank(name);
            return go;
        }

        // A blank quad of that size with a box collider (a trigger where the player passes through).
        public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null)
        {
            GameObject go = Quad(name, position, parent);
            go.transform.localScale = size;
            go.AddComponent<BoxCollider>().isTrigger = trigger;
            return go;
        }

    }
}
