/*
 * Connects the explosion code's string-keyed colour lookups to the shared palette: before the
 * first scene loads it installs a resolver on Detonator that maps each known key to a palette role
 * and returns that role's colour.
 */
using UnityEngine;

namespace AgentDestruct
{

    public static class DetonatorPaletteBinder
    {
        /// <summary>
        /// BeforeSceneLoad runs before any object in the first scene wakes, so the provider is in
        /// place before anything can ask for a colour.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Register() =>
            Detonator.paletteProvider = Resolve;

        private static Color Resolve(string key)
        {
            Palette p = Palette.Instance;
            // With no palette yet, and for any unlisted key, the result is default(Color), with
            // every component zero, so fully transparent. Keys match exactly and by case, so
            // "glow1" also gets the default.
            if (p == null)
            {
                return default;
            }

            return key switch
            {
                "White" => p.Get(PaletteRole.White),
                "Black" => p.Get(PaletteRole.Black),
                "Base" => p.Get(PaletteRole.ExplosionBase),
                "FadeWhite" => p.Get(PaletteRole.ExplosionFadeWhite),
                "FadeRed" => p.Get(PaletteRole.ExplosionFadeRed),
                "FadeBlue" => p.Get(PaletteRole.ExplosionFadeBlue),
                "Shadow" => p.Get(PaletteRole.ExplosionShadow),
                "Shockwave" => p.Get(PaletteRole.ExplosionShockwaveTint),
                "SmokeBase" => p.Get(PaletteRole.ExplosionSmokeBase),
                "SmokeDark" => p.Get(PaletteRole.ExplosionSmokeDark),
                "Glow1" => p.Get(PaletteRole.ExplosionGlow1),
                "Glow2" => p.Get(PaletteRole.ExplosionGlow2),
                "Glow3" => p.Get(PaletteRole.ExplosionGlow3),
                "Glow4" => p.Get(PaletteRole.ExplosionGlow4),
                "Glow5" => p.Get(PaletteRole.ExplosionGlow5),
                _ => default,
            };
        }
    }

}
