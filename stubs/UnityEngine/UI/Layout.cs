// Stand-in for the Unity engine (uGUI layout: layout groups, LayoutElement, ContentSizeFitter, ScrollRect, RectMask2D): written from the game's calls.
// Plain: the settings are kept; no layout pass moves or sizes anything.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's nine anchors are declared. Both have the same numbers as in Unity, but
    /// values such as MiddleCenter or UpperRight do not exist here.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter }
}

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        bool m_IgnoreLayout;
        float m_MinHeight = -1f;
        float m_PreferredHeight = -1f;

        public bool ignoreLayout
        {
            get { return m_IgnoreLayout; }
            set { m_IgnoreLayout = value; }
        }

        public float minHeight
        {
            get { return m_MinHeight; }
            set { m_MinHeight = value; }
        }

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        RectOffset m_Padding = new RectOffset();
        TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        float m_Spacing;
        bool m_ChildControlWidth = true;
        bool m_ChildControlHeight = true;
        bool m_ChildForceExpandWidth = true;
        bool m_ChildForceExpandHeight = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public bool childControlWidth
        {
            get { return m_ChildControlWidth; }
            set { m_ChildControlWidth = value; }
        }

        public bool childControlHeight
        {
            get { return m_ChildControlHeight; }
            set { m_ChildControlHeight = value; }
        }

        public bool childForceExpandWidth
        {
            get { return m_ChildForceExpandWidth; }
            set { m_ChildForceExpandWidth = value; }
        }

        public bool childForceExpandHeight
        {
            get { return m_ChildForceExpandHeight; }
            set { m_ChildForceExpandHeight = value; }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Unity also has MinSize between these two, so PreferredSize is 1 here but 2 in Unity.
        /// </summary>
        public enum FitMode { Unconstrained, PreferredSize }

        FitMode m_HorizontalFit = FitMode.Unconstrained;
        FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set { m_VerticalFit = value; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Unity's first value, Unrestricted, is missing, so Elastic is 0 and Clamped is 1 here,
        /// one less than in Unity.
        /// </summary>
        public enum MovementType { Elastic, Clamped }

        RectTransform m_Content;
        RectTransform m_Viewport;
        bool m_Horizontal = true;
        bool m_Vertical = true;
        MovementType m_MovementType = MovementType.Elastic;
        bool m_Inertia = true;
        float m_ScrollSensitivity = 1f;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public float scrollSensitivity
        {
            get { return m_ScrollSensitivity; }
            set { m_ScrollSensitivity = value; }
        }
    }

    // Clips drawing only, which the stand-in does not do.
    public class RectMask2D : UIBehaviour
    {
    }
}
