// Stand-in for the Unity Input System package (InputControlPath: control paths and their display
// text; ReadOnlyArray): written from the game's calls. Paths are "<Layout>/control/child"; a component
// is a name, a "<Layout>" (e.g. "<Button>") or "*", compared case-insensitively.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.InputSystem
{
    public static class InputControlPath
    {
        [Flags]
        public enum HumanReadableStringOptions
        {
            None = 0,
            /// <summary>
            /// The package's enum also has UseShortNames, which this stub lacks.
            /// </summary>
            OmitDevice = 1 << 1
        }

        // "<Keyboard>/space" gives "Space [Keyboard]", or "Space" with OmitDevice; "<Gamepad>/dpad/left" gives "D-Pad Left".
        public static string ToHumanReadableString(string path,
            HumanReadableStringOptions options = HumanReadableStringOptions.None, InputControl control = null)
        {
            // The control argument is ignored here, and each path component is turned into words
            // by splitting at capitals. The package instead reads display names from the layouts
            // and, when given a control, from that device's own layout. So a device-specific label
            // for a button shows in the package but not here.
            string[] parts = Split(path);
            if (parts.Length == 0)
            {
                return "";
            }
            if (parts.Length == 1)
            {
                return Words(parts[0]);
            }
            var sb = new StringBuilder();
            for (int i = 1; i < parts.Length; i++)
            {
                if (i > 1)
                {
                    sb.Append(' ');
                }
                sb.Append(Words(parts[i]));
            }
            if ((options & HumanReadableStringOptions.OmitDevice) == 0)
            {
                sb.Append(" [").Append(Words(parts[0])).Append(']');
            }
            return sb.ToString();
        }

        // "leftButton" -> "Left Button", "a" -> "A", "<Button>" -> "Button", "dpad" -> "D-Pad".
        static string Words(string name)
        {
            if (name.Length > 1 && name[0] == '<' && name[name.Length - 1] == '>')
            {
                name = name.Substring(1, name.Length - 2);
            }
            if (string.Equals(name, "dpad", StringComparison.OrdinalIgnoreCase))
            {
                return "D-Pad";
            }
            var sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i == 0)
                {
                    sb.Append(char.ToUpperInvariant(c));
                    continue;
                }
                if (char.IsUpper(c))
                {
                    sb.Append(' ');
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        internal static string[] Split(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new string[0];
            }
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Only a name, a "&lt;Layout&gt;" or "*" is understood here. The package's path syntax
        /// also has usages in braces and display names after #. This stub compares those as plain
        /// names, so they never match a control.
        /// </summary>
        static bool ComponentMatches(string component, InputControl control)
        {
            if (component == "*")
            {
                return true;
            }
            if (component.Length > 1 && component[0] == '<' && component[component.Length - 1] == '>')
            {
                return control.IsLayout(component.Substring(1, component.Length - 2));
            }
            return string.Equals(component, control.name, StringComparison.OrdinalIgnoreCase);
        }

        // Every control of the current devices that the path names: "<Gamepad>/buttonSouth" on every pad.
        internal static List<InputControl> FindControls(string path)
        {
            var found = new List<InputControl>();
            string[] parts = Split(path);
            if (parts.Length == 0)
            {
                return found;
            }
            foreach (InputDevice device in InputSystem.s_Devices)
            {
                if (ComponentMatches(parts[0], device))
                {
                    Collect(device, parts, 1, found);
                }
            }
            return found;
        }

        static void Collect(InputControl control, string[] parts, int index, List<InputControl> found)
        {
            if (index == parts.Length)
            {
                found.Add(control);
                return;
            }
            foreach (InputControl child in control.m_Children)
            {
                if (ComponentMatches(parts[index], child))
                {
                    Collect(child, parts, index + 1, found);
                }
            }
        }

        // A path below root, without the device part ("dpad/left").
        internal static InputControl FindChild(InputControl root, string path)
        {
            string[] parts = Split(path);
            if (parts.Length == 0)
            {
                return null;
            }
            var found = new List<InputControl>();
            Collect(root, parts, 0, found);
            return found.Count > 0 ? found[0] : null;
        }

        // Component-wise: "<Gamepad>/leftStick" covers leftStick/x and leftStick/up but not leftStickPress.
        internal static bool MatchesPrefix(string pattern, InputControl control)
        {
            return Match(pattern, control, true);
        }

        internal static bool Matches(string pattern, InputControl control)
        {
            return Match(pattern, control, false);
        }

        static bool Match(string pattern, InputControl control, bool prefix)
        {
            string[] parts = Split(pattern);
            var chain = new List<InputControl>();
            for (InputControl c = control; c != null; c = c.m_Parent)
            {
                chain.Insert(0, c);
            }
            if (parts.Length == 0 || parts.Length > chain.Count || (!prefix && parts.Length != chain.Count))
            {
                return false;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                if (!ComponentMatches(parts[i], chain[i]))
                {
                    return false;
                }
            }
            return true;
        }

        // The device's base layout (Gamepad for every pad family), as rebinding writes paths.
        internal static string BaseLayout(InputDevice device)
        {
            if (device == null)
            {
                return "";
            }
            Type t = device.GetType();
            while (t.BaseType != null && t.BaseType != typeof(InputDevice))
            {
                t = t.BaseType;
            }
            return t.Name;
        }
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] m_Array;

        internal ReadOnlyArray(TValue[] array)
        {
            m_Array = array;
        }

        public int Count { get { return m_Array == null ? 0 : m_Array.Length; } }

        public TValue this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }
                return m_Array[index];
            }
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return m_Array[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
