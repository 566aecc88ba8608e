// Stand-in for the Unity engine (RectTransform, RectTransformUtility): written from the game's calls.
// The local position follows from the anchors inside the parent's rect; an overlay root canvas
// drives its own rect so that world units are screen pixels.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition;
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchorMin
        {
            get { DriveByCanvas(); return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { DriveByCanvas(); return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { DriveByCanvas(); return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { DriveByCanvas(); return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        // Moving the pivot moves the rect; the anchored position is kept, as in the engine.
        public Vector2 pivot
        {
            get { DriveByCanvas(); return m_Pivot; }
            set { m_Pivot = value; }
        }

        // Lower-left corner relative to the lower-left anchor.
        public Vector2 offsetMin
        {
            get { DriveByCanvas(); return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        // Upper-right corner relative to the upper-right anchor.
        public Vector2 offsetMax
        {
            get { DriveByCanvas(); return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        // The rect in local space: the pivot sits at the origin.
        public Rect rect
        {
            get
            {
                DriveByCanvas();
                Vector2 size = Vector2.Scale(ParentRect().size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        // Without a RectTransform parent the parent rect is empty at the origin, so the anchored
        // position is the local position.
        Rect ParentRect() { return m_Parent is RectTransform p ? p.rect : default(Rect); }

        Vector2 AnchorReference(Rect parentRect)
        {
            Vector2 t = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            return parentRect.min + Vector2.Scale(parentRect.size, t);
        }

        internal override Vector3 GetLocalPosition()
        {
            DriveByCanvas();
            Vector2 p = AnchorReference(ParentRect()) + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            DriveByCanvas();
            m_AnchoredPosition = (Vector2)value - AnchorReference(ParentRect());
            m_LocalPosition.z = value.z;
        }

        // An overlay root canvas covers the screen: centred on it, sized screen / scale, scaled by
        // the canvas scale. Applied on read so settings made after AddComponent count.
        void DriveByCanvas()
        {
            if (m_GameObject == null) return;
            Canvas canvas = m_GameObject.GetComponent<Canvas>();
            if (canvas == null || !canvas.DrivesRect) return;
            float scale = canvas.scaleFactor;
            if (scale <= 0f) scale = 1f;
            Vector3 centre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            if (m_Parent != null) centre = m_Parent.InverseTransformPoint(centre);
            m_AnchorMin = Vector2.zero;
            m_AnchorMax = Vector2.zero;
            m_Pivot = new Vector2(0.5f, 0.5f);
            m_SizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
            m_AnchoredPosition = centre;
            m_LocalPosition = new Vector3(centre.x, centre.y, 0f);
            m_LocalRotation = Quaternion.identity;
            m_LocalScale = new Vector3(scale, scale, scale);
        }
    }

    public static class RectTransformUtility
    {
        // Bounds of child's rect and its active descendants' rects, in root's local space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform[] rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var corners = new Vector3[4];
            Bounds bounds = default(Bounds);
            bool first = true;
            foreach (RectTransform rt in rects)
            {
                rt.GetWorldCorners(corners);
                foreach (Vector3 corner in corners)
                {
                    Vector3 p = root.InverseTransformPoint(corner);
                    if (first) bounds = new Bounds(p, Vector3.zero); else bounds.Encapsulate(p);
                    first = false;
                }
            }
            return bounds;
        }
    }
}
