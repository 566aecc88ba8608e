/*
 * Lazily creates one HUD canvas at sorting order 100 and hands out its root RectTransform. If the
 * canvas has been destroyed, the next Root access builds a new one. ResetStatics drops both
 * references at the start of each play session.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AgentDestruct
{
    public static class HudCanvas
    {
        private const int HudSortingOrder = 100;
        private static Canvas canvas;
        private static RectTransform root;

        internal static RectTransform Root
        {
            get
            {
                EnsureCanvas();
                return root;
            }
        }

        /// <summary>
        /// Unity null checks catch destroyed objects, so a canvas lost during a scene change is
        /// rebuilt.
        /// </summary>
        private static void EnsureCanvas()
        {
            if (canvas != null && root != null)
            {
                return;
            }
            canvas = RuntimeUi.CreateCanvas("HudCanvas", HudSortingOrder, true);
            root = (RectTransform)canvas.transform;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            canvas = null;
            root = null;
        }
    }
}
