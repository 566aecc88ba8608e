// Stand-in for the Unity engine (Animation, Gizmos, IMGUI types): written from the game's calls.
// Plain: Animation records the clip it was told to play; gizmos draw nothing (editor only);
// GUISkin and GUIStyle are Inspector field types.
using System;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        [NonSerialized] string m_Playing;

        // No clips ship: any name plays (and is remembered).
        public bool Play(string animation)
        {
            if (!isActiveAndEnabled) return false;
            m_Playing = animation;
            return true;
        }

        public void Stop() { m_Playing = null; }

        public bool isPlaying { get { return m_Playing != null; } }

        public bool IsPlaying(string name) { return m_Playing != null && m_Playing == name; }

        internal override void OnEngineDisable() { m_Playing = null; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawIcon(Vector3 center, string name) { }
    }

    public sealed class GUISkin : ScriptableObject { }

    [Serializable]
    public class GUIStyle { }
}
