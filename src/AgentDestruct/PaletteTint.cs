using UnityEngine;
using UnityEngine.UI;

namespace AgentDestruct
{
    // Paints a Graphic or SpriteRenderer in a Palette role, on Awake and
    // whenever the component is edited in the inspector.
    public sealed class PaletteTint : MonoBehaviour
    {
        public PaletteRole role;
        [Range(0f, 1f)]
        public float alphaMultiplier = 1f;

        private void Awake()
        {
            Apply();
        }

        /// <summary>
        /// Runs in the editor on every inspector change, so Palette.Instance is read outside play
        /// mode too.
        /// </summary>
        private void OnValidate()
        {
            Apply();
        }

        private void Apply()
        {
            var c = Palette.Instance.Get(role);
            // A role colour with alpha 0.8 and multiplier 0.5 ends at 0.4.
            c.a *= alphaMultiplier;

            var graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                graphic.color = c;
            }

            var renderer = GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = c;
            }
        }
    }
}
