// Stand-in for the Unity Input System package (actions: asset, maps, actions, bindings): written
// from the game's calls. The asset is built from the JSON the game writes; every input update, each
// enabled action reads its bindings' controls (most actuated wins) and records its press edges.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Maps loaded from the JSON own their actions, and each action splits its bindings into
    /// sources: a plain binding, or a composite binding followed by its parts. Enabling a map adds
    /// it to InputSystem.s_EnabledMaps, and the actions of those maps are evaluated on each update.
    /// Each binding's controls are cached and resolved again when its path or
    /// InputSystem.s_DeviceGeneration changes. A press starts at the press point and lasts until
    /// the value falls below the release point.
    /// </summary>
    internal enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }

    public class InputActionAsset : ScriptableObject
    {
        internal readonly List<InputActionMap> m_Maps = new List<InputActionMap>();

        // Replaces the maps with those in the JSON (maps, their actions, and bindings naming an action).
        public void LoadFromJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (InputActionMap old in m_Maps)
                {
                    old.Disable();
                }
                m_Maps.Clear();
                JsonElement root = doc.RootElement;
                if (!root.TryGetProperty("maps", out JsonElement maps) || maps.ValueKind != JsonValueKind.Array)
                {
                    return;
                }
                foreach (JsonElement m in maps.EnumerateArray())
                {
                    m_Maps.Add(InputActionMap.FromJson(this, m));
                }
            }
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            foreach (InputActionMap map in m_Maps)
            {
                if (NameOrIdIs(map.name, map.m_Id, nameOrId))
                {
                    return map;
                }
            }
            if (throwIfNotFound)
            {
                throw new ArgumentException("Cannot find action map '" + nameOrId + "' in '" + name + "'", nameof(nameOrId));
            }
            return null;
        }

        internal static bool NameOrIdIs(string itemName, Guid itemId, string nameOrId)
        {
            if (string.Equals(itemName, nameOrId, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return Guid.TryParse(nameOrId, out Guid g) && g == itemId;
        }

        internal static string Str(JsonElement e, string property)
        {
            return e.TryGetProperty(property, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        internal static bool Bool(JsonElement e, string property)
        {
            return e.TryGetProperty(property, out JsonElement v) && v.ValueKind == JsonValueKind.True;
        }

        internal static Guid Id(JsonElement e)
        {
            return Guid.TryParse(Str(e, "id"), out Guid g) ? g : Guid.NewGuid();
        }
    }

    public sealed class InputActionMap
    {
        internal InputActionAsset m_Asset;
        internal string m_Name;
        internal Guid m_Id;
        internal InputAction[] m_Actions = new InputAction[0];
        bool m_Enabled;

        internal InputActionMap() { }

        public string name { get { return m_Name; } }

        public bool enabled { get { return m_Enabled; } }

        public ReadOnlyArray<InputAction> actions { get { return new ReadOnlyArray<InputAction>(m_Actions); } }

        internal static InputActionMap FromJson(InputActionAsset asset, JsonElement m)
        {
            var map = new InputActionMap { m_Asset = asset, m_Name = InputActionAsset.Str(m, "name") ?? "", m_Id = InputActionAsset.Id(m) };
            var actions = new List<InputAction>();
            if (m.TryGetProperty("actions", out JsonElement acts) && acts.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement a in acts.EnumerateArray())
                {
                    var action = new InputAction();
                    action.m_Map = map;
                    action.m_Name = InputActionAsset.Str(a, "name") ?? "";
                    action.m_Id = InputActionAsset.Id(a);
                    Enum.TryParse(InputActionAsset.Str(a, "type") ?? "Value", true, out action.m_Type);
                    action.m_InitialStateCheck = InputActionAsset.Bool(a, "initialStateCheck");
                    actions.Add(action);
                }
            }
            map.m_Actions = actions.ToArray();

            var perAction = new Dictionary<InputAction, List<InputBinding>>();
            if (m.TryGetProperty("bindings", out JsonElement binds) && binds.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement b in binds.EnumerateArray())
                {
                    // Interactions and processors in the JSON are not read in this stub, so they
                    // have no effect, unlike the package, which applies them.
                    var binding = new InputBinding
                    {
                        m_Name = InputActionAsset.Str(b, "name") ?? "",
                        m_Id = InputActionAsset.Id(b),
                        m_Path = InputActionAsset.Str(b, "path") ?? "",
                        m_Groups = InputActionAsset.Str(b, "groups") ?? "",
                        m_Action = InputActionAsset.Str(b, "action") ?? "",
                        m_IsComposite = InputActionAsset.Bool(b, "isComposite"),
                        m_IsPartOfComposite = InputActionAsset.Bool(b, "isPartOfComposite")
                    };
                    InputAction owner = map.FindAction(binding.m_Action, false);
                    if (owner == null)
                    {
                        continue;
                    }
                    if (!perAction.TryGetValue(owner, out List<InputBinding> list))
                    {
                        list = perAction[owner] = new List<InputBinding>();
                    }
                    list.Add(binding);
                }
            }
            foreach (InputAction action in map.m_Actions)
            {
                action.SetBindings(perAction.TryGetValue(action, out List<InputBinding> list) ? list.ToArray() : new InputBinding[0]);
            }
            return map;
        }

        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            foreach (InputAction action in m_Actions)
            {
                if (InputActionAsset.NameOrIdIs(action.m_Name, action.m_Id, nameOrId))
                {
                    return action;
                }
            }
            if (throwIfNotFound)
            {
                throw new ArgumentException("No action '" + nameOrId + "' in map '" + m_Name + "'", nameof(nameOrId));
            }
            return null;
        }

        public void Enable()
        {
            if (m_Enabled)
            {
                return;
            }
            m_Enabled = true;
            InputSystem.s_EnabledMaps.Add(this);
            foreach (InputAction action in m_Actions)
            {
                action.OnEnabled();
            }
        }

        public void Disable()
        {
            if (!m_Enabled)
            {
                return;
            }
            m_Enabled = false;
            InputSystem.s_EnabledMaps.Remove(this);
            foreach (InputAction action in m_Actions)
            {
                action.ClearState();
            }
        }
    }

    public struct InputBinding
    {
        internal Guid m_Id;
        internal string m_Name;
        internal string m_Path;
        internal string m_OverridePath;
        internal string m_Groups;
        internal string m_Action;
        internal bool m_IsComposite;
        internal bool m_IsPartOfComposite;

        public Guid id { get { return m_Id; } }

        // Composite part name ("negative", "up") or a composite's label.
        public string name { get { return m_Name; } }

        public string path { get { return m_Path; } }

        public string effectivePath { get { return m_OverridePath ?? m_Path; } }

        public string groups { get { return m_Groups; } }

        public bool isComposite { get { return m_IsComposite; } }

        public bool isPartOfComposite { get { return m_IsPartOfComposite; } }
    }

    public sealed class InputAction
    {
        // The package's default press point, and the release point below it (75% of it).
        const float k_PressPoint = ButtonControl.k_PressPoint;
        const float k_ReleasePoint = k_PressPoint * 0.75f;

        // One source of a value: a plain binding, or a composite with its parts.
        sealed class Source
        {
            public int index;
            public string composite;
            public readonly List<int> parts = new List<int>();
        }

        internal string m_Name = "";
        internal Guid m_Id = Guid.NewGuid();
        internal InputActionType m_Type;
        internal bool m_InitialStateCheck;
        internal InputActionMap m_Map;
        internal InputBinding[] m_Bindings = new InputBinding[0];
        readonly List<Source> m_Sources = new List<Source>();
        string[] m_ResolvedPath = new string[0];
        int[] m_ResolvedGeneration = new int[0];
        List<InputControl>[] m_Controls = new List<InputControl>[0];
        // Controls already held when a Button/PassThrough action was enabled: they count only once released.
        readonly HashSet<InputControl> m_Ignored = new HashSet<InputControl>();

        bool m_Pressed;
        int m_PressedFrame = -1;
        float m_Float;
        Vector2 m_Vector;

        public string name { get { return m_Name; } }

        public InputActionMap actionMap { get { return m_Map; } }

        public ReadOnlyArray<InputBinding> bindings { get { return new ReadOnlyArray<InputBinding>(m_Bindings); } }

        internal bool enabled { get { return m_Map != null && m_Map.enabled; } }

        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (!enabled)
            {
                return default;
            }
            if (typeof(TValue) == typeof(float))
            {
                return (TValue)(object)m_Float;
            }
            if (typeof(TValue) == typeof(Vector2))
            {
                return (TValue)(object)m_Vector;
            }
            // Any other value type gives default in this stub, unlike the package, which throws
            // when the type does not match the bound control's value.
            return default;
        }

        public bool WasPressedThisFrame()
        {
            return enabled && m_PressedFrame == Time.frameCount;
        }

        public bool IsPressed()
        {
            return enabled && m_Pressed;
        }

        internal void SetBindings(InputBinding[] bindings)
        {
            m_Bindings = bindings;
            m_ResolvedPath = new string[bindings.Length];
            m_ResolvedGeneration = new int[bindings.Length];
            m_Controls = new List<InputControl>[bindings.Length];
            m_Sources.Clear();
            Source composite = null;
            for (int i = 0; i < bindings.Length; i++)
            {
                if (bindings[i].m_IsPartOfComposite)
                {
                    composite?.parts.Add(i);
                    continue;
                }
                var source = new Source { index = i };
                if (bindings[i].m_IsComposite)
                {
                    // "1DAxis(minValue=...)" names the type before any parameters.
                    string type = bindings[i].m_Path ?? "";
                    int paren = type.IndexOf('(');
                    source.composite = paren >= 0 ? type.Substring(0, paren) : type;
                }
                composite = source.composite != null ? source : null;
                m_Sources.Add(source);
            }
        }

        internal void CheckIndex(int bindingIndex)
        {
            if (bindingIndex < 0 || bindingIndex >= m_Bindings.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(bindingIndex), "Binding index " + bindingIndex + " is out of range for action '" + m_Name + "'");
            }
        }

        // The binding's controls on the current devices, resolved again when its path or the devices change.
        List<InputControl> Controls(int i)
        {
            string path = m_Bindings[i].effectivePath;
            if (m_Controls[i] == null || m_ResolvedPath[i] != path || m_ResolvedGeneration[i] != InputSystem.s_DeviceGeneration)
            {
                m_Controls[i] = InputControlPath.FindControls(path);
                m_ResolvedPath[i] = path;
                m_ResolvedGeneration[i] = InputSystem.s_DeviceGeneration;
            }
            return m_Controls[i];
        }

        internal void OnEnabled()
        {
            ClearState();
            // Value actions (and those asking for it) see controls already held; the others wait for a fresh press.
            if (m_Type == InputActionType.Value || m_InitialStateCheck)
            {
                return;
            }
            for (int i = 0; i < m_Bindings.Length; i++)
            {
                if (m_Bindings[i].m_IsComposite)
                {
                    continue;
                }
                foreach (InputControl c in Controls(i))
                {
                    if (c.EvaluateMagnitude() >= k_PressPoint)
                    {
                        m_Ignored.Add(c);
                    }
                }
            }
        }

        internal void ClearState()
        {
            m_Pressed = false;
            m_PressedFrame = -1;
            m_Float = 0f;
            m_Vector = Vector2.zero;
            m_Ignored.Clear();
        }

        // Called by the input update for every action of an enabled map.
        internal void Evaluate()
        {
            m_Ignored.RemoveWhere(c => c.m_Device == null || !c.m_Device.m_Added || c.EvaluateMagnitude() < k_ReleasePoint);
            float best = 0f;
            float f = 0f;
            Vector2 v = Vector2.zero;
            foreach (Source s in m_Sources)
            {
                if (s.composite == null)
                {
                    foreach (InputControl c in Controls(s.index))
                    {
                        if (m_Ignored.Contains(c))
                        {
                            continue;
                        }
                        float mag = c.EvaluateMagnitude();
                        if (mag > best)
                        {
                            best = mag;
                            f = c.ReadFloat();
                            v = c.ReadVector();
                        }
                    }
                }
                else
                {
                    EvaluateComposite(s, ref best, ref f, ref v);
                }
            }
            bool pressed = m_Pressed ? best >= k_ReleasePoint : best >= k_PressPoint;
            if (pressed && !m_Pressed)
            {
                m_PressedFrame = Time.frameCount;
            }
            m_Pressed = pressed;
            m_Float = f;
            m_Vector = v;
        }

        // 1DAxis: positive - negative; 2DVector: up/down/left/right as buttons, normalised.
        void EvaluateComposite(Source s, ref float best, ref float f, ref Vector2 v)
        {
            float neg = 0f, pos = 0f, up = 0f, down = 0f, left = 0f, right = 0f;
            foreach (int p in s.parts)
            {
                float value = 0f;
                foreach (InputControl c in Controls(p))
                {
                    if (!m_Ignored.Contains(c))
                    {
                        value = Mathf.Max(value, c.EvaluateMagnitude());
                    }
                }
                switch (m_Bindings[p].m_Name.ToLowerInvariant())
                {
                    case "negative": neg = Mathf.Max(neg, value); break;
                    case "positive": pos = Mathf.Max(pos, value); break;
                    case "up": up = Mathf.Max(up, value); break;
                    case "down": down = Mathf.Max(down, value); break;
                    case "left": left = Mathf.Max(left, value); break;
                    case "right": right = Mathf.Max(right, value); break;
                }
            }
            // Only 1DAxis/Axis and 2DVector/Dpad composites give a value in this stub; other
            // types, such as the package's OneModifier, contribute nothing.
            string type = s.composite.ToLowerInvariant();
            if (type == "1daxis" || type == "axis")
            {
                float axis = pos - neg;
                if (Mathf.Abs(axis) > best)
                {
                    best = Mathf.Abs(axis);
                    f = axis;
                    v = Vector2.zero;
                }
            }
            else if (type == "2dvector" || type == "dpad")
            {
                var vec = new Vector2(Button(right) - Button(left), Button(up) - Button(down));
                if (vec.magnitude > 0f)
                {
                    vec = vec.normalized;
                }
                if (vec.magnitude > best)
                {
                    best = vec.magnitude;
                    f = best;
                    v = vec;
                }
            }
        }

        static float Button(float value) { return value >= k_PressPoint ? 1f : 0f; }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            var r = CreateInstance<InputActionReference>();
            r.action = action;
            return r;
        }
    }
}
