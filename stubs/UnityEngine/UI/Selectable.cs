// Stand-in for the Unity engine (uGUI: Selectable, Navigation, ColorBlock, Button, Slider): written from the game's calls.
// Navigation is real (explicit links, or automatic by on-screen position); colour tint goes
// through targetGraphic.CrossFadeColor without animation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        Mode m_Mode;
        Selectable m_SelectOnUp;
        Selectable m_SelectOnDown;
        Selectable m_SelectOnLeft;
        Selectable m_SelectOnRight;

        public Mode mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        public Selectable selectOnUp
        {
            get { return m_SelectOnUp; }
            set { m_SelectOnUp = value; }
        }

        public Selectable selectOnDown
        {
            get { return m_SelectOnDown; }
            set { m_SelectOnDown = value; }
        }

        public Selectable selectOnLeft
        {
            get { return m_SelectOnLeft; }
            set { m_SelectOnLeft = value; }
        }

        public Selectable selectOnRight
        {
            get { return m_SelectOnRight; }
            set { m_SelectOnRight = value; }
        }

        internal static Navigation defaultNavigation { get { return new Navigation { m_Mode = Mode.Automatic }; } }
    }

    [Serializable]
    public struct ColorBlock
    {
        Color m_NormalColor;
        Color m_HighlightedColor;
        Color m_PressedColor;
        Color m_SelectedColor;
        Color m_DisabledColor;
        float m_ColorMultiplier;
        float m_FadeDuration;

        public Color normalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }

        public Color highlightedColor
        {
            get { return m_HighlightedColor; }
            set { m_HighlightedColor = value; }
        }

        public Color pressedColor
        {
            get { return m_PressedColor; }
            set { m_PressedColor = value; }
        }

        public Color selectedColor
        {
            get { return m_SelectedColor; }
            set { m_SelectedColor = value; }
        }

        public Color disabledColor
        {
            get { return m_DisabledColor; }
            set { m_DisabledColor = value; }
        }

        public float colorMultiplier
        {
            get { return m_ColorMultiplier; }
            set { m_ColorMultiplier = value; }
        }

        // The engine's defaults for a new selectable.
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    m_NormalColor = new Color32(255, 255, 255, 255),
                    m_HighlightedColor = new Color32(245, 245, 245, 255),
                    m_PressedColor = new Color32(200, 200, 200, 255),
                    m_SelectedColor = new Color32(245, 245, 245, 255),
                    m_DisabledColor = new Color32(200, 200, 200, 128),
                    m_ColorMultiplier = 1f,
                    m_FadeDuration = 0.1f,
                };
            }
        }

        /// <summary>
        /// This stub keeps it read-only and internal, while Unity's ColorBlock lets fadeDuration be
        /// set as well.
        /// </summary>
        internal float fadeDuration { get { return m_FadeDuration; } }
    }

    public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
    {
        // Enabled selectables, for automatic navigation.
        static readonly List<Selectable> s_Selectables = new List<Selectable>();

        Navigation m_Navigation = Navigation.defaultNavigation;
        ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        Graphic m_TargetGraphic;
        bool m_Interactable = true;
        [NonSerialized] bool m_HasSelection;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; ApplyState(true); }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; ApplyState(true); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                // In this stub, switching interactable off leaves the object selected. Unity also
                // clears the event system's selection when this object holds it.
                if (m_Interactable == value) return;
                m_Interactable = value;
                ApplyState(false);
            }
        }

        /// <summary>
        /// Only the own flag counts in this stub. Unity's Selectable also returns false when an
        /// enclosing CanvasGroup blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }

        internal override void OnEngineEnable()
        {
            base.OnEngineEnable();
            if (!s_Selectables.Contains(this)) s_Selectables.Add(this);
            ApplyState(true);
        }

        internal override void OnEngineDisable()
        {
            s_Selectables.Remove(this);
            m_HasSelection = false;
            base.OnEngineDisable();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
            ApplyState(false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
            ApplyState(false);
        }

        // Tint the target graphic for the current state.
        void ApplyState(bool instant)
        {
            if (m_TargetGraphic == null) return;
            // Only the disabled, selected and normal tints are ever picked here. Unlike Unity,
            // this stub has no pointer hover or press state, so the highlighted and pressed
            // colours are kept but never shown.
            Color tint = !IsInteractable() ? m_Colors.disabledColor : m_HasSelection ? m_Colors.selectedColor : m_Colors.normalColor;
            m_TargetGraphic.CrossFadeColor(tint * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: Navigate(eventData, FindSelectableOnLeft()); break;
                case MoveDirection.Right: Navigate(eventData, FindSelectableOnRight()); break;
                case MoveDirection.Up: Navigate(eventData, FindSelectableOnUp()); break;
                case MoveDirection.Down: Navigate(eventData, FindSelectableOnDown()); break;
            }
        }

        static void Navigate(AxisEventData eventData, Selectable target)
        {
            // This stub also refuses a target that is not interactable, which matters for explicit
            // links. Unity's Selectable moves the selection to any active target, though its
            // automatic search already skips non-interactable ones.
            if (target == null || !target.IsActive() || !target.IsInteractable()) return;
            eventData.m_EventSystem.SetSelectedGameObject(target.gameObject);
        }

        public virtual Selectable FindSelectableOnLeft() { return FindOn(Navigation.Mode.Horizontal, m_Navigation.selectOnLeft, Vector3.left); }

        public virtual Selectable FindSelectableOnRight() { return FindOn(Navigation.Mode.Horizontal, m_Navigation.selectOnRight, Vector3.right); }

        public virtual Selectable FindSelectableOnUp() { return FindOn(Navigation.Mode.Vertical, m_Navigation.selectOnUp, Vector3.up); }

        public virtual Selectable FindSelectableOnDown() { return FindOn(Navigation.Mode.Vertical, m_Navigation.selectOnDown, Vector3.down); }

        // Explicit: the link. Automatic, or Horizontal/Vertical along their own axis: search by position.
        Selectable FindOn(Navigation.Mode axis, Selectable link, Vector3 localDir)
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit) return link;
            if ((m_Navigation.mode & axis) != 0) return FindSelectable(transform.rotation * localDir);
            return null;
        }

        // The engine's heuristic: from the edge of this rect, among candidates ahead of it
        // (positive dot with the direction), the one with the highest dot / squared distance.
        Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            Rect self = ScreenRect(this);
            Vector2 d = dir;
            Vector2 from = self.center + Vector2.Scale(d, self.size * 0.5f);
            float best = float.NegativeInfinity;
            Selectable found = null;
            s_Selectables.RemoveAll(s => s == null);
            foreach (Selectable s in s_Selectables)
            {
                if (s == this || !s.isActiveAndEnabled || !s.IsInteractable() || s.m_Navigation.mode == Navigation.Mode.None) continue;
                Vector2 to = ScreenRect(s).center - from;
                float dot = Vector2.Dot(d, to);
                if (dot <= 0f) continue;
                float score = dot / to.sqrMagnitude;
                if (score > best)
                {
                    best = score;
                    found = s;
                }
            }
            return found;
        }

        static Rect ScreenRect(Selectable s)
        {
            if (!(s.transform is RectTransform rt)) return new Rect(s.transform.position, Vector2.zero);
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            return Rect.MinMaxRect(Mathf.Min(corners[0].x, corners[2].x), Mathf.Min(corners[0].y, corners[2].y),
                                   Mathf.Max(corners[0].x, corners[2].x), Mathf.Max(corners[0].y, corners[2].y));
        }
    }

    public class Button : Selectable, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Only submit fires onClick in this stub: there is no pointer click handler and no
        /// pressed-tint flash. Unity's Button also clicks on pointer and briefly shows the pressed
        /// colour.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// No pointer press or drag is handled here, so the value changes only through code and move
    /// events. Unity's Slider also follows the pointer.
    /// </summary>
    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        RectTransform m_FillRect;
        RectTransform m_HandleRect;
        Direction m_Direction = Direction.LeftToRight;
        float m_MinValue;
        float m_MaxValue = 1f;
        bool m_WholeNumbers;
        float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set { m_FillRect = value; UpdateVisuals(); }
        }

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set { m_HandleRect = value; UpdateVisuals(); }
        }

        public Direction direction
        {
            get { return m_Direction; }
            set { m_Direction = value; UpdateVisuals(); }
        }

        // Changing the range clamps the value again.
        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); UpdateVisuals(); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); UpdateVisuals(); }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value, true); UpdateVisuals(); }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        bool Horizontal { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft; } }

        bool Reversed { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }

        float StepSize { get { return m_WholeNumbers ? 1f : (m_MaxValue - m_MinValue) * 0.1f; } }

        void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            UpdateVisuals();
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }

        // Fill and handle follow the normalized value along the slider's axis.
        void UpdateVisuals()
        {
            float n = normalizedValue;
            int axis = Horizontal ? 0 : 1;
            // In this stub, fill and handle keep their anchors on the cross axis. Unity sets them
            // to 0 and 1 there, and for a filled Image it sets fillAmount instead of the fill
            // anchors.
            if (m_FillRect != null)
            {
                Vector2 min = m_FillRect.anchorMin, max = m_FillRect.anchorMax;
                if (Reversed) { min[axis] = 1f - n; max[axis] = 1f; }
                else { min[axis] = 0f; max[axis] = n; }
                m_FillRect.anchorMin = min;
                m_FillRect.anchorMax = max;
            }
            if (m_HandleRect != null)
            {
                Vector2 min = m_HandleRect.anchorMin, max = m_HandleRect.anchorMax;
                min[axis] = max[axis] = Reversed ? 1f - n : n;
                m_HandleRect.anchorMin = min;
                m_HandleRect.anchorMax = max;
            }
        }

        // Along its own axis the slider steps its value when nothing is linked that way.
        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                base.OnMove(eventData);
                return;
            }
            float step = Reversed ? -StepSize : StepSize;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    if (Horizontal && FindSelectableOnLeft() == null) Set(value - step, true); else base.OnMove(eventData);
                    break;
                case MoveDirection.Right:
                    if (Horizontal && FindSelectableOnRight() == null) Set(value + step, true); else base.OnMove(eventData);
                    break;
                case MoveDirection.Up:
                    if (!Horizontal && FindSelectableOnUp() == null) Set(value + step, true); else base.OnMove(eventData);
                    break;
                case MoveDirection.Down:
                    if (!Horizontal && FindSelectableOnDown() == null) Set(value - step, true); else base.OnMove(eventData);
                    break;
            }
        }

        // Automatic navigation does not leave the slider along its own axis.
        public override Selectable FindSelectableOnLeft()
        {
            return navigation.mode == Navigation.Mode.Automatic && Horizontal ? null : base.FindSelectableOnLeft();
        }

        public override Selectable FindSelectableOnRight()
        {
            return navigation.mode == Navigation.Mode.Automatic && Horizontal ? null : base.FindSelectableOnRight();
        }

        public override Selectable FindSelectableOnUp()
        {
            return navigation.mode == Navigation.Mode.Automatic && !Horizontal ? null : base.FindSelectableOnUp();
        }

        public override Selectable FindSelectableOnDown()
        {
            return navigation.mode == Navigation.Mode.Automatic && !Horizontal ? null : base.FindSelectableOnDown();
        }
    }
}
