using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AgentDestruct
{
    /// <summary>
    /// One TextMeshPro element per HudSlot, shared by whoever acquires the slot. It holds text,
    /// flash and fade state and pushes them to TMP only when something changed.
    /// </summary>
    public sealed class HudText : MonoBehaviour
    {
        /// <summary>
        /// Keyed by slot. An entry can be a destroyed Unity object, which compares equal to null,
        /// so Acquire checks for that and recreates it.
        /// </summary>
        private static readonly Dictionary<HudSlot, HudText> slots = new Dictionary<HudSlot, HudText>();
        /// <summary>
        /// Makes sure the two static event subscriptions are added once however many slots are
        /// created. It is reset together with the registry.
        /// </summary>
        private static bool subscribed;

        private HudSlot slot;
        private Component owner;
        /// <summary>
        /// Separates "acquired with a null owner", which is never auto-released, from "owner was
        /// set and has since been destroyed", which Update releases.
        /// </summary>
        private bool hasOwner;
        private bool released;
        private TextMeshProUGUI tmp;
        private RectTransform rect;
        private string text = "";
        private bool visible = true;
        private bool outlined;
        private bool colorOverridden;
        private PaletteRole colorRole;
        private float sizeScale = 1f;
        private bool dirty = true;

        // Change detection: the last fully-resolved string and enabled state
        // pushed to TMP — glyph lookups and TMP mesh rebuilds only run when
        // one of these actually changes.
        private string shownRaw;
        private bool shownEnabled;

        // Flash state.
        private bool flashing;
        private string flashText = "";
        private float flashInterval;
        private float flashDuration;
        private float flashElapsed;
        private float flashTimer;
        private bool flashOn;

        // Optional timed fade of the shown text (FadeOut).
        private bool fading;
        private float fadeSeconds;
        private float fadeElapsed;

        /// <summary>
        /// The canvas text element for a slot. The same element is returned on later
        /// calls, so readouts do not replace text while they are changing. Call
        /// <see cref="Release"/> before leaving a screen or mode.
        /// </summary>
        public static HudText Acquire(HudSlot slot, Component owner)
        {
            HudText hudText;
            // Recreate when the slot was never made or its object has been destroyed.
            if (!slots.TryGetValue(slot, out hudText) || hudText == null)
            {
                hudText = Create(slot);
                slots[slot] = hudText;
            }
            else if (!hudText.released && hudText.hasOwner && hudText.owner != null
                && hudText.owner == owner)
            {
                // The same live owner re-acquiring keeps its current text, flash and fade instead
                // of being reset.
                return hudText;
            }
            // A new or different owner, or a released slot, starts from a clean state with layout
            // reapplied.
            hudText.Rebind(owner);
            return hudText;
        }

        private static HudText Create(HudSlot slot)
        {
            TextMeshProUGUI tmp = RuntimeUi.CreateText(HudCanvas.Root, "Hud_" + slot);
            HudText hudText = tmp.gameObject.AddComponent<HudText>();
            hudText.slot = slot;
            hudText.tmp = tmp;
            hudText.rect = tmp.rectTransform;
            ContentSizeFitter fitter = tmp.gameObject.AddComponent<ContentSizeFitter>();
            fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            // Enabled only while a scene owns and shows it, so an unused slot costs
            // nothing per frame.
            tmp.enabled = false;
            // Keep the element active so its Update still runs and can release it
            // once its owner is gone.
            tmp.gameObject.SetActive(true);

            if (!subscribed)
            {
                subscribed = true;
                // Static handlers, so every slot is marked dirty when prompts could resolve
                // differently.
                GameInput.LastUsedFamilyChanged += OnFamilyChanged;
                InputBindings.Changed += MarkAllDirty;
            }
            return hudText;
        }

        private static void OnFamilyChanged(InputFamily family)
        {
            MarkAllDirty();
        }

        private static void MarkAllDirty()
        {
            foreach (KeyValuePair<HudSlot, HudText> entry in slots)
            {
                if (entry.Value != null)
                {
                    entry.Value.dirty = true;
                }
            }
        }

        private void Rebind(Component newOwner)
        {
            owner = newOwner;
            hasOwner = newOwner != null;
            released = false;
            text = "";
            visible = true;
            colorOverridden = false;
            sizeScale = 1f;
            flashing = false;
            ResetFade();
            ApplyLayout();
            // Clear whatever a previous screen left in the shared slot so old text
            // can't flash before the owner writes its first value.
            dirty = true;
            Refresh();
        }

        public string Text
        {
            get { return text; }
            set
            {
                flashing = false;
                // Null becomes empty so the blank check and change detection never see null.
                text = value ?? "";
                ResetFade();
                dirty = true;
            }
        }

        /// <summary>
        /// Fade the slot's canvas renderer from opaque to transparent over
        /// <paramref name="seconds"/>. A new <see cref="Text"/> value restores
        /// full opacity.
        /// </summary>
        public void FadeOut(float seconds)
        {
            fading = true;
            // Floored at 0.01 s so the fade division in Update can never be by zero.
            fadeSeconds = Mathf.Max(0.01f, seconds);
            fadeElapsed = 0f;
        }

        private void ResetFade()
        {
            fading = false;
            if (tmp != null)
            {
                tmp.canvasRenderer.SetAlpha(1f);
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                dirty = true;
            }
        }

        public void SetColor(PaletteRole role)
        {
            colorOverridden = true;
            colorRole = role;
            dirty = true;
        }
        public void SetSizeScale(float multiplier)
        {
            sizeScale = multiplier;
            dirty = true;
        }

        /// <summary>
        /// Blink <paramref name="text"/> in this slot at the given interval until
        /// <paramref name="duration"/> elapses, then clear. Used for countdowns;
        /// duration 0 flashes until <see cref="StopFlash"/> or a direct write.
        /// </summary>
        public void StartFlash(string text, float interval, float duration)
        {
            flashText = text ?? "";
            // Interval floored at 0.01 s so the toggle loop always consumes time. A duration of 0
            // or less means no end.
            flashInterval = Mathf.Max(0.01f, interval);
            flashDuration = Mathf.Max(0f, duration);
            flashElapsed = 0f;
            flashTimer = 0f;
            flashOn = true;
            flashing = true;
            dirty = true;
        }

        public void StopFlash()
        {
            if (!flashing)
            {
                return;
            }
            flashing = false;
            // Clears Text as well, so the slot hides instead of falling back to whatever Text held
            // before the flash.
            text = "";
            dirty = true;
        }

        public void Release()
        {
            flashing = false;
            text = "";
            owner = null;
            hasOwner = false;
            released = true;
            dirty = true;
            Refresh();
        }

        private void Update()
        {
            // A destroyed owner compares equal to null here, which releases the slot without the
            // owner having to call Release.
            if (hasOwner && owner == null)
            {
                Release();
                return;
            }
            if (flashing)
            {
                float dt = Time.deltaTime;
                flashTimer += dt;
                int guard = 0;
                // At most 8 toggles per frame. For example, interval 0.1 s and a 0.35 s frame
                // toggle 3 times and leave 0.05 s on the timer.
                while (flashTimer >= flashInterval && guard++ < 8)
                {
                    flashTimer -= flashInterval;
                    flashOn = !flashOn;
                    dirty = true;
                }
                flashElapsed += dt;
                if (flashDuration > 0f && flashElapsed >= flashDuration)
                {
                    flashing = false;
                    text = "";
                    dirty = true;
                }
            }
            Refresh();
            // Runs after Refresh so a new Text/FadeOut resets the fade this frame.
            if (fading && tmp != null)
            {
                fadeElapsed += Time.deltaTime;
                tmp.canvasRenderer.SetAlpha(
                    1f - Mathf.Clamp01(fadeElapsed / fadeSeconds));
            }
        }

        /// <summary>
        /// Without an owner the slot shows regardless. With one, the owner's object must be active
        /// in the hierarchy, so deactivating it hides the text without releasing the slot.
        /// </summary>
        private bool OwnerActive
        {
            get { return !hasOwner || (owner != null && owner.gameObject.activeInHierarchy); }
        }

        private static bool IsBlank(string s)
        {
            // Whitespace-only text counts as blank and disables the element.
            return string.IsNullOrEmpty(s) || s.Trim().Length == 0;
        }

        private void Refresh()
        {
            if (tmp == null)
            {
                return;
            }
            // While flashing, the flash text replaces Text entirely and the off phase shows
            // nothing.
            string raw = flashing ? (flashOn ? flashText : "") : text;
            bool enabled = !released && visible && OwnerActive && !IsBlank(raw);
            // OwnerActive can change without setting dirty, so the enabled state is compared as
            // well.
            if (!dirty && enabled == shownEnabled && raw == shownRaw)
            {
                return;
            }
            dirty = false;
            shownRaw = raw;
            shownEnabled = enabled;
            if (tmp.enabled != enabled)
            {
                tmp.enabled = enabled;
            }
            // Text, colour and size are only written while enabled. Re-enabling differs from
            // shownEnabled, so they are written then.
            if (!enabled)
            {
                return;
            }
            // Prompt resolution follows input-family and binding changes, which
            // mark every slot dirty.
            UiSettings.Slot tuning = UiSettings.Instance.FindSlot(slot);
            tmp.text = GameInput.ResolvePrompts(raw);
            tmp.color = Palette.Instance.Get(colorOverridden ? colorRole : tuning.color);
            // For example, a tuned size of 36 with scale 1.5 gives 54.
            tmp.fontSize = tuning.fontSize * sizeScale;
        }

        /// <summary>
        /// Position and style from UiSettings: anchored at a layout corner by
        /// safeMargin plus the slot offset, aligned by the slot pivot, outlined by
        /// its outline width. Reapplied on every rebind.
        /// </summary>
        private void ApplyLayout()
        {
            UiSettings ui = UiSettings.Instance;
            UiSettings.Slot tuning = ui.FindSlot(slot);
            float margin = ui.safeMargin;
            Vector2 corner = Vector2.zero;
            // Only an anchor component exactly at 0 or 1 gets the safe margin, pushed inward; a
            // centred axis gets none. Anchor (1, 0) with margin 20 gives corner (-20, 20).
            if (Mathf.Approximately(tuning.anchor.x, 0f))
            {
                corner.x = margin;
            }
            else if (Mathf.Approximately(tuning.anchor.x, 1f))
            {
                corner.x = -margin;
            }
            if (Mathf.Approximately(tuning.anchor.y, 0f))
            {
                corner.y = margin;
            }
            else if (Mathf.Approximately(tuning.anchor.y, 1f))
            {
                corner.y = -margin;
            }
            rect.anchorMin = tuning.anchor;
            rect.anchorMax = tuning.anchor;
            rect.pivot = tuning.pivot;
            rect.anchoredPosition = tuning.offset + corner;
            tmp.alignment = tuning.alignment;

            // Outline clamped to 0..1, with face dilation at half of it. An outline of 0.4 gives
            // width 0.4 and dilation 0.2.
            float outlineWidth = Mathf.Clamp01(tuning.outline);
            if (outlineWidth > 0f || outlined)
            {
                // Once an outline has been applied, keep updating it even at 0 so a
                // previous outline and face dilation are cleared.
                outlined = outlineWidth > 0f;
                tmp.outlineColor = Palette.Instance.Get(PaletteRole.HudShadow);
                tmp.outlineWidth = outlineWidth;
                tmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, outlineWidth * 0.5f);
            }
        }

        /// <summary>
        /// Runs before scene load, so a play session without domain reload starts with no stale
        /// slots and resubscribes.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            slots.Clear();
            subscribed = false;
        }
    }
}
