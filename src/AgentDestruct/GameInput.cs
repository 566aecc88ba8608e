/*
 * Wraps a runtime-built Input System action asset behind static reads for three modes: space
 * battle, station and UI. Every public member first calls EnsureInit, so the first access builds
 * the asset and applies saved binding overrides, whatever the call order. Mode changes enable at
 * most one gameplay map and stamp the frame, which makes press queries return false on that frame.
 * The UI map is enabled once and never disabled here. Tick must run each frame to track the
 * last-used device family; PromptText and GlyphSet turn that family and the effective bindings
 * into prompt strings.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace AgentDestruct
{
    public static class GameInput
    {
        /// <summary>
        /// Paired with an asset null check in EnsureInit, so a destroyed asset (Unity null)
        /// triggers a full rebuild even after initialisation.
        /// </summary>
        private static bool initialised;

        private static InputActionAsset asset;

        /// <summary>
        /// Only one of sbMap and stMap is enabled at a time. uiMap is enabled in EnsureInit and
        /// ApplyMode never disables it, so UI actions stay live in every mode.
        /// </summary>
        private static InputActionMap sbMap;
        private static InputActionMap stMap;
        private static InputActionMap uiMap;

        private static InputAction steer;
        private static InputAction fire;
        private static InputAction sbPause;
        private static InputAction sbSkip;
        private static InputAction move;
        private static InputAction stPause;
        private static InputAction stSkip;
        private static InputAction submit;
        private static InputAction cancel;
        private static InputAction cont;
        private static InputAction navigate;
        private static InputAction uiPause;
        private static InputAction backspace;
        private static InputAction confirm;

        /// <summary>
        /// Starts as None, but EnsureInit sets UI as soon as the asset exists.
        /// </summary>
        private static InputMode mode = InputMode.None;

        /// <summary>
        /// The mode saved by PushUiMode and restored by PopUiMode; only one level is kept.
        /// </summary>
        private static InputMode remembered = InputMode.None;

        private static bool uiPushed;

        /// <summary>
        /// Frame number of the last real mode change; Suppressed compares against it. -1 means no
        /// change has happened yet.
        /// </summary>
        private static int modeChangeFrame = -1;

        private static InputFamily lastFamily = InputFamily.KeyboardMouse;

        private static Gamepad lastGamepad;

        public static InputMode Mode
        {
            get
            {
                EnsureInit();
                return mode;
            }
        }

        /// <summary>
        /// Clears any pending push, so a later PopUiMode is a no-op and does not overwrite this
        /// explicit mode with a stale remembered one.
        /// </summary>
        public static void SetMode(InputMode newMode)
        {
            EnsureInit();
            uiPushed = false;
            ApplyMode(newMode);
        }

        /// <summary>
        /// A second push while already pushed is ignored, so remembered keeps the mode from the
        /// first push rather than UI.
        /// </summary>
        public static void PushUiMode()
        {
            EnsureInit();
            if (uiPushed)
            {
                return;
            }
            remembered = mode;
            uiPushed = true;
            ApplyMode(InputMode.UI);
        }

        public static void PopUiMode()
        {
            EnsureInit();
            if (!uiPushed)
            {
                return;
            }
            uiPushed = false;
            ApplyMode(remembered);
        }

        /// <summary>
        /// Outside SpaceBattle this returns 0. Otherwise it applies a dead zone and rescales the
        /// rest to 0..1. With a dead zone of 0.2, 0.6 gives InverseLerp(0.2, 1, 0.6) = 0.5; -0.1
        /// gives 0. The dead zone is capped at 0.99 so the rescale range is never empty.
        /// </summary>
        public static float Steer
        {
            get
            {
                if (!Ready(InputMode.SpaceBattle))
                {
                    return 0f;
                }
                float v = Mathf.Clamp(steer.ReadValue<float>(), -1f, 1f);
                float dead = Mathf.Clamp(InputSettings.Instance.stickDeadZone, 0f, 0.99f);
                float av = Mathf.Abs(v);
                if (av < dead)
                {
                    return 0f;
                }
                return Mathf.Sign(v) * Mathf.InverseLerp(dead, 1f, av);
            }
        }

        /// <summary>
        /// Suppressed on the mode-change frame so the press that triggered the switch is not also
        /// read as Fire. FireHeld has no such check.
        /// </summary>
        public static bool FirePressedThisFrame =>
            Ready(InputMode.SpaceBattle) && !Suppressed && fire.WasPressedThisFrame();

        public static bool FireHeld => Ready(InputMode.SpaceBattle) && fire.IsPressed();

        /// <summary>
        /// A radial dead zone that keeps the direction and rescales only the length. With raw (0.3,
        /// 0.4), length 0.5, and dead zone 0.2: outMag = InverseLerp(0.2, 1, 0.5) = 0.375, and
        /// scaling by 0.375 / 0.5 gives (0.225, 0.3). Lengths above 1 are capped at 1 first. The
        /// mag &lt;= 0 test prevents a division by zero when the dead zone is 0.
        /// </summary>
        public static Vector2 Move
        {
            get
            {
                if (!Ready(InputMode.Station))
                {
                    return Vector2.zero;
                }
                Vector2 raw = move.ReadValue<Vector2>();
                float mag = raw.magnitude;
                float dead = Mathf.Clamp(InputSettings.Instance.stickDeadZone, 0f, 0.99f);
                if (mag < dead || mag <= 0f)
                {
                    return Vector2.zero;
                }
                float outMag = Mathf.InverseLerp(dead, 1f, Mathf.Min(mag, 1f));
                return raw * (outMag / mag);
            }
        }

        /// <summary>
        /// Per-frame cache for MoveDirection4. dirAxis is the hysteresis state: 0 means no axis, 1
        /// horizontal, 2 vertical.
        /// </summary>
        private static int dirFrame = -1;
        private static Vector2Int dirValue;
        private static int dirAxis;

        /// <summary>
        /// Computed at most once per Time.frameCount, so every caller in a frame sees the same
        /// value and the hysteresis state advances only once per frame.
        /// </summary>
        public static Vector2Int MoveDirection4
        {
            get
            {
                if (!Ready(InputMode.Station))
                {
                    return Vector2Int.zero;
                }
                if (dirFrame != Time.frameCount)
                {
                    dirFrame = Time.frameCount;
                    dirValue = ComputeDirection4();
                }
                return dirValue;
            }
        }

        /// <summary>
        /// Snaps Move to the nearest 45° and returns a unit vector whatever the stick's length. For
        /// example, 30° gives 30/45 = 0.67, which rounds to 1 and becomes 45°, so the result is
        /// about (0.707, 0.707).
        /// </summary>
        public static Vector2 MoveDirection8
        {
            get
            {
                if (!Ready(InputMode.Station))
                {
                    return Vector2.zero;
                }
                Vector2 v = Move;
                if (v.magnitude < InputSettings.Instance.moveDirectionThreshold)
                {
                    return Vector2.zero;
                }
                float step = 45f * Mathf.Deg2Rad;
                float angle = Mathf.Round(Mathf.Atan2(v.y, v.x) / step) * step;
                return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            }
        }

        public static float MoveMagnitude01 => Mathf.Clamp01(Move.magnitude);

        /// <summary>
        /// Ready(None) only forces initialisation. In UI mode this returns false because neither
        /// gameplay map is enabled; UI-side pause goes through UiPausePressedThisFrame.
        /// </summary>
        public static bool PausePressedThisFrame
        {
            get
            {
                if (!Ready(InputMode.None) || Suppressed)
                {
                    return false;
                }
                if (mode == InputMode.SpaceBattle)
                {
                    return sbPause.WasPressedThisFrame();
                }
                return mode == InputMode.Station && stPause.WasPressedThisFrame();
            }
        }

        public static bool SkipIntroPressedThisFrame
        {
            get
            {
                if (!Ready(InputMode.None) || Suppressed)
                {
                    return false;
                }
                if (mode == InputMode.SpaceBattle)
                {
                    return sbSkip.WasPressedThisFrame();
                }
                return mode == InputMode.Station && stSkip.WasPressedThisFrame();
            }
        }

        /// <summary>
        /// These UI reads ignore mode because uiMap is never disabled. They still return false on
        /// the frame the mode changed.
        /// </summary>
        public static bool ContinuePressedThisFrame
        {
            get
            {
                EnsureInit();
                return !Suppressed && cont.WasPressedThisFrame();
            }
        }

        public static bool SubmitPressedThisFrame
        {
            get
            {
                EnsureInit();
                return !Suppressed && submit.WasPressedThisFrame();
            }
        }

        public static bool CancelPressedThisFrame
        {
            get
            {
                EnsureInit();
                return !Suppressed && cancel.WasPressedThisFrame();
            }
        }

        public static bool BackspacePressedThisFrame
        {
            get
            {
                EnsureInit();
                return !Suppressed && backspace.WasPressedThisFrame();
            }
        }

        public static bool ConfirmPressedThisFrame
        {
            get
            {
                EnsureInit();
                return !Suppressed && confirm.WasPressedThisFrame();
            }
        }

        /// <summary>
        /// Counts any connected pad, not just the last one used.
        /// </summary>
        public static bool GamepadConnected
        {
            get
            {
                EnsureInit();
                return Gamepad.all.Count > 0;
            }
        }

        public static InputFamily LastUsedFamily
        {
            get
            {
                EnsureInit();
                return lastFamily;
            }
        }

        /// <summary>
        /// Raised with the new family by SetLastUsed and OnDeviceChange, only when the family
        /// actually changes. ResetStatics clears its subscribers.
        /// </summary>
        public static event Action<InputFamily> LastUsedFamilyChanged;

        /// <summary>
        /// Runs at the start of each play session. It unhooks the device callback and destroys the
        /// previous asset, so state from an earlier session cannot leak in. The action fields are
        /// not cleared here; EnsureInit reassigns all of them.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            if (initialised)
            {
                InputSystem.onDeviceChange -= OnDeviceChange;
                if (asset != null)
                {
                    UnityEngine.Object.Destroy(asset);
                }
            }
            initialised = false;
            asset = null;
            mode = InputMode.None;
            remembered = InputMode.None;
            uiPushed = false;
            modeChangeFrame = -1;
            lastGamepad = null;
            lastFamily = InputFamily.KeyboardMouse;
            dirFrame = -1;
            dirAxis = 0;
            LastUsedFamilyChanged = null;
        }

        /// <summary>
        /// Builds the asset before the first scene loads, so the UI map is already enabled when
        /// scene objects start reading input.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Bootstrap()
        {
            EnsureInit();
        }

        private static void EnsureInit()
        {
            if (initialised && asset != null)
            {
                return;
            }
            // Set before building, so LoadSavedOverrides and the lookups below run with the flag
            // already true.
            initialised = true;

            asset = ControlsAsset.Build();
            // Overrides are applied before the actions are resolved and before any map is enabled.
            LoadSavedOverrides();

            // throwIfNotFound makes a missing map or action fail here instead of producing null
            // fields that would fail later in the getters.
            sbMap = asset.FindActionMap("SpaceBattle", throwIfNotFound: true);
            stMap = asset.FindActionMap("Station", throwIfNotFound: true);
            uiMap = asset.FindActionMap("UI", throwIfNotFound: true);
            steer = sbMap.FindAction("Steer", throwIfNotFound: true);
            fire = sbMap.FindAction("Fire", throwIfNotFound: true);
            sbPause = sbMap.FindAction("Pause", throwIfNotFound: true);
            sbSkip = sbMap.FindAction("SkipIntro", throwIfNotFound: true);
            move = stMap.FindAction("Move", throwIfNotFound: true);
            stPause = stMap.FindAction("Pause", throwIfNotFound: true);
            stSkip = stMap.FindAction("SkipIntro", throwIfNotFound: true);
            submit = uiMap.FindAction("Submit", throwIfNotFound: true);
            cancel = uiMap.FindAction("Cancel", throwIfNotFound: true);
            cont = uiMap.FindAction("Continue", throwIfNotFound: true);
            navigate = uiMap.FindAction("Navigate", throwIfNotFound: true);
            uiPause = uiMap.FindAction("UiPause", throwIfNotFound: true);
            backspace = uiMap.FindAction("Backspace", throwIfNotFound: true);
            confirm = uiMap.FindAction("Confirm", throwIfNotFound: true);

            uiMap.Enable();
            mode = InputMode.UI;

            // With a pad present at startup, prompts start in that pad's family; otherwise the
            // family stays KeyboardMouse.
            if (Gamepad.all.Count > 0)
            {
                lastGamepad = Gamepad.all[0];
                lastFamily = FamilyOf(lastGamepad);
            }

            // Removing before adding keeps exactly one subscription when the asset is rebuilt.
            InputSystem.onDeviceChange -= OnDeviceChange;
            InputSystem.onDeviceChange += OnDeviceChange;

            // The runner is only created in play mode.
            if (Application.isPlaying)
            {
                InputRunner.Ensure();
            }
        }

        /// <summary>
        /// A missing or empty prefs entry leaves the default bindings. If the JSON cannot be
        /// applied, a warning is logged and the key is deleted so the same data is not retried on
        /// the next start.
        /// </summary>
        private static void LoadSavedOverrides()
        {
            string json = PlayerPrefs.GetString(InputBindings.PrefsKey, "");
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            try
            {
                asset.LoadBindingOverridesFromJson(json);
            }
            catch (Exception e)
            {
                Debug.LogWarning("AgentDestruct: ignoring unreadable saved input bindings (" + e.Message + ")");
                PlayerPrefs.DeleteKey(InputBindings.PrefsKey);
            }
        }

        /// <summary>
        /// InputMode.None means "any mode". Any other value must match the current mode exactly.
        /// </summary>
        private static bool Ready(InputMode required)
        {
            EnsureInit();
            return required == InputMode.None || mode == required;
        }

        private static bool Suppressed => Time.frameCount == modeChangeFrame;

        /// <summary>
        /// Setting the current mode again does nothing, so neither the suppression frame nor the
        /// direction hysteresis is reset. UI and None both disable both gameplay maps.
        /// </summary>
        private static void ApplyMode(InputMode newMode)
        {
            if (newMode == mode)
            {
                return;
            }
            mode = newMode;
            modeChangeFrame = Time.frameCount;
            if (newMode == InputMode.SpaceBattle)
            {
                stMap.Disable();
                sbMap.Enable();
            }
            else if (newMode == InputMode.Station)
            {
                sbMap.Disable();
                stMap.Enable();
            }
            else
            {
                sbMap.Disable();
                stMap.Disable();
            }
            // Forces MoveDirection4 to recompute and drops the axis bias from the previous mode.
            dirFrame = -1;
            dirAxis = 0;
        }

        /// <summary>
        /// Below the threshold, the axis choice resets and the result is zero. The first axis goes
        /// to the larger component, with ties going to horizontal. After that, switching axes needs
        /// the other component to lead by moveAxisSwitchMargin. With a margin of 0.1 on the
        /// horizontal axis, (0.5, 0.55) stays (1, 0), while (0.4, 0.6) switches to (0, 1).
        /// </summary>
        private static Vector2Int ComputeDirection4()
        {
            InputSettings s = InputSettings.Instance;
            Vector2 v = Move;
            if (v.magnitude < s.moveDirectionThreshold)
            {
                dirAxis = 0;
                return Vector2Int.zero;
            }
            float ax = Mathf.Abs(v.x);
            float ay = Mathf.Abs(v.y);
            if (dirAxis == 0)
            {
                dirAxis = ax >= ay ? 1 : 2;
            }
            else if (dirAxis == 1 && ay > ax + s.moveAxisSwitchMargin)
            {
                dirAxis = 2;
            }
            else if (dirAxis == 2 && ax > ay + s.moveAxisSwitchMargin)
            {
                dirAxis = 1;
            }
            if (dirAxis == 1)
            {
                return new Vector2Int(v.x > 0f ? 1 : -1, 0);
            }
            return new Vector2Int(0, v.y > 0f ? 1 : -1);
        }

        /// <summary>
        /// Keyboard and mouse are checked before gamepads, so if both are used in one frame a pad
        /// wins. Among several active pads, the last one in Gamepad.all wins.
        /// </summary>
        internal static void Tick()
        {
            EnsureInit();
            InputSettings s = InputSettings.Instance;

            bool kbPressed = false;
            Keyboard kb = Keyboard.current;
            // The anyKey check skips the per-key scan on quiet frames. The scan then ignores
            // modifiers, so pressing Shift or Ctrl alone does not switch prompts to keyboard.
            if (kb != null && kb.anyKey.wasPressedThisFrame)
            {
                var keys = kb.allKeys;
                for (int i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];
                    if (key.wasPressedThisFrame && !IsModifier(key.keyCode))
                    {
                        kbPressed = true;
                        break;
                    }
                }
            }

            Mouse mouse = Mouse.current;
            if (!kbPressed && mouse != null)
            {
                if (mouse.leftButton.wasPressedThisFrame || mouse.rightButton.wasPressedThisFrame
                    || mouse.middleButton.wasPressedThisFrame)
                {
                    kbPressed = true;
                }
                else if (mouse.delta.ReadValue().magnitude >= s.lastUsedMouseMovePixels)
                {
                    kbPressed = true;
                }
            }
            if (kbPressed)
            {
                SetLastUsed(InputFamily.KeyboardMouse, null);
            }

            var pads = Gamepad.all;
            for (int i = 0; i < pads.Count; i++)
            {
                Gamepad pad = pads[i];
                if (pad == null || !pad.wasUpdatedThisFrame)
                {
                    continue;
                }
                if (PadActuated(pad, s.stickDeadZone))
                {
                    SetLastUsed(FamilyOf(pad), pad);
                }
            }
        }

        /// <summary>
        /// Buttons count only on the frame they go down. Sticks count on every updated frame where
        /// either stick's length exceeds the dead zone, so holding a stick keeps the pad current.
        /// </summary>
        private static bool PadActuated(Gamepad pad, float deadZone)
        {
            if (pad.buttonSouth.wasPressedThisFrame || pad.buttonEast.wasPressedThisFrame
                || pad.buttonWest.wasPressedThisFrame || pad.buttonNorth.wasPressedThisFrame)
            {
                return true;
            }
            if (pad.startButton.wasPressedThisFrame || pad.selectButton.wasPressedThisFrame)
            {
                return true;
            }
            if (pad.leftShoulder.wasPressedThisFrame || pad.rightShoulder.wasPressedThisFrame)
            {
                return true;
            }
            if (pad.leftTrigger.wasPressedThisFrame || pad.rightTrigger.wasPressedThisFrame)
            {
                return true;
            }
            if (pad.leftStickButton.wasPressedThisFrame || pad.rightStickButton.wasPressedThisFrame)
            {
                return true;
            }
            if (pad.dpad.up.wasPressedThisFrame || pad.dpad.down.wasPressedThisFrame
                || pad.dpad.left.wasPressedThisFrame || pad.dpad.right.wasPressedThisFrame)
            {
                return true;
            }
            if (pad.leftStick.ReadValue().magnitude > deadZone
                || pad.rightStick.ReadValue().magnitude > deadZone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Key.None is included so it never counts as a real key press.
        /// </summary>
        private static bool IsModifier(Key key)
        {
            return key == Key.LeftShift || key == Key.RightShift ||
                   key == Key.LeftCtrl || key == Key.RightCtrl ||
                   key == Key.LeftAlt || key == Key.RightAlt ||
                   key == Key.LeftMeta || key == Key.RightMeta ||
                   key == Key.ContextMenu || key == Key.None;
        }

        /// <summary>
        /// Pads that match none of the three device types become GenericGamepad, which GamepadLabel
        /// shows with Xbox names.
        /// </summary>
        private static InputFamily FamilyOf(Gamepad pad)
        {
            if (pad is UnityEngine.InputSystem.XInput.XInputController)
            {
                return InputFamily.Xbox;
            }
            if (pad is UnityEngine.InputSystem.DualShock.DualShockGamepad)
            {
                return InputFamily.PlayStation;
            }
            if (pad is UnityEngine.InputSystem.Switch.SwitchProControllerHID)
            {
                return InputFamily.Switch;
            }
            return InputFamily.GenericGamepad;
        }

        /// <summary>
        /// Keyboard use passes a null pad, which leaves lastGamepad unchanged. A different non-null
        /// pad stops rumble before it is replaced. Switching between two pads of the same family
        /// raises no event.
        /// </summary>
        private static void SetLastUsed(InputFamily family, Gamepad pad)
        {
            if (pad != lastGamepad && pad != null)
            {
                Rumble.Stop();
                lastGamepad = pad;
            }
            if (family != lastFamily)
            {
                lastFamily = family;
                var handler = LastUsedFamilyChanged;
                if (handler != null)
                {
                    handler(family);
                }
            }
        }

        /// <summary>
        /// Only the removal or disconnection of the last-used pad matters here. Prompts then fall
        /// back to keyboard/mouse, and the event fires only if the family was something else.
        /// </summary>
        private static void OnDeviceChange(InputDevice device, InputDeviceChange change)
        {
            if (change != InputDeviceChange.Removed && change != InputDeviceChange.Disconnected)
            {
                return;
            }
            var pad = device as Gamepad;
            if (pad == null || pad != lastGamepad)
            {
                return;
            }
            Rumble.Stop();
            lastGamepad = null;
            if (lastFamily != InputFamily.KeyboardMouse)
            {
                lastFamily = InputFamily.KeyboardMouse;
                var handler = LastUsedFamilyChanged;
                if (handler != null)
                {
                    handler(lastFamily);
                }
            }
        }

        internal static InputActionAsset Asset
        {
            get
            {
                EnsureInit();
                return asset;
            }
        }

        internal static Gamepad LastUsedGamepad
        {
            get
            {
                EnsureInit();
                return lastGamepad;
            }
        }

        internal static bool UiPausePressedThisFrame
        {
            get
            {
                EnsureInit();
                return !Suppressed && uiPause.WasPressedThisFrame();
            }
        }

        internal static InputActionMap UiMap
        {
            get
            {
                EnsureInit();
                return uiMap;
            }
        }

        public static string Prompt(GameAction action)
        {
            EnsureInit();
            return PromptText.Build(action, lastFamily);
        }

        /// <summary>
        /// Replaces tokens of the form {ActionName}, matched ordinally and case-sensitively against
        /// each GameAction name. For example, "Press {Fire}" gets the Fire prompt for the current
        /// family. Unknown tokens stay as they are. Text with no '{' returns at once without
        /// initialising input.
        /// </summary>
        public static string ResolvePrompts(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('{') < 0)
            {
                return text;
            }
            EnsureInit();
            string r = text;
            foreach (GameAction a in Enum.GetValues(typeof(GameAction)))
            {
                string key = "{" + a.ToString() + "}";
                if (r.IndexOf(key, StringComparison.Ordinal) >= 0)
                {
                    r = r.Replace(key, PromptText.Build(a, lastFamily));
                }
            }
            return r;
        }
    }

    /// <summary>
    /// Designer-made table of per-family labels and sprites, loaded once from Resources at
    /// AgentDestruct/GlyphSet.
    /// </summary>
    [CreateAssetMenu(menuName = "Agent Destruct/Glyph Set")]
    public sealed class GlyphSet : ScriptableObject
    {
        private static GlyphSet cached;
        /// <summary>
        /// Set even when the load returns null, so a missing asset is not requested again on every
        /// lookup.
        /// </summary>
        private static bool triedLoad;

        internal static GlyphSet Instance
        {
            get
            {
                if (!triedLoad)
                {
                    triedLoad = true;
                    cached = Resources.Load<GlyphSet>("AgentDestruct/GlyphSet");
                }
                return cached;
            }
        }

        /// <summary>
        /// Linear scan where the first match wins. The family must match exactly, while the control
        /// name ignores case. A null result means callers fall back to generated labels.
        /// </summary>
        internal static Entry Find(InputFamily family, string control)
        {
            GlyphSet set = Instance;
            if (set == null || set.entries == null)
            {
                return null;
            }
            for (int i = 0; i < set.entries.Length; i++)
            {
                Entry e = set.entries[i];
                if (e != null && e.family == family
                    && string.Equals(e.control, control, StringComparison.OrdinalIgnoreCase))
                {
                    return e;
                }
            }
            return null;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            cached = null;
            triedLoad = false;
        }

        [Serializable]
        public class Entry
        {
            public InputFamily family;

            /// <summary>
            /// Compared with the path part after the device, as produced by PromptText.ControlName
            /// (for example "dpad/up").
            /// </summary>
            public string control;

            public string label;

            /// <summary>
            /// When set, Wrap emits a rich-text sprite tag instead of a bracketed label.
            /// </summary>
            public string spriteName;

            public Sprite sprite;
        }

        public Entry[] entries = new Entry[0];
    }

    internal static class PromptText
    {
        /// <summary>
        /// Tries three sources in order: a glyph entry's label, the built-in gamepad names, then
        /// the Input System's readable path without the device. For example,
        /// "&lt;Gamepad&gt;/buttonSouth" with PlayStation and no glyph entry gives "Cross".
        /// </summary>
        internal static string LabelForPath(string path, InputFamily family)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            string control = ControlName(path);
            GlyphSet.Entry entry = GlyphSet.Find(family, control);
            if (entry != null && !string.IsNullOrEmpty(entry.label))
            {
                return entry.label;
            }
            if (path.StartsWith("<Gamepad>"))
            {
                string pretty = GamepadLabel(control, family);
                if (pretty != null)
                {
                    return pretty;
                }
            }
            return InputControlPath.ToHumanReadableString(path,
                InputControlPath.HumanReadableStringOptions.OmitDevice, null);
        }

        internal static Sprite GlyphForPath(string path, InputFamily family)
        {
            GlyphSet.Entry entry = GlyphSet.Find(family, ControlName(path));
            return entry != null ? entry.sprite : null;
        }

        /// <summary>
        /// Drops everything up to the first slash, so "&lt;Gamepad&gt;/dpad/up" becomes "dpad/up".
        /// A path with no slash is returned whole.
        /// </summary>
        internal static string ControlName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            int slash = path.IndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        /// <summary>
        /// Prefers a sprite tag when the glyph entry names a sprite; otherwise returns the label in
        /// square brackets.
        /// </summary>
        internal static string Wrap(string path, InputFamily family)
        {
            GlyphSet.Entry entry = GlyphSet.Find(family, ControlName(path));
            if (entry != null && !string.IsNullOrEmpty(entry.spriteName))
            {
                return "<sprite name=\"" + entry.spriteName + "\">";
            }
            return "[" + LabelForPath(path, family) + "]";
        }

        /// <summary>
        /// Generic pads and keyboard/mouse use Xbox names. A null return for unknown controls makes
        /// LabelForPath fall back to the Input System text.
        /// </summary>
        private static string GamepadLabel(string control, InputFamily family)
        {
            if (family == InputFamily.GenericGamepad || family == InputFamily.KeyboardMouse)
            {
                family = InputFamily.Xbox;
            }
            switch (control)
            {
                case "buttonSouth":
                    return family == InputFamily.Xbox ? "A"
                        : family == InputFamily.PlayStation ? "Cross"
                        : family == InputFamily.Switch ? "B" : "South";
                case "buttonEast":
                    return family == InputFamily.Xbox ? "B"
                        : family == InputFamily.PlayStation ? "Circle"
                        : family == InputFamily.Switch ? "A" : "East";
                case "buttonWest":
                    return family == InputFamily.Xbox ? "X"
                        : family == InputFamily.PlayStation ? "Square"
                        : family == InputFamily.Switch ? "Y" : "West";
                case "buttonNorth":
                    return family == InputFamily.Xbox ? "Y"
                        : family == InputFamily.PlayStation ? "Triangle"
                        : family == InputFamily.Switch ? "X" : "North";
                case "start":
                    return family == InputFamily.Xbox ? "Menu"
                        : family == InputFamily.PlayStation ? "Options"
                        : family == InputFamily.Switch ? "+" : "Start";
                case "select":
                    return family == InputFamily.Xbox ? "View"
                        : family == InputFamily.PlayStation ? "Share"
                        : family == InputFamily.Switch ? "-" : "Select";
                case "leftShoulder":
                    return family == InputFamily.Xbox ? "LB"
                        : family == InputFamily.PlayStation ? "L1"
                        : family == InputFamily.Switch ? "L" : "Left Shoulder";
                case "rightShoulder":
                    return family == InputFamily.Xbox ? "RB"
                        : family == InputFamily.PlayStation ? "R1"
                        : family == InputFamily.Switch ? "R" : "Right Shoulder";
                case "leftTrigger":
                    return family == InputFamily.Xbox ? "LT"
                        : family == InputFamily.PlayStation ? "L2"
                        : family == InputFamily.Switch ? "ZL" : "Left Trigger";
                case "rightTrigger":
                    return family == InputFamily.Xbox ? "RT"
                        : family == InputFamily.PlayStation ? "R2"
                        : family == InputFamily.Switch ? "ZR" : "Right Trigger";
                case "leftStick":
                case "leftStick/x":
                    return "Left Stick";
                case "rightStick":
                    return "Right Stick";
                case "leftStickPress":
                    return "Left Stick Click";
                case "rightStickPress":
                    return "Right Stick Click";
                case "dpad":
                    return "D-Pad";
                case "dpad/up":
                    return "D-Pad Up";
                case "dpad/down":
                    return "D-Pad Down";
                case "dpad/left":
                    return "D-Pad Left";
                case "dpad/right":
                    return "D-Pad Right";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gamepad prompts are used for any family other than KeyboardMouse. Keyboard Steer joins
        /// two rows with "/", while keyboard Move joins four rows with no separator. Actions not
        /// listed return "".
        /// </summary>
        internal static string Build(GameAction action, InputFamily family)
        {
            bool gamepad = family != InputFamily.KeyboardMouse;
            switch (action)
            {
                case GameAction.Steer:
                    if (gamepad)
                    {
                        return Wrap("<Gamepad>/leftStick", family);
                    }
                    return RowPath("SpaceBattle/SteerLeft/KeyboardMouse", "<Keyboard>/a", family)
                        + "/" + RowPath("SpaceBattle/SteerRight/KeyboardMouse", "<Keyboard>/d", family);
                case GameAction.Fire:
                    return RowPath(gamepad ? "SpaceBattle/Fire/Gamepad" : "SpaceBattle/Fire/KeyboardMouse",
                        gamepad ? "<Gamepad>/buttonSouth" : "<Keyboard>/space", family);
                case GameAction.Move:
                    if (gamepad)
                    {
                        return Wrap("<Gamepad>/leftStick", family);
                    }
                    return RowPath("Station/MoveUp/KeyboardMouse", "<Keyboard>/w", family)
                        + RowPath("Station/MoveLeft/KeyboardMouse", "<Keyboard>/a", family)
                        + RowPath("Station/MoveDown/KeyboardMouse", "<Keyboard>/s", family)
                        + RowPath("Station/MoveRight/KeyboardMouse", "<Keyboard>/d", family);
                case GameAction.Pause:
                    return RowPath(gamepad ? "SpaceBattle/Pause/Gamepad" : "SpaceBattle/Pause/KeyboardMouse",
                        gamepad ? "<Gamepad>/start" : "<Keyboard>/escape", family);
                case GameAction.SkipIntro:
                    return Wrap(gamepad ? "<Gamepad>/buttonSouth" : "<Keyboard>/space", family);
                case GameAction.Continue:
                    return gamepad ? "[Any Button]" : "[Any Key]";
                case GameAction.Submit:
                    return Wrap(gamepad ? "<Gamepad>/buttonSouth" : "<Keyboard>/enter", family);
                case GameAction.Cancel:
                    return Wrap(gamepad ? "<Gamepad>/buttonEast" : "<Keyboard>/escape", family);
                case GameAction.Navigate:
                    return gamepad ? Wrap("<Gamepad>/dpad", family) : "[W/A/S/D]";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Uses the row's effective path from InputBindings, falling back to fallbackPath when that
        /// is empty, then formats it with Wrap.
        /// </summary>
        private static string RowPath(string rowId, string fallbackPath, InputFamily family)
        {
            string p = InputBindings.EffectivePathForRow(rowId);
            return Wrap(string.IsNullOrEmpty(p) ? fallbackPath : p, family);
        }
    }
}
