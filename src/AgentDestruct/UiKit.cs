using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AgentDestruct
{
    /// <summary>
    /// UI widget factory. All visuals look up their colour by PaletteRole;
    /// the Palette asset does role→colour.
    ///
    /// Layout coordinates are expressed in UiSettings design units; each
    /// canvas's CanvasScaler (ScaleWithScreenSize) converts them to pixels
    /// at runtime.
    ///
    /// Two wiring helpers tie the layer into the rest of the game:
    /// SetInteractable keeps the look current when enabled changes and
    /// LinkVertical / LinkHorizontal build explicit navigation that skips
    /// missing and inactive selectables.
    /// </summary>
    public static class UiKit
    {
        /// <summary>
        /// Gamepad-parity gate. True once this process has seen non-keyboard
        /// input (GameInput.LastUsedFamily). Resets with the process, so a
        /// fresh launch stays pure mouse.
        /// </summary>
        public static bool GamepadSeen;

        public static Color C(PaletteRole role) { return Palette.Instance.Get(role); }

        /// <summary>
        /// Font sizes and row height scale with buttonHeight. For example, a buttonHeight of 60 and
        /// a labelFontScale of 0.5 give 30.
        /// </summary>
        public static float LabelSize(MenuStyle s) { return UiSettings.Instance.buttonHeight * s.labelFontScale; }
        public static float TitleSize(MenuStyle s) { return UiSettings.Instance.buttonHeight * s.titleFontScale; }
        public static float BodySize(MenuStyle s) { return UiSettings.Instance.buttonHeight * s.bodyFontScale; }
        public static float RowHeight(MenuStyle s) { return UiSettings.Instance.buttonHeight * s.rowHeightScale; }
        public static float Spacing(MenuStyle s) { return UiSettings.Instance.panelPadding * s.spacingScale; }

        /// <summary>
        /// Ensures an EventSystem exists before any canvas. A layer built
        /// without one silently stops receiving pointer and navigation events.
        /// </summary>
        public static void EnsureEventSystem()
        {
            RuntimeUi.EnsureEventSystem();
        }

        public static Canvas CreateCanvas(string name, int sortOrder)
        {
            EnsureEventSystem();
            var go = new GameObject(name,
                typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            var canvas = go.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = sortOrder;

            var scaler = go.GetComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = UiSettings.Instance.referenceResolution;
            scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            scaler.matchWidthOrHeight = UiSettings.Instance.matchWidthOrHeight;
            return canvas;
        }

        public static RectTransform NewRect(string name, Transform parent)
        {
            var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            // false keeps the local layout values and skips world-position compensation.
            rt.SetParent(parent, false);
            return rt;
        }

        public static void Stretch(RectTransform rt)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
        }

        public static void Place(RectTransform rt, Vector2 anchor, Vector2 pivot, Vector2 size, Vector2 position)
        {
            rt.anchorMin = anchor;
            rt.anchorMax = anchor;
            rt.pivot = pivot;
            rt.sizeDelta = size;
            rt.anchoredPosition = position;
        }

        public static Image NewImage(string name, Transform parent, PaletteRole role, bool raycast)
        {
            var img = NewRect(name, parent).gameObject.AddComponent<Image>();
            img.color = C(role);
            img.raycastTarget = raycast;
            return img;
        }

        public static TextMeshProUGUI NewText(string name, Transform parent, string text,
                                              float size, PaletteRole role, TextAlignmentOptions align)
        {
            var tmp = NewRect(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
            tmp.text = text;
            tmp.fontSize = size;
            tmp.color = C(role);
            tmp.alignment = align;
            // The label ignores raycasts so clicks reach the button image.
            tmp.raycastTarget = false;
            tmp.textWrappingMode = TextWrappingModes.Normal;
            tmp.overflowMode = TextOverflowModes.Overflow;
            return tmp;
        }

        /// <summary>
        /// A footer prompt anchored above the screen's safe-area bottom edge.
        /// </summary>
        public static UiPromptBar NewPromptBar(Transform parent, MenuStyle style, string template)
        {
            var tmp = NewText("PromptBar", parent, "", BodySize(style),
                              PaletteRole.HudPrompt, TextAlignmentOptions.Center);
            float margin = UiSettings.Instance.safeMargin;
            var rt = tmp.rectTransform;
            rt.anchorMin = new Vector2(0f, 0f);
            rt.anchorMax = new Vector2(1f, 0f);
            rt.pivot = new Vector2(0.5f, 0f);
            // Stretched anchors with a negative x size make the bar the screen width minus the
            // margin on each side. Height is 1.5× body text. For example, a 24 body size gives 36.
            rt.sizeDelta = new Vector2(-2f * margin, BodySize(style) * 1.5f);
            // The pivot is at the bottom, so the bar sits exactly one margin above the bottom
            // edge.
            rt.anchoredPosition = new Vector2(0f, margin);

            var bar = tmp.gameObject.AddComponent<UiPromptBar>();
            bar.SetTemplate(template);
            return bar;
        }

        public static Button NewButton(string name, Transform parent, string label,
                                       MenuStyle style, ButtonLook look, UnityAction onClick)
        {
            var rt = NewRect(name, parent);
            var img = rt.gameObject.AddComponent<Image>();
            // The base colour is white because the button's tint multiplies it. The palette tint
            // then shows unchanged.
            img.color = C(PaletteRole.White);

            var button = rt.gameObject.AddComponent<Button>();
            button.targetGraphic = img;
            // The non-solid look uses one colour for every state, and its label is hidden below.
            // The outline is then the only sign of selection.
            var resting = C(look == ButtonLook.Solid ? PaletteRole.ButtonNormal : PaletteRole.White);
            var colors = ColorBlock.defaultColorBlock;
            colors.colorMultiplier = 1f;
            colors.normalColor = resting;
            colors.highlightedColor = resting;
            colors.selectedColor = resting;
            colors.pressedColor = look == ButtonLook.Solid ? C(PaletteRole.ButtonPressed) : resting;
            colors.disabledColor = look == ButtonLook.Solid ? C(PaletteRole.ButtonDisabled) : resting;
            button.colors = colors;
            // Applies the resting tint at once. Otherwise the image stays white until the first
            // state transition.
            img.CrossFadeColor(resting, 0f, true, true);

            // Shared selection outline behind the label; the fx component
            // drives both.
            var outline = UiSelectionOutline.Create(rt);
            var tmp = NewText("Label", rt, label, LabelSize(style),
                              PaletteRole.MenuText, TextAlignmentOptions.Center);
            Stretch(tmp.rectTransform);
            // The label is built for every look but drawn only on the solid look.
            tmp.enabled = look == ButtonLook.Solid;

            rt.gameObject.AddComponent<UiSelectableFx>().Init(outline, tmp, look == ButtonLook.Solid);

            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Step slider: track + fill + handle, moving in steps of the given
        /// size between min and max.
        /// </summary>
        public static StepSlider NewSlider(string name, Transform parent,
                                           float min, float max, float value, float step,
                                           UnityAction<float> onChanged)
        {
            var root = NewRect(name, parent);

            var track = NewImage("Track", root, PaletteRole.SliderTrack, true);
            // Track and fill take the middle half of the slider's height.
            track.rectTransform.anchorMin = new Vector2(0f, 0.25f);
            track.rectTransform.anchorMax = new Vector2(1f, 0.75f);
            track.rectTransform.offsetMin = Vector2.zero;
            track.rectTransform.offsetMax = Vector2.zero;

            var fillArea = NewRect("FillArea", root);
            fillArea.anchorMin = new Vector2(0f, 0.25f);
            fillArea.anchorMax = new Vector2(1f, 0.75f);
            fillArea.offsetMin = Vector2.zero;
            fillArea.offsetMax = Vector2.zero;
            var fill = NewImage("Fill", fillArea, PaletteRole.SliderFill, false);
            fill.rectTransform.anchorMin = Vector2.zero;
            // Zero anchor width. The slider moves anchorMax.x with the value.
            fill.rectTransform.anchorMax = new Vector2(0f, 1f);
            fill.rectTransform.offsetMin = Vector2.zero;
            fill.rectTransform.offsetMax = Vector2.zero;

            // Handle width is 0.4 of buttonHeight. The slide area is inset by half of it on each
            // side, so the handle stays inside the root at both ends.
            float inset = UiSettings.Instance.buttonHeight * 0.4f;
            var slideArea = NewRect("HandleSlideArea", root);
            Stretch(slideArea);
            slideArea.offsetMin = new Vector2(inset * 0.5f, 0f);
            slideArea.offsetMax = new Vector2(-inset * 0.5f, 0f);
            var handle = NewImage("Handle", slideArea, PaletteRole.SliderHandle, true);
            handle.rectTransform.anchorMin = new Vector2(0f, 0f);
            handle.rectTransform.anchorMax = new Vector2(0f, 1f);
            handle.rectTransform.sizeDelta = new Vector2(inset, 0f);

            var slider = root.gameObject.AddComponent<StepSlider>();
            slider.fillRect = fill.rectTransform;
            slider.handleRect = handle.rectTransform;
            slider.targetGraphic = handle;
            slider.direction = Slider.Direction.LeftToRight;
            slider.minValue = min;
            slider.maxValue = max;
            // Stepping comes from the step field, not from whole numbers.
            slider.wholeNumbers = false;
            slider.step = step;
            var colors = ColorBlock.defaultColorBlock;
            colors.colorMultiplier = 1f;
            // All states except disabled are white, so the handle keeps its palette colour.
            colors.normalColor = C(PaletteRole.White);
            colors.highlightedColor = C(PaletteRole.White);
            colors.selectedColor = C(PaletteRole.White);
            colors.pressedColor = C(PaletteRole.White);
            colors.disabledColor = C(PaletteRole.ButtonDisabled);
            slider.colors = colors;
            // Sets the starting value without raising onValueChanged. The listener is also added
            // after this line, so construction fires no callback.
            slider.SetValueWithoutNotify(value);

            var outline = UiSelectionOutline.Create(root);
            root.gameObject.AddComponent<UiSelectableFx>().Init(outline, null, true);

            if (onChanged != null) slider.onValueChanged.AddListener(onChanged);
            return slider;
        }

        public static void SetInteractable(Selectable s, bool interactable)
        {
            s.interactable = interactable;
            var fx = s.GetComponent<UiSelectableFx>();
            if (fx != null) fx.Refresh();
        }

        public static void LinkVertical(IList<Selectable> list)
        {
            Selectable prev = null;
            for (int i = 0; i < list.Count; i++)
            {
                var s = list[i];
                // Null and self-inactive entries are skipped. Their neighbours link straight to
                // each other, and an empty list changes nothing.
                if (s == null || !s.gameObject.activeSelf) continue;
                // A fresh struct clears every earlier link. The down link is filled when the next
                // usable item is reached, so the last item gets none and navigation does not wrap.
                var nav = new Navigation { mode = Navigation.Mode.Explicit };
                nav.selectOnUp = prev;
                s.navigation = nav;
                if (prev != null)
                {
                    // Navigation is a struct, so it must be read, changed and written back.
                    var pnav = prev.navigation;
                    pnav.selectOnDown = s;
                    prev.navigation = pnav;
                }
                prev = s;
            }
        }

        public static void LinkHorizontal(IList<Selectable> list)
        {
            Selectable prev = null;
            for (int i = 0; i < list.Count; i++)
            {
                var s = list[i];
                if (s == null || !s.gameObject.activeSelf) continue;
                // A fresh struct clears every earlier link. The right link is filled by the next
                // item, so the last item gets none and there is no wrap.
                var nav = new Navigation { mode = Navigation.Mode.Explicit };
                nav.selectOnLeft = prev;
                s.navigation = nav;
                if (prev != null)
                {
                    var pnav = prev.navigation;
                    pnav.selectOnRight = s;
                    prev.navigation = pnav;
                }
                prev = s;
            }
        }
    }

    /// <summary>
    /// Owns EventSystem selection for a layer. While the current selection
    /// is missing, unusable or outside this layer, selection is restored to
    /// the last valid selectable or the default one. Also routes the
    /// cancel press to the layer.
    /// </summary>
    public class UiNavigator : MonoBehaviour
    {
        public Selectable defaultSelectable;

        /// <summary>
        /// Invoked when GameInput reports a cancel press this frame.
        /// </summary>
        public Action onCancel;

        /// <summary>
        /// Decides whether a cancel press is taken, asked at each press.
        /// Null means cancel is allowed.
        /// </summary>
        public Func<bool> cancelEnabled;

        private Selectable lastValid;

        private static bool Usable(Selectable s)
        {
            return s != null && s.gameObject.activeInHierarchy && s.IsInteractable();
        }

        private void OnEnable()
        {
            // A re-enabled layer starts from defaultSelectable, not from its previous selection.
            lastValid = null;
            UiKit.EnsureEventSystem();
        }

        private void Update()
        {
            // This flag is only ever set here, never cleared.
            if (GameInput.LastUsedFamily != InputFamily.KeyboardMouse) UiKit.GamepadSeen = true;

            var es = EventSystem.current;
            if (es == null) return;

            var cur = es.currentSelectedGameObject != null
                ? es.currentSelectedGameObject.GetComponent<Selectable>()
                : null;

            // IsChildOf is true for the layer's own transform too. Only a usable selection inside
            // the layer is remembered.
            if (Usable(cur) && cur.transform.IsChildOf(transform))
            {
                lastValid = cur;
            }
            else
            {
                // If neither the remembered nor the default selectable is usable, the selection is
                // left unchanged.
                var target = Usable(lastValid) ? lastValid : defaultSelectable;
                if (Usable(target)) es.SetSelectedGameObject(target.gameObject);
            }

            // Cancel is checked even on a frame where the selection was just restored.
            if (onCancel != null && GameInput.CancelPressedThisFrame)
            {
                // The gate is read at each press, so it can change while the layer is open.
                if (cancelEnabled == null || cancelEnabled()) onCancel();
            }
        }

        public void Select(Selectable s)
        {
            // Remembered even if not usable now, so Update picks it once it becomes usable.
            lastValid = s;
            if (Usable(s) && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(s.gameObject);
        }
    }

    /// <summary>
    /// Footer prompt text whose template is resolved through
    /// GameInput.ResolvePrompts. Repaints when the input family or the
    /// bindings change.
    /// </summary>
    public class UiPromptBar : MonoBehaviour
    {
        private TextMeshProUGUI text;
        private string template = "";

        public void SetTemplate(string newTemplate)
        {
            template = newTemplate;
            Refresh();
        }

        private void Awake()
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        private void LateUpdate()
        {
            // Fade with the screen transition.
            if (text != null) text.canvasRenderer.SetAlpha(ScreenTransition.Multiplier);
        }

        private void OnEnable()
        {
            GameInput.LastUsedFamilyChanged += OnFamilyChanged;
            InputBindings.Changed += Refresh;
            Refresh();
        }

        private void OnDisable()
        {
            GameInput.LastUsedFamilyChanged -= OnFamilyChanged;
            // The events are static. An unsubscribed handler would keep this bar referenced and
            // called after it is disabled.
            InputBindings.Changed -= Refresh;
        }

        private void OnFamilyChanged(InputFamily family) { Refresh(); }

        private void Refresh()
        {
            // Refresh can run from SetTemplate before Awake has cached the text.
            if (text == null) text = GetComponent<TextMeshProUGUI>();
            if (text != null) text.text = GameInput.ResolvePrompts(template);
        }
    }

    /// <summary>
    /// Tints the label by interactable state and keeps the selection
    /// outline in step with the EventSystem's current selection, checked
    /// on select, on deselect and every frame. Pointer hover moves the
    /// selection onto the widget.
    /// </summary>
    public class UiSelectableFx : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler
    {
        // Registry of enabled instances, for the outline queries below.
        private static readonly List<UiSelectableFx> all = new List<UiSelectableFx>();

        /// <summary>
        /// Number of enabled selectables whose outline is shown.
        /// </summary>
        public static int ShownCount
        {
            get
            {
                int n = 0;
                for (int i = 0; i < all.Count; i++)
                    if (all[i] != null && all[i].outline != null && all[i].outline.Visible) n++;
                return n;
            }
        }

        /// <summary>
        /// The first outline currently shown, or null.
        /// </summary>
        public static UiSelectionOutline ShownOutline
        {
            get
            {
                for (int i = 0; i < all.Count; i++)
                    if (all[i] != null && all[i].outline != null && all[i].outline.Visible)
                        return all[i].outline;
                return null;
            }
        }

        private UiSelectionOutline outline;
        private TextMeshProUGUI label;
        private bool labelFollowsState;
        private Selectable selectable;

        public void Init(UiSelectionOutline focusOutline, TextMeshProUGUI labelText, bool tintLabel)
        {
            outline = focusOutline;
            label = labelText;
            labelFollowsState = tintLabel;
            selectable = GetComponent<Selectable>();
            Refresh();
        }

        public void Refresh()
        {
            if (selectable == null) selectable = GetComponent<Selectable>();
            if (label != null && labelFollowsState && selectable != null)
                label.color = UiKit.C(selectable.interactable ? PaletteRole.MenuText : PaletteRole.MenuTextDisabled);
            Reconcile();
        }

        // The outline follows the live selection: visible only while this
        // selectable is the EventSystem's current selection and usable.
        private void Reconcile()
        {
            if (outline == null) return;
            var es = EventSystem.current;
            bool shouldShow = es != null
                && es.currentSelectedGameObject == gameObject
                && isActiveAndEnabled
                && selectable != null && selectable.IsInteractable();
            outline.Show(shouldShow);
        }

        private void OnEnable()
        {
            // The guard stops a second entry if OnEnable runs twice without OnDisable.
            if (!all.Contains(this)) all.Add(this);
            // Hides any stale outline first. Refresh then shows it again if this is still the
            // selection.
            if (outline != null) outline.Show(false);
            Refresh();
        }

        private void OnDisable()
        {
            all.Remove(this);
            if (outline != null) outline.Show(false);
        }

        private void Update()
        {
            // Per-frame checks catch changes that raise no select event, such as interactable
            // turning false.
            Reconcile();
        }

        public void OnSelect(BaseEventData eventData)
        {
            Reconcile();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            if (outline != null) outline.Show(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Pull selection onto the hovered widget.
            if (selectable == null || !selectable.IsInteractable()) return;
            if (EventSystem.current == null) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    /// <summary>
    /// Selection outline for a widget: an outer keyline frame with a light
    /// frame inside it, both built from four images each. While shown, the
    /// alpha pulses between the configured minimum and maximum and is
    /// scaled by the screen transition.
    /// </summary>
    public sealed class UiSelectionOutline : MonoBehaviour
    {
        private Image[] light;
        private Image[] keyline;
        private float shownAt;
        private bool visible;
        private RectTransform host;
        private RectTransform self;
        private UiWorldAnchor anchor;
        private RectTransform canvasRect;

        public bool Visible { get { return visible; } }

        public static UiSelectionOutline Create(RectTransform hostRect)
        {
            var rt = UiKit.NewRect("SelectionOutline", hostRect);
            UiKit.Stretch(rt);
            // Keeps a layout group on the host from treating the outline as a child to arrange.
            rt.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;

            var outline = rt.gameObject.AddComponent<UiSelectionOutline>();
            outline.host = hostRect;
            outline.self = rt;
            var settings = UiSettings.Instance;
            // The keyline forms the outer edge; the light frame sits one
            // keyline breadth inside it.
            outline.keyline = BuildFrame(
                rt, "Keyline", PaletteRole.SelectionOutlineKeyline,
                0f, settings.selectionKeylineThickness);
            outline.light = BuildFrame(rt, "Edge", PaletteRole.SelectionOutline,
                settings.selectionKeylineThickness, settings.selectionOutlineThickness);

            // Starts hidden, which matches visible being false.
            rt.gameObject.SetActive(false);
            return outline;
        }

        private static Image[] BuildFrame(RectTransform parent, string prefix,
                                          PaletteRole role, float inset, float th)
        {
            var bars = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                var img = UiKit.NewImage(prefix + i, parent, role, false);
                var rt = img.rectTransform;
                if (i < 2)
                {
                    float pivotY = i == 0 ? 1f : 0f;
                    // The first two bars are top (i 0) and bottom (i 1). dir moves each bar inward
                    // by the inset, away from its own edge.
                    float dir = i == 0 ? -1f : 1f;
                    rt.anchorMin = new Vector2(0f, pivotY);
                    rt.anchorMax = new Vector2(1f, pivotY);
                    rt.pivot = new Vector2(0.5f, pivotY);
                    // Top and bottom bars span the full width less the inset on each side. The
                    // side bars are the ones trimmed, so each corner is drawn once.
                    rt.sizeDelta = new Vector2(-2f * inset, th);
                    rt.anchoredPosition = new Vector2(0f, dir * inset);
                }
                else
                {
                    float pivotX = i == 2 ? 0f : 1f;
                    float dir = i == 2 ? 1f : -1f;
                    rt.anchorMin = new Vector2(pivotX, 0f);
                    rt.anchorMax = new Vector2(pivotX, 1f);
                    rt.pivot = new Vector2(pivotX, 0.5f);
                    // Side bars are shortened by inset plus thickness at each end, so they fit
                    // between the top and bottom bars without overlapping. Overlapping corners
                    // would stack alpha. For example, with inset 2 and thickness 3 on a 40-high
                    // host, a side bar is 30 high.
                    rt.sizeDelta = new Vector2(th, -2f * (inset + th));
                    rt.anchoredPosition = new Vector2(dir * inset, 0f);
                }
                bars[i] = img;
            }
            return bars;
        }

        public void Show(bool show)
        {
            // Repeated Show(true) calls from the per-frame Reconcile return here. Without this
            // check, shownAt would reset every frame and the pulse would never move.
            if (show == visible) return;
            visible = show;
            if (show)
            {
                shownAt = Time.unscaledTime;
                Layout();
                ApplyAlpha();
            }
            // Activation comes after Layout and ApplyAlpha, so the first rendered frame is already
            // placed and tinted. While the outline is inactive its LateUpdate does not run.
            gameObject.SetActive(show);
        }

        /// <summary>
        /// Restart the pulse at the given phase (seconds into the loop).
        /// </summary>
        public void SetPhase(float seconds)
        {
            // Moving shownAt back makes the elapsed time equal seconds. The loop then continues as
            // if it had been shown that long ago.
            shownAt = Time.unscaledTime - seconds;
        }

        public float CurrentAlpha
        {
            get
            {
                var settings = UiSettings.Instance;
                // The floor keeps the division away from zero or a negative period.
                float period = Mathf.Max(0.05f, settings.selectionPulsePeriod);
                // The cosine is 1 at shownAt, so a freshly shown outline starts at
                // selectionAlphaMax. For example, with a 1 s period it reaches the minimum at 0.5
                // s and is back at the maximum at 1 s.
                float phase = Mathf.Cos((Time.unscaledTime - shownAt) / period * 2f * Mathf.PI);
                float t = 0.5f + 0.5f * phase;
                return Mathf.Lerp(settings.selectionAlphaMin, settings.selectionAlphaMax, t);
            }
        }

        /// <summary>
        /// The pulse scaled by the screen transition fade.
        /// </summary>
        public float EffectiveAlpha { get { return CurrentAlpha * ScreenTransition.Multiplier; } }

        /// <summary>
        /// Screen rect of the light frame's inner boundary.
        /// </summary>
        public Rect InnerScreenRect()
        {
            var top = new Vector3[4];
            var bottom = new Vector3[4];
            var left = new Vector3[4];
            var right = new Vector3[4];
            light[0].rectTransform.GetWorldCorners(top);
            light[1].rectTransform.GetWorldCorners(bottom);
            light[2].rectTransform.GetWorldCorners(left);
            light[3].rectTransform.GetWorldCorners(right);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. The inner box
            // therefore takes the left bar's right edge (left[2]), the bottom bar's top
            // (bottom[1]), the right bar's left edge (right[0]) and the top bar's bottom (top[0]).
            // On a screen-space overlay canvas, world units are screen pixels.
            return Rect.MinMaxRect(left[2].x, bottom[1].y, right[0].x, top[0].y);
        }

        private void Layout()
        {
            var s = UiSettings.Instance;
            // The frames extend outward by padding plus both thicknesses. For example, padding 4,
            // edge 3 and keyline 2 give pad 9.
            float pad = s.selectionOutlinePadding + s.selectionOutlineThickness + s.selectionKeylineThickness;

            if (anchor == null) anchor = host.GetComponent<UiWorldAnchor>();

            // With a world anchor the outline hugs the anchor's art-local
            // rect, placed relative to the host. Anything without an anchor
            // keeps the host rect.
            if (anchor != null && anchor.TryGetArtLocalRect(out var cellMin, out var cellMax) && CanvasRect() != null)
            {
                var hostPivot = (Vector2)canvasRect.InverseTransformPoint(host.position);
                self.anchorMin = self.anchorMax = new Vector2(0.5f, 0.5f);
                self.pivot = new Vector2(0.5f, 0.5f);
                // The art rect plus pad on every side. For example, a 100×40 cell with pad 9 gives
                // 118×58.
                self.sizeDelta = cellMax - cellMin + Vector2.one * (2f * pad);
                // Cell centre and host position are both in root-canvas space, so their difference
                // places the outline relative to the host.
                self.anchoredPosition = (cellMin + cellMax) * 0.5f - hostPivot;
                return;
            }

            UiKit.Stretch(self);
            // Negative offsetMin and positive offsetMax grow the stretched rect outward by pad.
            self.offsetMin = new Vector2(-pad, -pad);
            self.offsetMax = new Vector2(pad, pad);
        }

        private RectTransform CanvasRect()
        {
            if (canvasRect == null)
            {
                var c = GetComponentInParent<Canvas>();
                if (c != null) canvasRect = c.rootCanvas.GetComponent<RectTransform>();
            }
            return canvasRect;
        }

        private void ApplyAlpha()
        {
            float a = EffectiveAlpha;
            var cFrame = UiKit.C(PaletteRole.SelectionOutline);
            cFrame.a *= a;
            for (int i = 0; i < light.Length; i++) light[i].color = cFrame;
            var cLine = UiKit.C(PaletteRole.SelectionOutlineKeyline);
            cLine.a *= a;
            for (int i = 0; i < keyline.Length; i++) keyline[i].color = cLine;
        }

        private void LateUpdate()
        {
            if (visible)
            {
                // Layout runs every frame while shown, so the outline follows a moving host or
                // anchor. Alpha runs every frame so the pulse and fade advance.
                Layout();
                ApplyAlpha();
            }
        }
    }
}
