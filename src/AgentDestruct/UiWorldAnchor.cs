using UnityEngine;

namespace AgentDestruct
{
    /// <summary>
    /// Keeps a button over a world object: the object's bounds, projected through the main camera
    /// onto the button's canvas and grown to at least minSize. With nothing bound, the object
    /// missing or inactive, or no camera seeing it, the button takes its fallback rect instead.
    /// </summary>
    public sealed class UiWorldAnchor : MonoBehaviour
    {
        public Vector2 minSize;

        private GameObject target;
        private Renderer art;
        private Vector2 fallbackAnchorMin = Vector2.zero;
        private Vector2 fallbackAnchorMax = Vector2.one;
        private Vector2 fallbackOffsetMin;
        private Vector2 fallbackOffsetMax;

        public void SetFallback(Vector2 anchorMin, Vector2 anchorMax, Vector2 offsetMin, Vector2 offsetMax)
        {
            fallbackAnchorMin = anchorMin;
            fallbackAnchorMax = anchorMax;
            fallbackOffsetMin = offsetMin;
            fallbackOffsetMax = offsetMax;
            Place();
        }

        /// <summary>
        /// Refuses an object that has neither a renderer nor a collider to measure; the button
        /// then keeps its fallback.
        /// </summary>
        public bool Bind(GameObject worldObject)
        {
            if (worldObject == null || (worldObject.GetComponent<Renderer>() == null && worldObject.GetComponent<Collider>() == null))
            {
                return false;
            }
            target = worldObject;
            Place();
            return true;
        }

        /// <summary>
        /// The renderer that draws the button's artwork (the logo or the level-select plane); null
        /// leaves the button without art.
        /// </summary>
        public void BindArt(Renderer artRenderer)
        {
            art = artRenderer;
        }

        /// <summary>
        /// The part of the bound cell that the art covers, in root-canvas local space. False while
        /// there is no art, or the cell or the art cannot be seen.
        /// </summary>
        public bool TryGetArtLocalRect(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            RectTransform canvasRect = RootCanvasRect();
            if (art == null || canvasRect == null || !ScreenRect(target, out Rect cell) || !ScreenRect(art.gameObject, out Rect drawn))
            {
                return false;
            }
            Rect covered = Rect.MinMaxRect(Mathf.Max(cell.xMin, drawn.xMin), Mathf.Max(cell.yMin, drawn.yMin),
                Mathf.Min(cell.xMax, drawn.xMax), Mathf.Min(cell.yMax, drawn.yMax));
            if (covered.width <= 0f || covered.height <= 0f)
            {
                return false;
            }
            // On an overlay canvas world units are screen pixels.
            min = canvasRect.InverseTransformPoint(covered.min);
            max = canvasRect.InverseTransformPoint(covered.max);
            return true;
        }

        private void LateUpdate()
        {
            // Every frame, so the button follows a moving object or camera.
            Place();
        }

        private void Place()
        {
            var self = (RectTransform)transform;
            var parent = self.parent as RectTransform;
            if (parent != null && ScreenRect(target, out Rect screen))
            {
                // Screen pixels become the parent's units, which differ once the canvas scales.
                Vector2 min = parent.InverseTransformPoint(screen.min);
                Vector2 max = parent.InverseTransformPoint(screen.max);
                Vector2 size = Vector2.Max(max - min, minSize);
                Vector2 centre = (min + max) * 0.5f;
                Rect parentRect = parent.rect;
                self.anchorMin = self.anchorMax = Vector2.zero;
                self.offsetMin = centre - parentRect.min - size * 0.5f;
                self.offsetMax = centre - parentRect.min + size * 0.5f;
                return;
            }
            self.anchorMin = fallbackAnchorMin;
            self.anchorMax = fallbackAnchorMax;
            self.offsetMin = fallbackOffsetMin;
            self.offsetMax = fallbackOffsetMax;
            GrowToMinSize(self);
        }

        private void GrowToMinSize(RectTransform self)
        {
            Vector2 size = self.rect.size;
            Vector2 grow = Vector2.Max(minSize - size, Vector2.zero) * 0.5f;
            self.offsetMin -= grow;
            self.offsetMax += grow;
        }

        /// <summary>
        /// The screen rect of an object's bounds as the main camera sees it. False when the
        /// object is gone or inactive, there is no camera, or any corner is behind the camera.
        /// </summary>
        private static bool ScreenRect(GameObject worldObject, out Rect screen)
        {
            screen = default;
            Camera cam = Camera.main;
            if (worldObject == null || !worldObject.activeInHierarchy || cam == null)
            {
                return false;
            }
            Renderer body = worldObject.GetComponent<Renderer>();
            Collider shape = worldObject.GetComponent<Collider>();
            Bounds bounds = body != null ? body.bounds : shape.bounds;
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) == 0 ? bounds.min.x : bounds.max.x,
                    (i & 2) == 0 ? bounds.min.y : bounds.max.y,
                    (i & 4) == 0 ? bounds.min.z : bounds.max.z);
                Vector3 p = cam.WorldToScreenPoint(corner);
                if (p.z <= 0f)
                {
                    return false;
                }
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            screen = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
            return screen.Overlaps(new Rect(0f, 0f, Screen.width, Screen.height));
        }

        private RectTransform RootCanvasRect()
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            return canvas != null ? canvas.rootCanvas.GetComponent<RectTransform>() : null;
        }
    }
}
