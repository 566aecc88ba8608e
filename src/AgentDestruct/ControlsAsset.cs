/*
 * Builds the game's input bindings in code and loads them as an InputActionAsset through its JSON
 * form. Build fills a list of map records (actions plus flat binding lists) and then the row
 * table, serializes the maps with ToJson, and hands the text to LoadFromJson. Every map, action
 * and binding id comes from IdFor, which derives a GUID from a text key. A row can name its target
 * bindings by key alone, and BindingIndex later finds the matching entry in a live action's
 * bindings. The row table and the id cache are static state that each Build call clears and
 * refills.
 */
namespace AgentDestruct
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text;
    using UnityEngine;
    using UnityEngine.InputSystem;

    /// <summary>
    /// Generates the InputActionAsset at runtime: three action maps, two control schemes, and a
    /// projection of the bindings onto the abstract game inputs. Binding GUIDs are stable hashes of
    /// their semantic key, so they stay the same regardless of the order actions and bindings are
    /// written in.
    /// </summary>
    internal static class ControlsAsset
    {
        /// <summary>
        /// These strings must match the bindingGroup values written in ToJson's control schemes, or
        /// bindings tagged with them would belong to no scheme.
        /// </summary>
        internal const string GroupGamepad = "Gamepad";
        internal const string GroupKeyboardMouse = "KeyboardMouse";

        /// <summary>
        /// Map names are used both when the maps are written and in the row targets, so a row and
        /// its binding always agree on the map.
        /// </summary>
        internal const string MapSpaceBattle = "SpaceBattle";
        internal const string MapStation = "Station";
        internal const string MapUI = "UI";

        /// <summary>
        /// Filled only by DefineRows, which clears it first, so calling Build again does not
        /// duplicate rows.
        /// </summary>
        private static readonly List<RowDef> rowDefs = new List<RowDef>();
        /// <summary>
        /// A cache of IdFor results; every entry can be recomputed from its key, so clearing it
        /// changes no id.
        /// </summary>
        private static readonly Dictionary<string, Guid> keyIds = new Dictionary<string, Guid>();

        /// <summary>Every abstract input, one row per scheme that can drive it.</summary>
        internal static IReadOnlyList<RowDef> RowDefs => rowDefs;

        /// <summary>
        /// Maps a key to a fixed GUID: the 16-byte MD5 digest of "AgentDestruct/" + key, read as
        /// the GUID's bytes. The same key gives the same id in every run and every Build, and two
        /// different keys give different ids except for hash collisions. A key reused for two
        /// bindings would give both the same id.
        /// </summary>
        private static Guid IdFor(string key)
        {
            Guid id;
            if (keyIds.TryGetValue(key, out id)) return id;
            using (MD5 md5 = MD5.Create())
                id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("AgentDestruct/" + key)));
            // The cache is filled only after hashing, so the first lookup of each key pays for one
            // MD5 pass.
            keyIds[key] = id;
            return id;
        }

        /// <summary>
        /// Actions are added in call order, which is also the order ToJson writes them.
        /// </summary>
        private static ActionDef Act(MapDef m, string name, string type, string expected)
        {
            ActionDef action = new ActionDef { name = name, type = type, expected = expected };
            m.actions.Add(action);
            return action;
        }

        /// <summary>
        /// A plain binding has an empty name; its id comes from the key, so a row naming the same
        /// key resolves to this binding.
        /// </summary>
        private static void Bind(MapDef m, string action, string key, string path, string group) =>
            m.bindings.Add(new BindingDef { id = IdFor(key).ToString(), name = "", path = path, groups = group, action = action });

        /// <summary>
        /// parts alternates part name and control path. The header binding carries the composite
        /// type as its path and no group; the parts carry the group. Each part's key is key + "/" +
        /// part name, e.g. "SB/Steer/KB/ad" with "negative" gives "SB/Steer/KB/ad/negative", the
        /// key the rows use.
        /// </summary>
        private static void Composite(MapDef m, string action, string key, string compositeType,
            string label, string group, params string[] parts)
        {
            // The header goes in before its parts, so they follow it directly in the bindings
            // list.
            m.bindings.Add(new BindingDef { id = IdFor(key).ToString(), name = label, path = compositeType,
                groups = "", action = action, composite = true });
            // Steps over name/path pairs; a trailing unpaired element is ignored, and an empty
            // parts array adds only the header.
            for (int i = 0; i + 1 < parts.Length; i += 2)
                m.bindings.Add(new BindingDef { id = IdFor(key + "/" + parts[i]).ToString(), name = parts[i],
                    path = parts[i + 1], groups = group, action = action, part = true });
        }

        /// <summary>
        /// Each spec must hold at least three strings: map, action and binding key. The binding id
        /// is recomputed from the key, so it equals the id Bind or Composite gave that binding.
        /// </summary>
        private static RowDef Row(string id, string label, GameAction action, BindingScheme scheme,
            params string[][] targetSpecs)
        {
            RowDef row = new RowDef { id = id, label = label, action = action, scheme = scheme };
            // One row can point at several bindings in different maps, so one rebind can be
            // applied to all of them.
            foreach (string[] spec in targetSpecs)
                row.targets.Add(new Target { map = spec[0], action = spec[1], key = spec[2], bindingId = IdFor(spec[2]) });
            rowDefs.Add(row);
            return row;
        }

        private static string[] T(string map, string action, string key) => new[] { map, action, key };

        /// <summary>
        /// Both gameplay maps share the Pause and SkipIntro actions but not Steer/Fire or Move.
        /// </summary>
        private static void AddGameplayMap(List<MapDef> maps, string mapName, bool spaceBattle)
        {
            MapDef m = new MapDef { name = mapName };
            // The prefix keeps the shared actions' keys, and so their binding ids, distinct
            // between the two maps.
            string prefix = spaceBattle ? "SB" : "ST";

            if (spaceBattle)
            {
                Act(m, "Steer", "Value", "Axis");
                // Only the stick's horizontal axis feeds Steer, which expects a single Axis value.
                Bind(m, "Steer", "SB/Steer/GP/stick", "<Gamepad>/leftStick/x", GroupGamepad);
                // With 1DAxis, negative steers left and positive steers right.
                Composite(m, "Steer", "SB/Steer/GP/dpad", "1DAxis", "D-Pad", GroupGamepad,
                    "negative", "<Gamepad>/dpad/left", "positive", "<Gamepad>/dpad/right");
                Composite(m, "Steer", "SB/Steer/KB/ad", "1DAxis", "A/D", GroupKeyboardMouse,
                    "negative", "<Keyboard>/a", "positive", "<Keyboard>/d");
                Composite(m, "Steer", "SB/Steer/KB/arrows", "1DAxis", "Arrows", GroupKeyboardMouse,
                    "negative", "<Keyboard>/leftArrow", "positive", "<Keyboard>/rightArrow");

                Act(m, "Fire", "Button", "Button");
                Bind(m, "Fire", "SB/Fire/GP/south", "<Gamepad>/buttonSouth", GroupGamepad);
                Bind(m, "Fire", "SB/Fire/GP/rightTrigger", "<Gamepad>/rightTrigger", GroupGamepad);
                Bind(m, "Fire", "SB/Fire/GP/rightShoulder", "<Gamepad>/rightShoulder", GroupGamepad);
                Bind(m, "Fire", "SB/Fire/KB/space", "<Keyboard>/space", GroupKeyboardMouse);
                Bind(m, "Fire", "SB/Fire/KB/mouse", "<Mouse>/leftButton", GroupKeyboardMouse);
            }
            else
            {
                Act(m, "Move", "Value", "Vector2");
                Bind(m, "Move", "ST/Move/GP/stick", "<Gamepad>/leftStick", GroupGamepad);
                Composite(m, "Move", "ST/Move/GP/dpad", "2DVector", "D-Pad", GroupGamepad,
                    "up", "<Gamepad>/dpad/up", "down", "<Gamepad>/dpad/down",
                    "left", "<Gamepad>/dpad/left", "right", "<Gamepad>/dpad/right");
                Composite(m, "Move", "ST/Move/KB/wasd", "2DVector", "WASD", GroupKeyboardMouse,
                    "up", "<Keyboard>/w", "down", "<Keyboard>/s",
                    "left", "<Keyboard>/a", "right", "<Keyboard>/d");
                Composite(m, "Move", "ST/Move/KB/arrows", "2DVector", "Arrows", GroupKeyboardMouse,
                    "up", "<Keyboard>/upArrow", "down", "<Keyboard>/downArrow",
                    "left", "<Keyboard>/leftArrow", "right", "<Keyboard>/rightArrow");
            }

            // Pause is bound in both gameplay maps; the pause rows target both, plus UiPause in
            // the UI map.
            Act(m, "Pause", "Button", "Button");
            Bind(m, "Pause", prefix + "/Pause/GP/start", "<Gamepad>/start", GroupGamepad);
            Bind(m, "Pause", prefix + "/Pause/KB/escape", "<Keyboard>/escape", GroupKeyboardMouse);
            Bind(m, "Pause", prefix + "/Pause/KB/p", "<Keyboard>/p", GroupKeyboardMouse);

            // SkipIntro shares controls with Fire and Pause (south, start, space, left mouse), but
            // its keys differ, so its bindings get their own ids.
            Act(m, "SkipIntro", "Button", "Button");
            Bind(m, "SkipIntro", prefix + "/SkipIntro/GP/south", "<Gamepad>/buttonSouth", GroupGamepad);
            Bind(m, "SkipIntro", prefix + "/SkipIntro/GP/start", "<Gamepad>/start", GroupGamepad);
            Bind(m, "SkipIntro", prefix + "/SkipIntro/KB/space", "<Keyboard>/space", GroupKeyboardMouse);
            Bind(m, "SkipIntro", prefix + "/SkipIntro/KB/enter", "<Keyboard>/enter", GroupKeyboardMouse);
            Bind(m, "SkipIntro", prefix + "/SkipIntro/KB/mouse", "<Mouse>/leftButton", GroupKeyboardMouse);

            maps.Add(m);
        }

        /// <summary>
        /// Builds the menu map. Point, Click, RightClick, MiddleClick and ScrollWheel are
        /// pass-through actions fed by the mouse.
        /// </summary>
        private static void AddUiMap(List<MapDef> maps)
        {
            MapDef m = new MapDef { name = MapUI };

            Act(m, "Navigate", "Value", "Vector2");
            Bind(m, "Navigate", "UI/Navigate/GP/stick", "<Gamepad>/leftStick", GroupGamepad);
            Bind(m, "Navigate", "UI/Navigate/GP/dpad", "<Gamepad>/dpad", GroupGamepad);
            Composite(m, "Navigate", "UI/Navigate/KB/wasd", "2DVector", "WASD", GroupKeyboardMouse,
                "up", "<Keyboard>/w", "down", "<Keyboard>/s",
                "left", "<Keyboard>/a", "right", "<Keyboard>/d");
            Composite(m, "Navigate", "UI/Navigate/KB/arrows", "2DVector", "Arrows", GroupKeyboardMouse,
                "up", "<Keyboard>/upArrow", "down", "<Keyboard>/downArrow",
                "left", "<Keyboard>/leftArrow", "right", "<Keyboard>/rightArrow");

            Act(m, "Submit", "Button", "Button");
            Bind(m, "Submit", "UI/Submit/GP/south", "<Gamepad>/buttonSouth", GroupGamepad);
            Bind(m, "Submit", "UI/Submit/KB/enter", "<Keyboard>/enter", GroupKeyboardMouse);
            Bind(m, "Submit", "UI/Submit/KB/numpadEnter", "<Keyboard>/numpadEnter", GroupKeyboardMouse);
            Bind(m, "Submit", "UI/Submit/KB/space", "<Keyboard>/space", GroupKeyboardMouse);

            Act(m, "Cancel", "Button", "Button");
            Bind(m, "Cancel", "UI/Cancel/GP/east", "<Gamepad>/buttonEast", GroupGamepad);
            Bind(m, "Cancel", "UI/Cancel/KB/escape", "<Keyboard>/escape", GroupKeyboardMouse);

            // Pass-through actions report every change of their control.
            Act(m, "Point", "PassThrough", "Vector2");
            Bind(m, "Point", "UI/Point/mouse", "<Mouse>/position", GroupKeyboardMouse);

            Act(m, "Click", "PassThrough", "Button");
            Bind(m, "Click", "UI/Click/mouse", "<Mouse>/leftButton", GroupKeyboardMouse);

            Act(m, "RightClick", "PassThrough", "Button");
            Bind(m, "RightClick", "UI/RightClick/mouse", "<Mouse>/rightButton", GroupKeyboardMouse);

            Act(m, "MiddleClick", "PassThrough", "Button");
            Bind(m, "MiddleClick", "UI/MiddleClick/mouse", "<Mouse>/middleButton", GroupKeyboardMouse);

            Act(m, "ScrollWheel", "PassThrough", "Vector2");
            Bind(m, "ScrollWheel", "UI/ScrollWheel/mouse", "<Mouse>/scroll", GroupKeyboardMouse);

            // The gamepad binding matches any button control on the gamepad, and the keyboard
            // binding matches any key.
            Act(m, "Continue", "Button", "Button");
            Bind(m, "Continue", "UI/Continue/GP/anyButton", "<Gamepad>/<Button>", GroupGamepad);
            Bind(m, "Continue", "UI/Continue/KB/anyKey", "<Keyboard>/anyKey", GroupKeyboardMouse);
            Bind(m, "Continue", "UI/Continue/KB/mouse", "<Mouse>/leftButton", GroupKeyboardMouse);

            Act(m, "Backspace", "Button", "Button");
            Bind(m, "Backspace", "UI/Backspace/GP/west", "<Gamepad>/buttonWest", GroupGamepad);
            Bind(m, "Backspace", "UI/Backspace/KB/backspace", "<Keyboard>/backspace", GroupKeyboardMouse);

            Act(m, "Confirm", "Button", "Button");
            Bind(m, "Confirm", "UI/Confirm/GP/start", "<Gamepad>/start", GroupGamepad);
            Bind(m, "Confirm", "UI/Confirm/KB/enter", "<Keyboard>/enter", GroupKeyboardMouse);

            Act(m, "UiPause", "Button", "Button");
            Bind(m, "UiPause", "UI/UiPause/GP/start", "<Gamepad>/start", GroupGamepad);
            Bind(m, "UiPause", "UI/UiPause/KB/p", "<Keyboard>/p", GroupKeyboardMouse);
            // The key "UI/UiPause/KB/row" is the one the keyboard pause row targets; it binds
            // escape.
            Bind(m, "UiPause", "UI/UiPause/KB/row", "<Keyboard>/escape", GroupKeyboardMouse);

            maps.Add(m);
        }

        /// <summary>
        /// Describes the abstract inputs row by row. A row can resolve only if its target key was
        /// also used by Bind or Composite, which is true for all rows here. The gamepad rows point
        /// at d-pad parts, and the keyboard rows at the A/D or WASD parts, not at the stick or the
        /// arrow keys.
        /// </summary>
        private static void DefineRows()
        {
            rowDefs.Clear();
            Row("SpaceBattle/SteerLeft/Gamepad", "Steer Left", GameAction.Steer, BindingScheme.Gamepad,
                T(MapSpaceBattle, "Steer", "SB/Steer/GP/dpad/negative"));
            Row("SpaceBattle/SteerLeft/KeyboardMouse", "Steer Left", GameAction.Steer, BindingScheme.KeyboardMouse,
                T(MapSpaceBattle, "Steer", "SB/Steer/KB/ad/negative"));
            Row("SpaceBattle/SteerRight/Gamepad", "Steer Right", GameAction.Steer, BindingScheme.Gamepad,
                T(MapSpaceBattle, "Steer", "SB/Steer/GP/dpad/positive"));
            Row("SpaceBattle/SteerRight/KeyboardMouse", "Steer Right", GameAction.Steer, BindingScheme.KeyboardMouse,
                T(MapSpaceBattle, "Steer", "SB/Steer/KB/ad/positive"));
            Row("SpaceBattle/Fire/Gamepad", "Fire", GameAction.Fire, BindingScheme.Gamepad,
                T(MapSpaceBattle, "Fire", "SB/Fire/GP/south"));
            // This keyboard row is the only one with allowMouseButtons set.
            Row("SpaceBattle/Fire/KeyboardMouse", "Fire", GameAction.Fire, BindingScheme.KeyboardMouse,
                T(MapSpaceBattle, "Fire", "SB/Fire/KB/space")).allowMouseButtons = true;
            // Targets three actions in three maps under one row.
            Row("SpaceBattle/Pause/Gamepad", "Pause", GameAction.Pause, BindingScheme.Gamepad,
                T(MapSpaceBattle, "Pause", "SB/Pause/GP/start"), T(MapStation, "Pause", "ST/Pause/GP/start"),
                T(MapUI, "UiPause", "UI/UiPause/GP/start"));
            Row("SpaceBattle/Pause/KeyboardMouse", "Pause", GameAction.Pause, BindingScheme.KeyboardMouse,
                T(MapSpaceBattle, "Pause", "SB/Pause/KB/escape"), T(MapStation, "Pause", "ST/Pause/KB/escape"),
                T(MapUI, "UiPause", "UI/UiPause/KB/row"));
            Row("Station/MoveUp/Gamepad", "Move Up", GameAction.Move, BindingScheme.Gamepad,
                T(MapStation, "Move", "ST/Move/GP/dpad/up"));
            Row("Station/MoveUp/KeyboardMouse", "Move Up", GameAction.Move, BindingScheme.KeyboardMouse,
                T(MapStation, "Move", "ST/Move/KB/wasd/up"));
            Row("Station/MoveDown/Gamepad", "Move Down", GameAction.Move, BindingScheme.Gamepad,
                T(MapStation, "Move", "ST/Move/GP/dpad/down"));
            Row("Station/MoveDown/KeyboardMouse", "Move Down", GameAction.Move, BindingScheme.KeyboardMouse,
                T(MapStation, "Move", "ST/Move/KB/wasd/down"));
            Row("Station/MoveLeft/Gamepad", "Move Left", GameAction.Move, BindingScheme.Gamepad,
                T(MapStation, "Move", "ST/Move/GP/dpad/left"));
            Row("Station/MoveLeft/KeyboardMouse", "Move Left", GameAction.Move, BindingScheme.KeyboardMouse,
                T(MapStation, "Move", "ST/Move/KB/wasd/left"));
            Row("Station/MoveRight/Gamepad", "Move Right", GameAction.Move, BindingScheme.Gamepad,
                T(MapStation, "Move", "ST/Move/GP/dpad/right"));
            Row("Station/MoveRight/KeyboardMouse", "Move Right", GameAction.Move, BindingScheme.KeyboardMouse,
                T(MapStation, "Move", "ST/Move/KB/wasd/right"));
        }

        /// <summary>
        /// Refers to one binding by map name, action name, binding key and the id derived from that
        /// key.
        /// </summary>
        internal sealed class Target
        {
            internal string map;
            internal string action;
            internal string key;
            /// <summary>
            /// Stored so lookups through BindingIndex don't need to hash the key again.
            /// </summary>
            internal Guid bindingId;
        }

        /// <summary>
        /// One entry of the table RowDefs exposes: a labelled input for one scheme and the bindings
        /// it drives.
        /// </summary>
        internal sealed class RowDef
        {
            internal string id;
            internal string label;
            internal GameAction action;
            internal BindingScheme scheme;
            internal List<Target> targets = new List<Target>();
            internal bool allowMouseButtons;

            /// <summary>
            /// Any scheme other than Gamepad maps to the KeyboardMouse group.
            /// </summary>
            internal string Group => scheme == BindingScheme.Gamepad ? GroupGamepad : GroupKeyboardMouse;
        }

        /// <summary>
        /// An in-memory map that ToJson writes with its actions and bindings in list order.
        /// </summary>
        private sealed class MapDef
        {
            internal string name;
            internal List<ActionDef> actions = new List<ActionDef>();
            internal List<BindingDef> bindings = new List<BindingDef>();
        }

        private sealed class ActionDef
        {
            internal string name;
            internal string type;
            internal string expected;
        }

        /// <summary>
        /// One binding record. composite marks a composite header and part marks a binding inside
        /// one.
        /// </summary>
        private sealed class BindingDef
        {
            internal string id;
            internal string name;
            internal string path;
            internal string groups;
            internal string action;
            internal bool composite;
            internal bool part;
        }

        /// <summary>
        /// Null becomes an empty string. Backslashes are escaped before quotes, so the backslash
        /// added before a quote is not doubled.
        /// </summary>
        private static string Esc(string s) => (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");

        /// <summary>
        /// Writes the asset JSON by hand. Map ids come from "map/" + name and action ids from
        /// "action/" + map + "/" + action, so they stay the same across builds. Action type and
        /// expected control type are written without escaping because they come only from the
        /// literals in this class.
        /// </summary>
        private static string ToJson(List<MapDef> maps)
        {
            StringBuilder sb = new StringBuilder(8192);
            sb.Append("{\"name\":\"AgentDestructControls\",\"maps\":[");
            for (int i = 0; i < maps.Count; i++)
            {
                MapDef m = maps[i];
                if (i > 0) sb.Append(',');
                sb.Append("{\"name\":\"").Append(Esc(m.name)).Append("\",\"id\":\"").Append(IdFor("map/" + m.name))
                  .Append("\",\"actions\":[");
                for (int a = 0; a < m.actions.Count; a++)
                {
                    ActionDef act = m.actions[a];
                    if (a > 0) sb.Append(',');
                    // initialStateCheck is true only for Value actions, so they pick up a
                    // control's current state when enabled instead of waiting for a change.
                    sb.Append("{\"name\":\"").Append(Esc(act.name)).Append("\",\"type\":\"").Append(act.type)
                      .Append("\",\"id\":\"").Append(IdFor("action/" + m.name + "/" + act.name))
                      .Append("\",\"expectedControlType\":\"").Append(act.expected)
                      .Append("\",\"processors\":\"\",\"interactions\":\"\",\"initialStateCheck\":")
                      .Append(act.type == "Value" ? "true" : "false").Append('}');
                }
                sb.Append("],\"bindings\":[");
                for (int b = 0; b < m.bindings.Count; b++)
                {
                    BindingDef bd = m.bindings[b];
                    if (b > 0) sb.Append(',');
                    // The id is written as stored; it is a GUID string and has no characters to
                    // escape.
                    sb.Append("{\"name\":\"").Append(Esc(bd.name)).Append("\",\"id\":\"").Append(bd.id)
                      .Append("\",\"path\":\"").Append(Esc(bd.path))
                      .Append("\",\"interactions\":\"\",\"processors\":\"\",\"groups\":\"").Append(Esc(bd.groups))
                      .Append("\",\"action\":\"").Append(Esc(bd.action))
                      .Append("\",\"isComposite\":").Append(bd.composite ? "true" : "false")
                      .Append(",\"isPartOfComposite\":").Append(bd.part ? "true" : "false").Append('}');
                }
                sb.Append("]}");
            }
            sb.Append("],\"controlSchemes\":[");
            // The gamepad scheme needs a gamepad device.
            sb.Append("{\"name\":\"Gamepad\",\"bindingGroup\":\"Gamepad\",\"devices\":[{\"devicePath\":\"<Gamepad>\",\"isOptional\":false,\"isOR\":false}]},");
            // The keyboard-and-mouse scheme needs a keyboard; the mouse is optional.
            sb.Append("{\"name\":\"KeyboardMouse\",\"bindingGroup\":\"KeyboardMouse\",\"devices\":[{\"devicePath\":\"<Keyboard>\",\"isOptional\":false,\"isOR\":false},{\"devicePath\":\"<Mouse>\",\"isOptional\":true,\"isOR\":false}]}");
            sb.Append("]}");
            return sb.ToString();
        }

        /// <summary>
        /// Each call makes a new asset and refills the row table. Keys give the same ids every
        /// time, so ids kept from an earlier Build still match.
        /// </summary>
        internal static InputActionAsset Build()
        {
            // The cache is cleared before the maps are rebuilt, so every id is computed again from
            // its key.
            keyIds.Clear();
            List<MapDef> maps = new List<MapDef>();
            AddGameplayMap(maps, MapSpaceBattle, true);
            AddGameplayMap(maps, MapStation, false);
            AddUiMap(maps);
            // Rows are defined after the maps; since ids are computed from keys, this order does
            // not change which binding a row refers to.
            DefineRows();
            InputActionAsset asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.name = "AgentDestructControls";
            // The asset is not saved and is hidden in the editor.
            asset.hideFlags = HideFlags.HideAndDontSave;
            // Assumes ToJson's output is in the JSON format InputActionAsset reads, with the maps,
            // actions, bindings and control schemes built above.
            asset.LoadFromJson(ToJson(maps));
            return asset;
        }

        /// <summary>
        /// Returns the index of the binding whose id equals id in action.bindings, or -1 when the
        /// action is null or nothing matches. Composite headers and parts each take their own
        /// index, so a part's index is not the same as its position within the composite.
        /// </summary>
        internal static int BindingIndex(InputAction action, Guid id)
        {
            if (action == null) return -1;
            var list = action.bindings;
            // A linear scan; the first binding with that id wins.
            for (int i = 0; i < list.Count; i++)
                if (list[i].id == id) return i;
            return -1;
        }
    }
}
