/*
 * Spawns a one-shot spark burst at a point. It builds a throwaway particle system while the object
 * is inactive, emits exactly count particles at once, fades and shrinks them over their life, and
 * destroys the object shortly after the longest-lived particle could end.
 */
using UnityEngine;

namespace AgentDestruct
{

    public static class PickupBurst
    {
        public static void Spawn(Vector3 position, int count, float speed, float lifetime, float particleSize)
        {
            // No object is created when there would be nothing to show, that is, when count or
            // lifetime is zero or negative.
            if (count <= 0 || lifetime <= 0f)
            {
                return;
            }

            var burst = new GameObject("PickupBurst");
            // Configure before enabling so the spark mesh and material are available on its first visible update.
            burst.SetActive(false);
            burst.transform.position = position;
            ParticleSystem system = burst.AddComponent<ParticleSystem>();

            ParticleSystem.MainModule main = system.main;
            main.playOnAwake = false;
            main.loop = false;
            main.duration = lifetime;
            main.simulationSpace = ParticleSystemSimulationSpace.World;
            main.gravityModifier = 0f;
            // Emission is switched off below, so the only particles come from Emit(count), and
            // this cap admits every one of them.
            main.maxParticles = count;
            main.startColor = Palette.Instance.Get(PaletteRole.PickupBurst);
            // Each particle draws its speed, lifetime and size between a fraction of the given
            // value and the value itself: speed 10 gives 4 to 10.
            main.startSpeed = new ParticleSystem.MinMaxCurve(speed * 0.4f, speed);
            main.startLifetime = new ParticleSystem.MinMaxCurve(lifetime * 0.6f, lifetime);
            main.startSize = new ParticleSystem.MinMaxCurve(particleSize * 0.5f, particleSize);

            ParticleSystem.EmissionModule emission = system.emission;
            emission.enabled = false;

            ParticleSystem.ShapeModule shape = system.shape;
            shape.enabled = true;
            shape.shapeType = ParticleSystemShapeType.Sphere;
            shape.radius = particleSize;

            // White colour keys leave the start colour unchanged. Alpha stays full until half life
            // and then falls to zero, while size shrinks linearly to 20%.
            Color white = Palette.Instance.Get(PaletteRole.White);
            var fade = new Gradient();
            fade.SetKeys(
                new GradientColorKey[]
                {
                    new GradientColorKey(white, 0f),
                    new GradientColorKey(white, 1f),
                },
                new GradientAlphaKey[]
                {
                    new GradientAlphaKey(1f, 0f),
                    new GradientAlphaKey(1f, 0.5f),
                    new GradientAlphaKey(0f, 1f),
                });
            ParticleSystem.ColorOverLifetimeModule colour = system.colorOverLifetime;
            colour.enabled = true;
            colour.color = fade;

            ParticleSystem.SizeOverLifetimeModule sizeOverLife = system.sizeOverLifetime;
            sizeOverLife.enabled = true;
            sizeOverLife.size = new ParticleSystem.MinMaxCurve(1f, AnimationCurve.Linear(0f, 1f, 1f, 0.2f));

            ParticleSystemRenderer renderer = burst.GetComponent<ParticleSystemRenderer>();
            renderer.sharedMaterial = Detonator.DefaultSparksMaterial();
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;

            burst.SetActive(true);
            system.Emit(count);

            // The extra 0.25 s past the longest possible lifetime lets every particle finish
            // before the object is removed.
            Object.Destroy(burst, lifetime + 0.25f);
        }
    }

}
