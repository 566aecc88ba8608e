/*
 * Builds the rebinding model from the row definitions in ControlsAsset, runs interactive rebinding
 * through the Unity Input System, resolves collisions between rows and saves the resulting
 * overrides to PlayerPrefs. EnsureBuilt fills rows and defsById once, and RefreshRows rewrites
 * each row's display text and glyph from the current effective paths. BeginRebind disables the
 * affected gameplay maps, keeps the row and callbacks in static fields and starts the capture.
 * OnRebindComplete or OnRebindCancel then pass through FinishOperation, which re-enables those
 * maps and clears that state. InputRunner is a hidden object kept across scene loads that ticks
 * GameInput, Rumble and ScreenTransition every frame and stops rumble on focus loss or disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace AgentDestruct
{
    /// <summary>
    /// One row of a rebinding surface — the model a screen renders a list from.
    /// Rows are built from the row definitions in <c>ControlsAsset</c>.
    /// </summary>
    public sealed class RebindRow
    {
        /// <summary>Stable identity of the row.</summary>
        public string Id;
        public string Label;
        public GameAction Action;
        public BindingScheme Scheme;
        /// <summary>Text currently produced for this row (per-row, family-specific).</summary>
        public string CurrentDisplay;
        /// <summary>Glyph for the current value, where the active family has one.</summary>
        public Sprite CurrentGlyph;
    }

    /// <summary>
    /// Owns user rebinding and the overrides stored in PlayerPrefs.
    ///
    /// A rebind that lands on a control another row of the same scheme uses swaps
    /// the two, so no input is ever produced by two rows. A rebind onto a control
    /// held by a fixed, non-rebindable action is refused. Rows with several
    /// targets rebind all of them together, so the label always shows the path
    /// gameplay actually uses.
    /// </summary>
    public static class InputBindings
    {
        /// <summary>
        /// Key of the JSON produced by SaveBindingOverridesAsJson; Persist writes it and
        /// ResetToDefaults deletes it.
        /// </summary>
        public const string PrefsKey = "InputBindingOverrides";

        /// <summary>
        /// RebindRow objects are created once in EnsureBuilt and then updated in place by
        /// RefreshRows, so a screen that keeps references to them sees fresh labels.
        /// </summary>
        private static readonly List<RebindRow> rows = new List<RebindRow>();
        /// <summary>
        /// Keyed by RowDef.id; if two definitions share an id, the later one wins here while both
        /// rows stay in the list.
        /// </summary>
        private static readonly Dictionary<string, ControlsAsset.RowDef> defsById =
            new Dictionary<string, ControlsAsset.RowDef>();
        private static bool built;

        /// <summary>
        /// Non-null exactly while a capture is in flight; FinishOperation disposes it and sets it
        /// back to null.
        /// </summary>
        private static InputActionRebindingExtensions.RebindingOperation operation;
        private static RebindRow activeRow;
        private static Action<RebindRow> activeComplete;
        private static Action activeCancel;
        /// <summary>
        /// Only maps this capture actually disabled, so FinishOperation re-enables those and leaves
        /// alone any map that was already off.
        /// </summary>
        private static List<InputActionMap> disabledMaps = new List<InputActionMap>();

        /// <summary>
        /// Cleared when a capture starts and on reset, then set by OnRebindComplete to the swap or
        /// refusal message; a cancelled capture leaves it empty.
        /// </summary>
        private static string lastNotice = "";

        /// <summary>
        /// Raised after a completed rebind and after a reset, but not after a cancel.
        /// </summary>
        public static event Action Changed;

        /// <summary>The rebindable surface, in definition order.</summary>
        public static IReadOnlyList<RebindRow> Rows
        {
            // Every read refreshes the labels from the current effective paths and display family,
            // so a screen that reads this after a device switch gets current text without
            // listening for an event.
            get
            {
                EnsureBuilt();
                RefreshRows();
                return rows;
            }
        }

        public static bool IsRebinding
        {
            get { return operation != null; }
        }

        /// <summary>Result of the most recent rebind, for the Controls screen's readout.</summary>
        public static string LastNotice
        {
            get { return lastNotice; }
        }

        /// <summary>
        /// Capture the next input for <paramref name="row"/>.
        ///
        /// The gameplay maps of the row's targets are disabled for the duration
        /// (UI stays enabled), so the captured press does not also act in game.
        /// Gamepad cancels through Select, keyboard through Escape.
        /// </summary>
        public static void BeginRebind(RebindRow row, Action<RebindRow> onComplete, Action onCancel)
        {
            EnsureBuilt();
            // A null row, an unknown id or a missing binding all run onCancel synchronously, so
            // callers handle them like a user cancel.
            if (row == null)
            {
                if (onCancel != null)
                {
                    onCancel();
                }
                return;
            }
            ControlsAsset.RowDef def;
            // The fallback to an empty string avoids passing a null key, which
            // Dictionary.TryGetValue rejects with an exception.
            if (!defsById.TryGetValue(row.Id ?? "", out def))
            {
                if (onCancel != null)
                {
                    onCancel();
                }
                return;
            }
            // Starting a new capture ends the old one first, running its cancel path and
            // re-enabling its maps before the new state is stored.
            if (IsRebinding)
            {
                CancelRebind();
            }

            // Only the first target is captured interactively; the remaining targets are brought
            // into line afterwards by SyncMirrors. Every definition therefore needs at least one
            // target.
            ControlsAsset.Target primary = def.targets[0];
            InputAction action = FindAction(primary);
            int bindingIndex = action == null
                ? -1
                : ControlsAsset.BindingIndex(action, primary.bindingId);
            if (action == null || bindingIndex < 0)
            {
                if (onCancel != null)
                {
                    onCancel();
                }
                return;
            }

            // Cleared so a capture that ends in a cancel leaves no message from an earlier rebind.
            lastNotice = "";
            activeRow = row;
            activeComplete = onComplete;
            activeCancel = onCancel;
            // Taken before the capture overwrites the binding; the completion closure uses it to
            // detect a change and as the path given to a displaced row or restored on refusal.
            string previousPath = action.bindings[bindingIndex].effectivePath;

            disabledMaps.Clear();
            for (int i = 0; i < def.targets.Count; i++)
            {
                InputAction target = FindAction(def.targets[i]);
                // Skips the UI map, skips maps that are already disabled, and records each map
                // once, even when several targets share it.
                if (target != null
                    && target.actionMap != null
                    && target.actionMap.name != "UI"
                    && target.actionMap.enabled
                    && !disabledMaps.Contains(target.actionMap))
                {
                    target.actionMap.Disable();
                    disabledMaps.Add(target.actionMap);
                }
            }

            // Accepts only button-type controls. The timeout is the larger of the two settings: 8
            // and 0.5 give 8, while a configured 0.2 is raised to 0.5.
            var builder = action.PerformInteractiveRebinding(bindingIndex)
                .WithExpectedControlType("Button")
                .WithTimeout(Mathf.Max(InputSettings.Instance.rebindTimeoutMinSeconds,
                    InputSettings.Instance.rebindTimeoutSeconds));

            if (def.scheme == BindingScheme.Gamepad)
            {
                // Sticks and Select can never be captured, and Select doubles as the cancel
                // control.
                builder.WithControlsHavingToMatchPath("<Gamepad>")
                    .WithControlsExcluding("<Gamepad>/leftStick")
                    .WithControlsExcluding("<Gamepad>/rightStick")
                    .WithControlsExcluding("<Gamepad>/select")
                    .WithCancelingThrough("<Gamepad>/select");
            }
            else
            {
                // Mouse position, delta and scroll are excluded so moving the mouse can never be
                // captured.
                builder.WithControlsHavingToMatchPath("<Keyboard>")
                    .WithControlsExcluding("<Mouse>/position")
                    .WithControlsExcluding("<Mouse>/delta")
                    .WithControlsExcluding("<Mouse>/scroll")
                    .WithCancelingThrough("<Keyboard>/escape");
                if (def.allowMouseButtons)
                {
                    // Each call adds one more accepted path alongside the keyboard, so only these
                    // three mouse buttons become eligible.
                    builder.WithControlsHavingToMatchPath("<Mouse>/leftButton")
                        .WithControlsHavingToMatchPath("<Mouse>/rightButton")
                        .WithControlsHavingToMatchPath("<Mouse>/middleButton");
                }
            }

            // Both handlers ignore the operation argument and work from the static row state; def
            // and previousPath reach completion through the closure.
            builder.OnComplete(o => OnRebindComplete(def, previousPath))
                .OnCancel(o => OnRebindCancel());
            // Stored before Start so IsRebinding already reports true for the whole capture.
            operation = builder;
            builder.Start();
        }

        /// <summary>Cancel an in-flight capture. Safe when idle.</summary>
        public static void CancelRebind()
        {
            // When no capture is running, this returns without doing anything and no callback
            // fires.
            if (operation == null)
            {
                return;
            }
            operation.Cancel();
            // Callbacks normally clear everything already; this backstops a cancel
            // that fires no callback at all.
            if (operation != null)
            {
                FinishOperation();
            }
        }

        /// <summary>
        /// Clear every override and restore the shipped defaults, both in the
        /// session and in PlayerPrefs.
        /// </summary>
        public static void ResetToDefaults()
        {
            // Cancelling first re-enables any maps the capture disabled and runs the caller's
            // cancel callback before the bindings are reset.
            if (IsRebinding)
            {
                CancelRebind();
            }
            // Removes overrides from every action in the asset, not only from those behind
            // rebindable rows.
            GameInput.Asset.RemoveAllBindingOverrides();
            PlayerPrefs.DeleteKey(PrefsKey);
            PlayerPrefs.Save();
            lastNotice = "";
            // Rows are refreshed before Changed fires, so listeners read the restored labels.
            RefreshRows();
            RaiseChanged();
        }

        /// <summary>Effective path of a row's current value, or null.</summary>
        internal static string EffectivePathForRow(string rowId)
        {
            EnsureBuilt();
            ControlsAsset.RowDef def;
            // An unknown id gives null; rowId itself must not be null.
            if (!defsById.TryGetValue(rowId, out def))
            {
                return null;
            }
            // A row's value is its first target's binding; the other targets mirror it.
            InputAction action = FindAction(def.targets[0]);
            int bindingIndex = action == null
                ? -1
                : ControlsAsset.BindingIndex(action, def.targets[0].bindingId);
            return bindingIndex < 0 ? null : action.bindings[bindingIndex].effectivePath;
        }

        private static void EnsureBuilt()
        {
            if (built)
            {
                return;
            }
            InputActionAsset asset = GameInput.Asset;
            // Set before the loop because the RefreshRows call below needs it, and because
            // RefreshRows reaches EffectivePathForRow, which calls back into EnsureBuilt and must
            // return at once.
            built = true;
            rows.Clear();
            defsById.Clear();
            IReadOnlyList<ControlsAsset.RowDef> defs = ControlsAsset.RowDefs;
            for (int i = 0; i < defs.Count; i++)
            {
                ControlsAsset.RowDef d = defs[i];
                RebindRow row = new RebindRow();
                row.Id = d.id;
                row.Label = d.label;
                row.Action = d.action;
                row.Scheme = d.scheme;
                rows.Add(row);
                defsById[d.id] = d;
            }
            RefreshRows();
        }

        private static InputAction FindAction(ControlsAsset.Target t)
        {
            // Lookups pass false, so a missing map or action yields null instead of throwing;
            // callers then treat the binding index as -1.
            InputActionMap map = GameInput.Asset.FindActionMap(t.map, false);
            return map == null ? null : map.FindAction(t.action, false);
        }

        /// <summary>Every gameplay map a row's targets live in (UI excluded).</summary>
        private static List<string> GameplayMaps(ControlsAsset.RowDef d)
        {
            // Distinct map names in target order, with UI left out; targets in maps A, A and UI
            // give [A].
            List<string> maps = new List<string>();
            for (int i = 0; i < d.targets.Count; i++)
            {
                string map = d.targets[i].map;
                if (map != "UI" && !maps.Contains(map))
                {
                    maps.Add(map);
                }
            }
            return maps;
        }

        private static string RowPath(ControlsAsset.RowDef d)
        {
            // Same lookup as EffectivePathForRow, but taking a definition directly and skipping
            // the build check.
            InputAction a = FindAction(d.targets[0]);
            int i = a == null ? -1 : ControlsAsset.BindingIndex(a, d.targets[0].bindingId);
            return i < 0 ? null : a.bindings[i].effectivePath;
        }

        private static bool SamePath(string a, string b)
        {
            // Case-insensitive, so "<Keyboard>/Space" and "<keyboard>/space" compare equal.
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Set a binding's path, clearing the override when it returns to authored.</summary>
        private static void SetPath(InputAction a, int index, string path)
        {
            // Compares against the authored path, not the effective one, so moving back to the
            // authored control removes the override and the saved JSON lists only real changes.
            if (SamePath(a.bindings[index].path, path))
            {
                a.RemoveBindingOverride(index);
            }
            else
            {
                a.ApplyBindingOverride(index, path);
            }
        }

        /// <summary>
        /// True when <paramref name="path"/> would land on a gameplay binding of the
        /// row's group that belongs to no rebindable row and is not one of this
        /// row's own controls — i.e. it is taken by a fixed, non-rebindable action.
        /// </summary>
        private static bool HitsFixedBinding(ControlsAsset.RowDef d, string path)
        {
            // Collects the binding ids of every target of every row, so any binding a row can
            // change is never counted as fixed.
            HashSet<Guid> ownIds = new HashSet<Guid>();
            foreach (ControlsAsset.RowDef other in ControlsAsset.RowDefs)
            {
                for (int i = 0; i < other.targets.Count; i++)
                {
                    ownIds.Add(other.targets[i].bindingId);
                }
            }
            foreach (string mapName in GameplayMaps(d))
            {
                InputActionMap map = GameInput.Asset.FindActionMap(mapName, false);
                if (map == null)
                {
                    continue;
                }
                foreach (InputAction act in map.actions)
                {
                    // Bindings of an action named SkipIntro are never counted as fixed.
                    if (act.name == "SkipIntro")
                    {
                        continue;
                    }
                    foreach (InputBinding b in act.bindings)
                    {
                        // Composite heads are skipped because their parts are checked one by one;
                        // bindings with no groups are skipped too.
                        if (b.isComposite || ownIds.Contains(b.id) || b.groups == null)
                        {
                            continue;
                        }
                        // A substring match on the groups string, so a binding in groups
                        // "Keyboard;Gamepad" counts for the Gamepad group.
                        if (b.groups.IndexOf(d.Group, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            continue;
                        }
                        if (!SamePath(b.effectivePath, path))
                        {
                            continue;
                        }
                        // A match in the same map and action as one of this row's targets belongs
                        // to the row when it is a plain binding, or when it is a composite part
                        // with the same name as the target's part.
                        bool isThisRow = false;
                        for (int t = 0; t < d.targets.Count && !isThisRow; t++)
                        {
                            ControlsAsset.Target tg = d.targets[t];
                            if (tg.map != mapName || tg.action != act.name)
                            {
                                continue;
                            }
                            if (!b.isPartOfComposite)
                            {
                                isThisRow = true;
                                break;
                            }
                            InputAction owner = FindAction(tg);
                            int ownerIndex = ControlsAsset.BindingIndex(owner, tg.bindingId);
                            if (ownerIndex >= 0 && owner.bindings[ownerIndex].name == b.name)
                            {
                                isThisRow = true;
                            }
                        }
                        if (!isThisRow)
                        {
                            // The first fixed binding found ends the scan.
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The input family a row's paths are labelled under. Keyboard & Mouse rows
        /// always use Keyboard & Mouse; Gamepad rows follow the current display family.
        /// </summary>
        private static InputFamily FamilyFor(ControlsAsset.RowDef d)
        {
            if (d.scheme != BindingScheme.Gamepad)
            {
                return InputFamily.KeyboardMouse;
            }
            return DisplayFamily();
        }

        private static void OnRebindComplete(ControlsAsset.RowDef def, string previousPath)
        {
            // Taken before FinishOperation clears the static row and callback.
            RebindRow completed = activeRow;
            Action<RebindRow> done = activeComplete;
            string notice = "";
            bool reverted = false;

            ControlsAsset.Target primary = def.targets[0];
            InputAction action = FindAction(primary);
            int bindingIndex = action == null
                ? -1
                : ControlsAsset.BindingIndex(action, primary.bindingId);
            // If the binding can no longer be found, the collision and mirror steps are skipped,
            // but cleanup, saving and Changed still run.
            if (bindingIndex >= 0)
            {
                string newPath = action.bindings[bindingIndex].effectivePath;
                InputFamily labelFamily = FamilyFor(def);

                // Pressing the control the row already had needs no collision handling; only the
                // mirrors are synced.
                if (!SamePath(newPath, previousPath))
                {
                    List<string> hereMaps = GameplayMaps(def);
                    List<ControlsAsset.RowDef> occupants = new List<ControlsAsset.RowDef>();
                    foreach (ControlsAsset.RowDef other in ControlsAsset.RowDefs)
                    {
                        // Occupants are other rows of the same scheme that share at least one
                        // gameplay map and whose current path equals the new one. Rows with only
                        // UI targets share no map, so they never count as occupants.
                        if (other == def || other.scheme != def.scheme)
                        {
                            continue;
                        }
                        bool sharesMap = false;
                        foreach (string o in GameplayMaps(other))
                        {
                            if (hereMaps.Contains(o))
                            {
                                sharesMap = true;
                                break;
                            }
                        }
                        if (!sharesMap)
                        {
                            continue;
                        }
                        if (SamePath(RowPath(other), newPath))
                        {
                            occupants.Add(other);
                        }
                    }

                    // A reserved collision refuses the rebind outright and restores
                    // the previous path, so the player keeps a working control.
                    if (HitsFixedBinding(def, newPath))
                    {
                        reverted = true;
                        notice = PromptText.LabelForPath(newPath, labelFamily)
                            + " is reserved and cannot be used for " + def.label + ".";
                    }
                    else
                    {
                        // The swap is also refused when the control being handed to an occupant is
                        // held by a fixed action for that occupant.
                        foreach (ControlsAsset.RowDef other in occupants)
                        {
                            if (HitsFixedBinding(other, previousPath))
                            {
                                reverted = true;
                                notice = PromptText.LabelForPath(newPath, labelFamily)
                                    + " cannot be used: " + other.label + " could not take "
                                    + PromptText.LabelForPath(previousPath, labelFamily)
                                    + ", which is reserved.";
                                break;
                            }
                        }
                    }

                    if (reverted)
                    {
                        // The refused path is undone here, and Persist is skipped below, so the
                        // saved overrides stay as they were.
                        SetPath(action, bindingIndex, previousPath);
                    }
                    else
                    {
                        // Swap rather than collide: the binding this one displaced
                        // takes the path this one used to have, so there are never
                        // two sources for one input.
                        foreach (ControlsAsset.RowDef other in occupants)
                        {
                            // Each occupant takes the old path and the notice keeps only the last
                            // message. With A on Space and B on E, rebinding A to E moves B to
                            // Space.
                            InputAction oAction = FindAction(other.targets[0]);
                            int oIndex = oAction == null
                                ? -1
                                : ControlsAsset.BindingIndex(oAction, other.targets[0].bindingId);
                            if (oIndex >= 0)
                            {
                                SetPath(oAction, oIndex, previousPath);
                                SyncMirrors(other);
                                notice = other.label + " was using that control and now uses "
                                    + PromptText.LabelForPath(previousPath, labelFamily) + ".";
                            }
                        }
                    }
                }

                // Runs after a revert as well, so mirrors always end on the path the primary
                // finally has.
                SyncMirrors(def);
            }

            // Runs before the notice and callback, so maps are enabled again and IsRebinding is
            // false when done runs.
            FinishOperation();
            lastNotice = notice;
            if (!reverted)
            {
                // Saves the whole override set of the asset.
                Persist();
            }
            RefreshRows();
            RaiseChanged();
            if (done != null)
            {
                // Receives the row captured at the start, because activeRow has already been
                // cleared.
                done(completed);
            }
        }

        private static void OnRebindCancel()
        {
            // Read before FinishOperation clears it. A timeout also ends here, with nothing saved
            // and no Changed event.
            Action cancel = activeCancel;
            FinishOperation();
            if (cancel != null)
            {
                cancel();
            }
        }

        private static void FinishOperation()
        {
            if (operation != null)
            {
                operation.Dispose();
                operation = null;
            }
            // Re-enables only what BeginRebind disabled, then forgets the list.
            for (int i = 0; i < disabledMaps.Count; i++)
            {
                if (disabledMaps[i] != null)
                {
                    disabledMaps[i].Enable();
                }
            }
            disabledMaps.Clear();
            activeRow = null;
            activeComplete = null;
            activeCancel = null;
        }

        /// <summary>
        /// Write this row's effective path onto every other target in its group, so
        /// all of a row's targets always share the path its label shows.
        /// </summary>
        private static void SyncMirrors(ControlsAsset.RowDef def)
        {
            // A row with a single target has no mirrors.
            if (def.targets.Count < 2)
            {
                return;
            }
            InputAction primary = FindAction(def.targets[0]);
            int primaryIndex = primary == null
                ? -1
                : ControlsAsset.BindingIndex(primary, def.targets[0].bindingId);
            if (primaryIndex < 0)
            {
                return;
            }
            string path = primary.bindings[primaryIndex].effectivePath;
            // Starts at 1 because index 0 is the source. SetPath drops a mirror's override when
            // its authored path already matches.
            for (int t = 1; t < def.targets.Count; t++)
            {
                InputAction mirror = FindAction(def.targets[t]);
                int mirrorIndex = mirror == null
                    ? -1
                    : ControlsAsset.BindingIndex(mirror, def.targets[t].bindingId);
                if (mirrorIndex >= 0)
                {
                    SetPath(mirror, mirrorIndex, path);
                }
            }
        }

        private static void Persist()
        {
            PlayerPrefs.SetString(PrefsKey, GameInput.Asset.SaveBindingOverridesAsJson());
            PlayerPrefs.Save();
        }

        /// <summary>Family gamepad prompts & glyphs are labelled for; never Keyboard & Mouse, so an untouched pad shows Xbox.</summary>
        private static InputFamily DisplayFamily()
        {
            InputFamily f = GameInput.LastUsedFamily;
            // Every family other than keyboard and mouse passes through unchanged.
            return f == InputFamily.KeyboardMouse ? InputFamily.Xbox : f;
        }

        private static void RefreshRows()
        {
            // Before the first build there are no rows, so nothing is refreshed.
            if (!built)
            {
                return;
            }
            for (int i = 0; i < rows.Count; i++)
            {
                RebindRow row = rows[i];
                ControlsAsset.RowDef def;
                if (!defsById.TryGetValue(row.Id, out def))
                {
                    continue;
                }
                string path = EffectivePathForRow(row.Id);
                // Chooses the family the same way FamilyFor does.
                InputFamily family = def.scheme == BindingScheme.Gamepad
                    ? DisplayFamily()
                    : InputFamily.KeyboardMouse;
                row.CurrentDisplay = PromptText.LabelForPath(path, family);
                row.CurrentGlyph = PromptText.GlyphForPath(path, family);
            }
        }

        private static void RaiseChanged()
        {
            // The delegate is copied before the null check so it cannot change between the check
            // and the call.
            Action changed = Changed;
            if (changed != null)
            {
                changed();
            }
        }

        /// <summary>
        /// Runs before scene load in each play session; clearing Changed stops handlers from an
        /// earlier session being called.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            operation = null;
            activeRow = null;
            activeComplete = null;
            activeCancel = null;
            built = false;
            rows.Clear();
            defsById.Clear();
            disabledMaps.Clear();
            lastNotice = "";
            Changed = null;
        }
    }

    /// <summary>
    /// Drives GameInput's family detection and edge recognition, and stops every
    /// rumble when the app backgrounds or the object goes away.
    /// </summary>
    internal sealed class InputRunner : MonoBehaviour
    {
        private static InputRunner instance;

        internal static void Ensure()
        {
            // Does nothing outside play mode or when a runner already exists, so there is at most
            // one host.
            if (instance != null || !Application.isPlaying)
            {
                return;
            }
            GameObject host = new GameObject("AgentDestruct Input");
            // Hidden from the hierarchy and kept across scene loads, so input ticking does not
            // depend on any scene's objects.
            host.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(host);
            instance = host.AddComponent<InputRunner>();
            // Subscribed once per created host and removed in OnDestroy, so every loaded scene
            // gets an event system ensured.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private static void OnSceneLoaded(
            UnityEngine.SceneManagement.Scene scene,
            UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (instance != null)
            {
                RuntimeUi.EnsureEventSystem();
            }
        }

        private void Update()
        {
            GameInput.Tick();
            Rumble.Tick();
            ScreenTransition.Tick();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Rumble stops when focus is lost and is not restarted when focus returns.
            if (!hasFocus)
            {
                Rumble.Stop();
            }
        }

        private void OnDisable()
        {
            Rumble.Stop();
        }

        private void OnDestroy()
        {
            // Only the registered runner clears the static and unsubscribes, so destroying a
            // duplicate leaves the live runner hooked up.
            if (instance == this)
            {
                instance = null;
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
            }
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            // Dropping the reference lets Ensure create a fresh host in a new play session.
            instance = null;
        }
    }
}
