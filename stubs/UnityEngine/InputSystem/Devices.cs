// Stand-in for the Unity Input System package (devices: Keyboard, Mouse, Gamepad and the pad
// families the game type-tests): written from the game's calls. Control names are the package's.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputDevice : InputControl
    {
        internal bool m_Added;
        internal int m_UpdatedFrame = -1;
        // Every button-type control, in tree order: the input update finds press/release edges on these.
        internal readonly List<ButtonControl> m_Buttons = new List<ButtonControl>();

        public InputDevice()
        {
            m_Name = GetType().Name;
        }

        public bool added { get { return m_Added; } }

        public bool wasUpdatedThisFrame { get { return m_UpdatedFrame == Time.frameCount; } }

        internal void Setup()
        {
            m_Device = this;
            m_Buttons.Clear();
            Collect(this);
        }

        void Collect(InputControl control)
        {
            foreach (InputControl c in control.m_Children)
            {
                c.m_Device = this;
                if (c is ButtonControl b)
                {
                    m_Buttons.Add(b);
                }
                Collect(c);
            }
        }
    }

    // The keys the game's bindings, its rebinding and the start's commands can name.
    public enum Key
    {
        /// <summary>
        /// These members and their numeric values are not the package's. Its Key has many more
        /// keys, such as function keys, numpad digits and punctuation, so a Key cast from a number,
        /// or a key outside this list, does not line up with the package.
        /// </summary>
        None,
        Space,
        Enter,
        Tab,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
        LeftShift,
        RightShift,
        LeftAlt,
        RightAlt,
        LeftCtrl,
        RightCtrl,
        LeftMeta,
        RightMeta,
        ContextMenu,
        Escape,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        Backspace,
        Delete,
        NumpadEnter
    }

    public class Keyboard : InputDevice
    {
        readonly KeyControl[] m_Keys;

        public static Keyboard current
        {
            get
            {
                InputSystem.EnsureStarted();
                return InputSystem.s_Keyboard;
            }
        }

        public event Action<char> onTextInput;

        public AnyKeyControl anyKey { get; }
        public KeyControl enterKey { get; }
        public KeyControl numpadEnterKey { get; }
        public KeyControl backspaceKey { get; }

        public ReadOnlyArray<KeyControl> allKeys { get { return new ReadOnlyArray<KeyControl>(m_Keys); } }

        public Keyboard()
        {
            anyKey = AddChild(new AnyKeyControl(), "anyKey");
            anyKey.m_Synthetic = true;
            var keys = new List<KeyControl>();
            foreach (Key k in Enum.GetValues(typeof(Key)))
            {
                if (k == Key.None)
                {
                    continue;
                }
                KeyControl control = AddChild(new KeyControl(), ControlName(k));
                control.keyCode = k;
                keys.Add(control);
            }
            m_Keys = keys.ToArray();
            anyKey.m_Read = () =>
            {
                foreach (KeyControl key in m_Keys)
                {
                    if (key.isPressed)
                    {
                        return 1f;
                    }
                }
                return 0f;
            };
            enterKey = (KeyControl)TryGetChildControl("enter");
            numpadEnterKey = (KeyControl)TryGetChildControl("numpadEnter");
            backspaceKey = (KeyControl)TryGetChildControl("backspace");
        }

        // As the package names key controls: "space", "leftArrow", and the digit row "1".."0".
        static string ControlName(Key k)
        {
            string n = k.ToString();
            if (n.StartsWith("Digit", StringComparison.Ordinal))
            {
                return n.Substring("Digit".Length);
            }
            return char.ToLowerInvariant(n[0]) + n.Substring(1);
        }

        internal void RaiseTextInput(char character)
        {
            onTextInput?.Invoke(character);
        }
    }

    public class Mouse : InputDevice
    {
        public static Mouse current
        {
            get
            {
                InputSystem.EnsureStarted();
                return InputSystem.s_Mouse;
            }
        }

        public Vector2Control delta { get; }
        public Vector2Control scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }

        /// <summary>
        /// Only these six controls exist here. The package's Mouse also exposes position as a
        /// property and has forwardButton, backButton and clickCount.
        /// </summary>
        public Mouse()
        {
            AddChild(new Vector2Control(), "position");
            delta = AddChild(new Vector2Control(), "delta");
            scroll = AddChild(new Vector2Control(), "scroll");
            leftButton = AddChild(new ButtonControl(), "leftButton");
            rightButton = AddChild(new ButtonControl(), "rightButton");
            middleButton = AddChild(new ButtonControl(), "middleButton");
        }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current
        {
            get
            {
                InputSystem.EnsureStarted();
                return InputSystem.s_Gamepad;
            }
        }

        public static ReadOnlyArray<Gamepad> all
        {
            get
            {
                InputSystem.EnsureStarted();
                return new ReadOnlyArray<Gamepad>(InputSystem.s_Gamepads.ToArray());
            }
        }

        public DpadControl dpad { get; }
        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl leftStickButton { get; }
        public ButtonControl rightStickButton { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl rightShoulder { get; }
        public ButtonControl leftTrigger { get; }
        public ButtonControl rightTrigger { get; }
        public StickControl leftStick { get; }
        public StickControl rightStick { get; }

        // Stand-in only: the last speeds the game set, so a test can read the rumble.
        public float lowFrequencyMotorSpeed { get; private set; }
        public float highFrequencyMotorSpeed { get; private set; }

        public Gamepad()
        {
            dpad = AddChild(new DpadControl(), "dpad");
            buttonSouth = AddChild(new ButtonControl(), "buttonSouth");
            buttonWest = AddChild(new ButtonControl(), "buttonWest");
            buttonNorth = AddChild(new ButtonControl(), "buttonNorth");
            buttonEast = AddChild(new ButtonControl(), "buttonEast");
            leftStickButton = AddChild(new ButtonControl(), "leftStickPress");
            rightStickButton = AddChild(new ButtonControl(), "rightStickPress");
            startButton = AddChild(new ButtonControl(), "start");
            selectButton = AddChild(new ButtonControl(), "select");
            leftShoulder = AddChild(new ButtonControl(), "leftShoulder");
            rightShoulder = AddChild(new ButtonControl(), "rightShoulder");
            leftTrigger = AddChild(new ButtonControl(), "leftTrigger");
            rightTrigger = AddChild(new ButtonControl(), "rightTrigger");
            leftStick = AddChild(new StickControl(), "leftStick");
            rightStick = AddChild(new StickControl(), "rightStick");
        }

        /// <summary>
        /// Here the speeds are only stored. The package's Gamepad sends a haptics command to the
        /// device.
        /// </summary>
        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            lowFrequencyMotorSpeed = lowFrequency;
            highFrequencyMotorSpeed = highFrequency;
        }
    }
}

namespace UnityEngine.InputSystem.XInput
{
    // An Xbox pad: GameInput shows Xbox prompts for it. The start connects one for its `pad` command.
    public class XInputController : Gamepad
    {
    }
}

namespace UnityEngine.InputSystem.DualShock
{
    /// <summary>
    /// The body is empty here. The package's DualShockGamepad adds controls of its own, such as
    /// touchpadButton, optionsButton and shareButton, plus a light bar call, none of which exist in
    /// this stub.
    /// </summary>
    public class DualShockGamepad : Gamepad
    {
    }
}

namespace UnityEngine.InputSystem.Switch
{
    public class SwitchProControllerHID : Gamepad
    {
    }
}
