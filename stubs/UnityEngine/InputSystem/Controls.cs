// Stand-in for the Unity Input System package (controls): written from the game's calls.
// A device is a tree of named controls ("dpad/left", "leftStick/x"); leaves hold a float that the
// queued events set, and computed controls (anyKey, stick directions, dpad axes) read their leaves.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal string m_Name;
        internal InputDevice m_Device;
        internal InputControl m_Parent;
        internal readonly List<InputControl> m_Children = new List<InputControl>();
        // Computed controls (anyKey, stick directions) that interactive rebinding never picks.
        internal bool m_Synthetic;

        public string name { get { return m_Name; } }

        public InputDevice device { get { return m_Device; } }

        // path relative to this control, e.g. "dpad/left" on a gamepad; null when there is none.
        public InputControl TryGetChildControl(string path)
        {
            return InputControlPath.FindChild(this, path);
        }

        internal T AddChild<T>(T child, string childName) where T : InputControl
        {
            child.m_Name = childName;
            child.m_Parent = this;
            m_Children.Add(child);
            return child;
        }

        // How far the control is actuated (absolute axis value, stick length): the "most actuated" measure.
        internal virtual float EvaluateMagnitude() { return 0f; }

        internal virtual float ReadFloat() { return 0f; }

        internal virtual Vector2 ReadVector() { return Vector2.zero; }

        internal virtual void WriteFloat(float value) { }

        // Layout names follow the class names: ButtonControl is "Button" (and KeyControl, based on it,
        // is "Key" and also "Button"); a device is its class and base classes, so XInputController is a Gamepad.
        internal bool IsLayout(string layout)
        {
            for (Type t = GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                string n = t.Name;
                if (n.EndsWith("Control", StringComparison.Ordinal) && n != "InputControl")
                {
                    n = n.Substring(0, n.Length - "Control".Length);
                }
                if (string.Equals(n, layout, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        // "dpad/left": the names below the device.
        internal string relativePath
        {
            get
            {
                if (m_Parent == null)
                {
                    return "";
                }
                string up = m_Parent.relativePath;
                return up.Length == 0 ? m_Name : up + "/" + m_Name;
            }
        }

        // The path against the device's base layout, as rebinding writes it: "<Gamepad>/buttonSouth".
        internal string genericPath
        {
            get
            {
                string rel = relativePath;
                string dev = "<" + InputControlPath.BaseLayout(m_Device ?? this as InputDevice) + ">";
                return rel.Length == 0 ? dev : dev + "/" + rel;
            }
        }

        public override string ToString() { return genericPath; }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public TValue ReadValue() { return ReadTyped(); }

        internal abstract TValue ReadTyped();
    }

    public class ButtonControl : AxisControl
    {
        internal const float k_PressPoint = 0.5f;

        internal bool m_LastPressed;
        internal int m_PressedFrame = -1;

        public bool isPressed { get { return ReadTyped() >= k_PressPoint; } }

        public bool wasPressedThisFrame { get { return m_PressedFrame == Time.frameCount; } }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        internal float m_Value;
        // Set on computed controls: the value comes from other controls, and a write goes to them.
        internal Func<float> m_Read;
        internal Action<float> m_Write;

        internal override float ReadTyped() { return m_Read != null ? m_Read() : m_Value; }

        internal override float ReadFloat() { return ReadTyped(); }

        internal override float EvaluateMagnitude() { return Mathf.Abs(ReadTyped()); }

        internal override void WriteFloat(float value)
        {
            if (m_Write != null)
            {
                m_Write(value);
            }
            else if (m_Read == null)
            {
                m_Value = value;
            }
        }
    }

    public class KeyControl : ButtonControl
    {
        public Key keyCode { get; internal set; }
    }

    // Pressed while any key is; computed, so rebinding skips it.
    public class AnyKeyControl : ButtonControl
    {
    }

    public class Vector2Control : InputControl<Vector2>
    {
        public AxisControl x { get; }
        public AxisControl y { get; }

        public Vector2Control()
        {
            x = AddChild(new AxisControl(), "x");
            y = AddChild(new AxisControl(), "y");
        }

        internal override Vector2 ReadTyped() { return new Vector2(x.ReadFloat(), y.ReadFloat()); }

        internal override Vector2 ReadVector() { return ReadTyped(); }

        internal override float ReadFloat() { return ReadTyped().magnitude; }

        internal override float EvaluateMagnitude() { return ReadTyped().magnitude; }

        internal void Clear()
        {
            x.m_Value = 0f;
            y.m_Value = 0f;
        }
    }

    // x/y leaves, with up/down/left/right as half-axis buttons read from (and written to) them.
    public class StickControl : Vector2Control
    {
        public StickControl()
        {
            Half(AddChild(new ButtonControl(), "up"), y, 1f);
            Half(AddChild(new ButtonControl(), "down"), y, -1f);
            Half(AddChild(new ButtonControl(), "left"), x, -1f);
            Half(AddChild(new ButtonControl(), "right"), x, 1f);
        }

        static ButtonControl Half(ButtonControl b, AxisControl axis, float sign)
        {
            b.m_Synthetic = true;
            b.m_Read = () => Mathf.Clamp01(axis.ReadFloat() * sign);
            b.m_Write = v => axis.m_Value = v * sign;
            return b;
        }
    }

    // up/down/left/right button leaves; x/y and the vector are read from them (a diagonal has length 1).
    public class DpadControl : Vector2Control
    {
        public ButtonControl up { get; }
        public ButtonControl down { get; }
        public ButtonControl left { get; }
        public ButtonControl right { get; }

        public DpadControl()
        {
            up = AddChild(new ButtonControl(), "up");
            down = AddChild(new ButtonControl(), "down");
            left = AddChild(new ButtonControl(), "left");
            right = AddChild(new ButtonControl(), "right");
            x.m_Read = () => Pressed(right) - Pressed(left);
            y.m_Read = () => Pressed(up) - Pressed(down);
            x.m_Write = v => { right.m_Value = Mathf.Max(v, 0f); left.m_Value = Mathf.Max(-v, 0f); };
            y.m_Write = v => { up.m_Value = Mathf.Max(v, 0f); down.m_Value = Mathf.Max(-v, 0f); };
        }

        static float Pressed(ButtonControl b) { return b.isPressed ? 1f : 0f; }

        internal override Vector2 ReadTyped()
        {
            Vector2 v = base.ReadTyped();
            return v.magnitude > 1f ? v.normalized : v;
        }
    }
}
