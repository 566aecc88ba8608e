using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

namespace AgentDestruct
{
    // Shared building blocks for the runtime menu UI. UiKit builds the menus'
    // widgets and layout; this owns the pieces every screen needs.
    internal static class RuntimeUi
    {
        private static bool tmpPrepared;

        // When no TMP Settings resource is imported, installs an empty
        // TMP_Settings object as the singleton and gives it the configured
        // default font asset.
        internal static void PrepareTextMeshPro()
        {
            if (tmpPrepared) return;
            // Set before any work, so a failed attempt is not retried until ResetStatics.
            tmpPrepared = true;

            // A legitimately imported TMP_Settings.asset must win; installing a
            // second singleton over it would clobber the project's resource.
            if (Resources.Load<TMP_Settings>("TMP Settings") != null) return;

            try
            {
                var settings = ScriptableObject.CreateInstance<TMP_Settings>();
                // Kept out of the hierarchy and never saved, so this runtime object is not written
                // into a scene or asset.
                settings.hideFlags = HideFlags.HideAndDontSave;
                // Reflection on TextMeshPro's non-public s_Instance; if that field is not found
                // the method returns with no default font set.
                var field = typeof(TMP_Settings).GetField("s_Instance",
                    BindingFlags.Static | BindingFlags.NonPublic);
                if (field == null) return;
                field.SetValue(null, settings);

                var font = UiSettings.Instance.ResolveFont();
                if (font != null) TMP_Settings.defaultFontAsset = font;
            }
            catch (Exception e)
            {
                // Any failure only logs; callers go on creating text without prepared settings.
                Debug.LogWarning("AgentDestruct: could not prepare TextMeshPro settings (" + e.Message
                    + "). Import the TMP Essential Resources.");
            }
        }

        // Stale static caches must not survive a domain reload with reload
        // disabled.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            tmpPrepared = false;
        }

