/*
 * Reads and writes the alpha channel of a renderer's material colour, trying _Color first and then
 * _TintColor. If neither property exists, Set does nothing and Get reports 0.
 */
using UnityEngine;

namespace AgentDestruct
{
    /// <summary>
    /// Renderer-alpha access that tolerates either color property name a
    /// material may use — <c>_Color</c> and <c>_TintColor</c>.
    /// </summary>
    public static class MaterialAlpha
    {
        /// <summary>
        /// Property ids are looked up once and shared by every call.
        /// </summary>
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int TintColorId = Shader.PropertyToID("_TintColor");

        /// <summary>
        /// When a material has both properties, _Color wins.
        /// </summary>
        private static bool TryGetProperty(Material m, out int id)
        {
            if (m != null)
            {
                if (m.HasProperty(ColorId)) { id = ColorId; return true; }
                if (m.HasProperty(TintColorId)) { id = TintColorId; return true; }
            }
            id = 0;
            return false;
        }

        public static void Set(Renderer r, float alpha)
        {
            if (r == null)
            {
                return;
            }
            // Renderer.material gives this renderer its own material instance, so the change does
            // not reach other renderers sharing the asset.
            Material m = r.material;
            int id;
            if (!TryGetProperty(m, out id))
            {
                return;
            }
            // Only the alpha changes; the RGB values are kept.
            Color c = m.GetColor(id);
            c.a = alpha;
            m.SetColor(id, c);
        }

        public static float Get(Renderer r)
        {
            if (r == null)
            {
                return 0f;
            }
            Material m = r.material;
            int id;
            // A null renderer and a material with neither property both read as 0, the same as
            // fully transparent.
            return TryGetProperty(m, out id) ? m.GetColor(id).a : 0f;
        }
    }
}
