// Stand-in for the Detonator explosion package (a third-party engine plug-in that the scripts use),
// compiled into the game as the engine compiles a Plugins folder. Only what the scripts call: the
// colour hook DetonatorPaletteBinder sets, and the sparks material PickupBurst draws with.
using System;
using UnityEngine;

public class Detonator : MonoBehaviour
{
    // Resolves the package's colour keys ("White", "Glow1", ...); set before the first scene loads.
    public static Func<string, Color> paletteProvider;

    static Material sparksMaterial;

    // One shared material for spark particles, tinted through the palette hook when it is set.
    public static Material DefaultSparksMaterial()
    {
        if (sparksMaterial == null)
        {
            sparksMaterial = new Material(Shader.Find("Particles/Additive"));
            sparksMaterial.name = "DetonatorSparks";
            sparksMaterial.color = paletteProvider != null ? paletteProvider("White") : Color.white;
        }
        return sparksMaterial;
    }
}
