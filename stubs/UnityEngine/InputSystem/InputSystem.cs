// Stand-in for the Unity Input System package (InputSystem: devices, event queue, update): written
// from the game's calls. The start and the tests add/remove devices and queue control values here;
// the player loop calls Update at the start of each frame, before any script's Update.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed,
        Disconnected
    }

    public static class InputSystem
    {
        struct QueuedEvent
        {
            public InputControl control;
            public float value;
            public InputDevice textDevice;
            public char character;
        }

        internal static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        internal static readonly List<Gamepad> s_Gamepads = new List<Gamepad>();
        internal static Keyboard s_Keyboard;
        internal static Mouse s_Mouse;
        internal static Gamepad s_Gamepad;
        // Bumped whenever the device set changes, so bindings resolve their controls again.
        internal static int s_DeviceGeneration;
        internal static readonly List<InputActionMap> s_EnabledMaps = new List<InputActionMap>();
        internal static readonly List<InputActionRebindingExtensions.RebindingOperation> s_Rebinds =
            new List<InputActionRebindingExtensions.RebindingOperation>();
        static readonly List<QueuedEvent> s_Queue = new List<QueuedEvent>();
        static readonly List<ButtonControl> s_PressedThisUpdate = new List<ButtonControl>();

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        static InputSystem()
        {
            Reset();
        }

        // Touching any static member runs the static constructor, so devices exist before the first Boot.
        internal static void EnsureStarted() { }

        public static T AddDevice<T>() where T : InputDevice, new()
        {
            T device = new T();
            Register(device);
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (device == null || !device.m_Added)
            {
                return;
            }
            device.m_Added = false;
            s_Devices.Remove(device);
            s_DeviceGeneration++;
            if (device is Gamepad pad)
            {
                s_Gamepads.Remove(pad);
                if (s_Gamepad == pad)
                {
                    s_Gamepad = s_Gamepads.Count > 0 ? s_Gamepads[s_Gamepads.Count - 1] : null;
                }
            }
            else if (device == s_Keyboard)
            {
                s_Keyboard = null;
            }
            else if (device == s_Mouse)
            {
                s_Mouse = null;
            }
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }

        // Sets a control's value at the next Update (a button counts as pressed from 0.5).
        public static void QueueDeltaStateEvent(InputControl control, float value)
        {
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }
            s_Queue.Add(new QueuedEvent { control = control, value = value });
        }

        // Raises Keyboard.onTextInput with the character at the next Update.
        public static void QueueTextEvent(InputDevice device, char character)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            s_Queue.Add(new QueuedEvent { textDevice = device, character = character });
        }

        static void Register(InputDevice device)
        {
            device.Setup();
            device.m_Added = true;
            s_Devices.Add(device);
            s_DeviceGeneration++;
            MakeCurrent(device);
            if (device is Gamepad pad)
            {
                s_Gamepads.Add(pad);
            }
        }

        static void MakeCurrent(InputDevice device)
        {
            if (device is Gamepad pad)
            {
                s_Gamepad = pad;
            }
            else if (device is Keyboard kb)
            {
                s_Keyboard = kb;
            }
            else if (device is Mouse mouse)
            {
                s_Mouse = mouse;
            }
        }

        // A new run: a fresh keyboard and mouse, no gamepads, no listeners, nothing queued or enabled.
        internal static void Reset()
        {
            foreach (InputDevice d in s_Devices)
            {
                d.m_Added = false;
            }
            foreach (InputActionMap map in s_EnabledMaps.ToArray())
            {
                map.Disable();
            }
            foreach (var op in s_Rebinds.ToArray())
            {
                op.Dispose();
            }
            s_EnabledMaps.Clear();
            s_Rebinds.Clear();
            s_Devices.Clear();
            s_Gamepads.Clear();
            s_Queue.Clear();
            s_Keyboard = null;
            s_Mouse = null;
            s_Gamepad = null;
            onDeviceChange = null;
            Register(new Keyboard());
            Register(new Mouse());
        }

        // The input update: device state first, then button edges, rebinding, actions, and text input.
        internal static void Update()
        {
            int frame = Time.frameCount;
            // Mouse motion and scroll only last for the frame they happened in.
            foreach (InputDevice d in s_Devices)
            {
                if (d is Mouse m)
                {
                    m.delta.Clear();
                    m.scroll.Clear();
                }
            }

            QueuedEvent[] events = s_Queue.ToArray();
            s_Queue.Clear();
            var texts = new List<QueuedEvent>();
            foreach (QueuedEvent e in events)
            {
                InputDevice device = e.textDevice ?? e.control.device;
                if (device == null || !device.m_Added)
                {
                    continue;
                }
                device.m_UpdatedFrame = frame;
                MakeCurrent(device);
                if (e.textDevice != null)
                {
                    texts.Add(e);
                }
                else
                {
                    e.control.WriteFloat(e.value);
                }
            }

            s_PressedThisUpdate.Clear();
            foreach (InputDevice d in s_Devices)
            {
                foreach (ButtonControl b in d.m_Buttons)
                {
                    bool pressed = b.isPressed;
                    if (pressed == b.m_LastPressed)
                    {
                        continue;
                    }
                    b.m_LastPressed = pressed;
                    if (pressed)
                    {
                        b.m_PressedFrame = frame;
                        s_PressedThisUpdate.Add(b);
                    }
                }
            }

            foreach (var op in s_Rebinds.ToArray())
            {
                op.Process(s_PressedThisUpdate);
            }

            foreach (InputActionMap map in s_EnabledMaps.ToArray())
            {
                // A destroyed asset's actions stop, as the engine disables them on destroy.
                if (map.m_Asset == null)
                {
                    map.Disable();
                    continue;
                }
                if (!map.enabled)
                {
                    continue;
                }
                foreach (InputAction action in map.m_Actions)
                {
                    action.Evaluate();
                }
            }

            foreach (QueuedEvent e in texts)
            {
                if (e.textDevice is Keyboard kb && kb.m_Added)
                {
                    kb.RaiseTextInput(e.character);
                }
            }
        }
    }
}
