// Stand-in for the Unity engine (uGUI: Canvas, CanvasRenderer, CanvasScaler, GraphicRaycaster): written from the game's calls.
// Nothing is drawn; the canvas only gives its RectTransform the screen's size and scale.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay }

    public sealed class Canvas : Behaviour
    {
        RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        int m_SortingOrder;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        // Among overlay canvases a higher order draws on top.
        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        // The top-most canvas among this one and its parents.
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        // A root canvas takes its scale from a CanvasScaler on the same object; nested ones share the root's.
        public float scaleFactor
        {
            get
            {
                Canvas root = rootCanvas;
                if (root != this) return root.scaleFactor;
                UI.CanvasScaler scaler = GetComponent<UI.CanvasScaler>();
                return scaler != null && scaler.enabled ? scaler.ScaleFor(Screen.width, Screen.height) : 1f;
            }
        }

        internal bool DrivesRect { get { return m_RenderMode == RenderMode.ScreenSpaceOverlay && rootCanvas == this; } }

        // Layout is computed on read, so there is nothing to bring up to date.
        public static void ForceUpdateCanvases() { }
    }

    // Holds the tint and alpha a Graphic is drawn with (CrossFadeColor and SetAlpha write here).
    public sealed class CanvasRenderer : Component
    {
        internal Color m_Color = Color.white;

        public void SetAlpha(float alpha) { m_Color.a = alpha; }

        public float GetAlpha() { return m_Color.a; }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public enum ScreenMatchMode { MatchWidthOrHeight }

        ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; }
        }

        // 0 scales by width, 1 by height; between blends the two in log space.
        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        internal float ScaleFor(int screenWidth, int screenHeight)
        {
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize || m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f) return 1f;
            float logWidth = MathF.Log2(screenWidth / m_ReferenceResolution.x);
            float logHeight = MathF.Log2(screenHeight / m_ReferenceResolution.y);
            return MathF.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
        }
    }

    // Pointer hits are not simulated; the component only has to exist.
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
