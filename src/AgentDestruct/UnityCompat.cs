/*
 * Small helpers: activating a whole hierarchy, making an audio source play unpositioned, and
 * widening backdrop planes to cover cameras wider than the design aspect. The plane helper
 * remembers each plane's starting x scale in a static cache that is pruned of destroyed planes and
 * cleared each play session.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AgentDestruct
{

    public static class UnityCompat
    {
        public static void SetActiveRecursively(GameObject go, bool active)
        {
            if (go == null)
            {
                return;
            }

            // Deactivating switches off only the root; descendants keep their own flags.
            if (!active)
            {
                go.SetActive(false);
                return;
            }

            go.SetActive(true);
            // The true argument includes inactive descendants, and the result includes the root
            // itself. Every descendant is then switched on, including any that were deliberately
            // off.
            Transform[] children = go.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i] != null && !children[i].gameObject.activeSelf)
                {
                    children[i].gameObject.SetActive(true);
                }
            }
        }

        public static void MakeNonPositional(this AudioSource source)
        {
            // Audio here is a 2D arcade cue and must stay centered and unscaled by distance.
            if (source == null)
            {
                return;
            }

            source.spatialBlend = 0f;
            source.panStereo = 0f;
        }

        private static readonly Dictionary<Transform, float> planeBaseScaleX = new Dictionary<Transform, float>();

        public static void FitPlaneToCamera(Transform plane, Camera cam)
        {
            // Backdrop quads encode their tile counts in local x; once captured, keep that base while expanding to cover wider aspect ratios.
            if (plane == null || cam == null)
            {
                return;
            }

            if (!planeBaseScaleX.TryGetValue(plane, out float baseScaleX))
            {
                PrunePlaneCache();
                baseScaleX = plane.localScale.x;
                planeBaseScaleX[plane] = baseScaleX;
            }

            float designAspect = PortSettings.Instance.fadePlaneDesignAspect;
            // Only widens: a 16:9 design (about 1.78) and a 21:9 camera (about 2.33) give about
            // 1.31, so a base x of 4 becomes 5.25. A narrower camera, or a design aspect of 0 or
            // less, leaves x at its base.
            float covering = designAspect > 0f
                ? Mathf.Max(1f, cam.aspect / designAspect)
                : 1f;

            Vector3 scale = plane.localScale;
            scale.x = baseScaleX * covering;
            plane.localScale = scale;
        }

        private static void PrunePlaneCache()
        {
            // Pruning runs only when a new plane is added and at least 64 are stored. Destroyed
            // Transforms compare equal to null; they are collected first because removing entries
            // while enumerating the dictionary throws.
            if (planeBaseScaleX.Count < 64)
            {
                return;
            }

            List<Transform> deadPlanes = null;
            foreach (KeyValuePair<Transform, float> entry in planeBaseScaleX)
            {
                if (entry.Key == null)
                {
                    deadPlanes ??= new List<Transform>();
                    deadPlanes.Add(entry.Key);
                }
            }

            if (deadPlanes != null)
            {
                for (int i = 0; i < deadPlanes.Count; i++)
                {
                    planeBaseScaleX.Remove(deadPlanes[i]);
                }
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics() => planeBaseScaleX.Clear();
    }

}