        // Reference resolution and match mode come from UiSettings.
        internal static Canvas CreateCanvas(string name, int sortingOrder, bool persistent)
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(Canvas),
                typeof(CanvasScaler), typeof(GraphicRaycaster));
            var canvas = go.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            // Among overlay canvases, a higher sortingOrder draws on top.
            canvas.sortingOrder = sortingOrder;

            var settings = UiSettings.Instance;
            var scaler = go.GetComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = settings.referenceResolution;
            scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            // 0 scales by width, 1 by height, and values between blend the two.
            scaler.matchWidthOrHeight = settings.matchWidthOrHeight;

            if (persistent)
            {
                // Survives scene loads, so whoever asked for it must destroy it.
                UnityEngine.Object.DontDestroyOnLoad(go);
            }

            return canvas;
        }

        internal static TextMeshProUGUI CreateText(Transform parent, string name)
        {
            // Runs before AddComponent so TextMeshPro finds a settings instance when the component
            // initialises.
            PrepareTextMeshPro();
            var go = new GameObject(name, typeof(RectTransform));
            // Left inactive until the caller has configured it; the caller
            // activates it.
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            var text = go.AddComponent<TextMeshProUGUI>();

            var font = UiSettings.Instance.ResolveFont();
            if (font != null) text.font = font;
            // Labels must not take raycasts, or they would block clicks meant for the button
            // beneath.
            text.raycastTarget = false;
            text.richText = true;
            // Long text runs past its rect instead of wrapping or being cut off.
            text.textWrappingMode = TextWrappingModes.NoWrap;
            text.overflowMode = TextOverflowModes.Overflow;
            return text;
        }

        internal static Image CreateImage(Transform parent, string name, PaletteRole role)
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer),
                typeof(Image));
            go.transform.SetParent(parent, false);
            var image = go.GetComponent<Image>();
            // Read once; later palette changes do not reach this image.
            image.color = Palette.Instance.Get(role);
            return image;
        }

        internal static Button CreateButton(Transform parent, string name, string label,
            float labelSize, UnityAction onClick)
        {
            var image = CreateImage(parent, name, PaletteRole.ButtonNormal);
            image.raycastTarget = true;

            var button = image.gameObject.AddComponent<Button>();
            button.targetGraphic = image;

            var palette = Palette.Instance;
            var colors = button.colors;
            // Highlighted and selected equal normal, so focus shows through the outline added
            // below rather than a tint.
            colors.normalColor = palette.Get(PaletteRole.ButtonNormal);
            colors.highlightedColor = palette.Get(PaletteRole.ButtonNormal);
            colors.selectedColor = palette.Get(PaletteRole.ButtonNormal);
            colors.pressedColor = palette.Get(PaletteRole.ButtonPressed);
            colors.disabledColor = palette.Get(PaletteRole.ButtonDisabled);
            colors.colorMultiplier = 1f;
            button.colors = colors;

            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }

            // Selection feedback for every button built here.
            button.gameObject.AddComponent<UiSelectableFx>().Init(
                UiSelectionOutline.Create((RectTransform)button.transform), null, false);

            var text = CreateText(image.transform, "Label");
            var rect = text.rectTransform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            text.alignment = TextAlignmentOptions.Center;
            text.fontSize = labelSize;
            text.color = palette.Get(PaletteRole.MenuText);
            text.text = label;
            // Activated only now that every property is final.
            text.gameObject.SetActive(true);
            return button;
        }

        // Guarantees exactly one EventSystem, driven by an Input System UI
        // module wired to the project's actions asset.
        internal static void EnsureEventSystem()
        {
            // Inactive objects are included so disabled extra EventSystems are removed as well.
            var existing = UnityEngine.Object.FindObjectsByType<EventSystem>(FindObjectsInactive.Include);

            // Pick the canonical instance (prefer the current one), then break
            // up every other EventSystem.
            EventSystem primary = null;
            for (var i = 0; i < existing.Length; i++)
            {
                if (existing[i] == null) continue;
                // Takes the first non-null one, replaced by EventSystem.current when that turns up
                // later.
                if (primary == null
                    || (existing[i] == EventSystem.current && primary != EventSystem.current))
                {
                    primary = existing[i];
                }
            }

            for (var i = 0; i < existing.Length; i++)
            {
                if (existing[i] == null || existing[i] == primary) continue;
                // Destroy only takes effect at frame end, so the object is switched off first to
                // stop the doomed components running meanwhile.
                var obj = existing[i].gameObject;
                var wasActive = obj.activeSelf;

                // Deactivate first; an object holding nothing but the
                // EventSystem and its modules is destroyed, otherwise only
                // those components are removed.
                obj.SetActive(false);

                var componentCount = obj.GetComponents<Component>().Length;
                var inputModules = obj.GetComponents<BaseInputModule>().Length;
                // Transform plus EventSystem plus its modules: 3 components with one module passes
                // 3 <= 3 and the object goes; any other component keeps it.
                if (componentCount <= 1 + inputModules + 1)
                {
                    UnityEngine.Object.Destroy(obj);
                }
                else
                {
                    foreach (var module in obj.GetComponents<BaseInputModule>())
                    {
                        UnityEngine.Object.Destroy(module);
                    }
                    UnityEngine.Object.Destroy(existing[i]);
                    // Put back as it was, so the object's remaining components carry on only if
                    // they were running.
                    obj.SetActive(wasActive);
                }
            }

            if (primary == null)
            {
                var go = new GameObject("EventSystem");
                go.SetActive(false);   // module AND EventSystem quiet through OnEnable
                primary = go.AddComponent<EventSystem>();
                AddUiModule(go);
                go.SetActive(true);
                return;
            }

            var primaryObject = primary.gameObject;
            var hasProjectModule =
                primary.GetComponent<InputSystemUIInputModule>() != null;

            // An existing InputSystemUIInputModule is left as configured; only other module types
            // are replaced.
            if (!hasProjectModule)
            {
                // The previous active state is restored, so an inactive primary stays inactive.
                var active = primaryObject.activeSelf;
                primaryObject.SetActive(false);
                foreach (var module in primaryObject.GetComponents<BaseInputModule>())
                {
                    UnityEngine.Object.Destroy(module);
                }
                AddUiModule(primaryObject);
                primaryObject.SetActive(active);
            }
        }

        // Every action is wired from this project's UI map; navigation repeat
        // timing comes from InputSettings.
        private static void AddUiModule(GameObject go)
        {
            var module = go.AddComponent<InputSystemUIInputModule>();
            var asset = GameInput.Asset;
            module.actionsAsset = asset;
            // true makes a missing UI map or action throw instead of returning null.
            var ui = asset.FindActionMap("UI", true);

            module.point = InputActionReference.Create(ui.FindAction("Point", true));
            module.move = InputActionReference.Create(ui.FindAction("Navigate", true));
            module.submit = InputActionReference.Create(ui.FindAction("Submit", true));
            module.cancel = InputActionReference.Create(ui.FindAction("Cancel", true));
            module.leftClick = InputActionReference.Create(ui.FindAction("Click", true));
            module.rightClick = InputActionReference.Create(ui.FindAction("RightClick", true));
            module.middleClick = InputActionReference.Create(ui.FindAction("MiddleClick", true));
            module.scrollWheel = InputActionReference.Create(ui.FindAction("ScrollWheel", true));

            var input = InputSettings.Instance;
            // Delay is seconds before held navigation starts repeating; rate is seconds between
            // repeats.
            module.moveRepeatDelay = input.navRepeatDelay;
            module.moveRepeatRate = input.navRepeatRate;
        }
    }
}
