// The start, doing the engine's part: boots the engine stand-in with the game, registers the code
// that builds each scene's objects (the engine's scene files are not in the repository), runs frames
// on simulated time and feeds keyboard and gamepad input. It holds no game rules.
using System;
using System.Collections.Generic;
using System.Linq;
using AgentDestruct;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.XInput;

namespace AgentDestruct.Host
{
    public sealed class GameHost
    {
        // Fifty frames a second, one fixed step each.
        public const float FrameSeconds = 0.02f;

        readonly string prefsPath;

        // Every log line and scene load so far, as printed.
        public readonly List<string> Lines = new List<string>();

        public event Action<string> Printed;

        // The engine is one per process, so its log and scene events go to the host that booted last.
        static GameHost current;

        static GameHost()
        {
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                string kind = type == LogType.Log ? "log" : type.ToString().ToLowerInvariant();
                current?.Print("[" + kind + "] " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            };
            Engine.SceneLog += (name, mode) => current?.Print("== scene " + name + (mode == UnityEngine.SceneManagement.LoadSceneMode.Additive ? " (additive)" : ""));
        }

        public GameHost(string prefsPath)
        {
            this.prefsPath = prefsPath;
        }

        public void Start(string firstScene = "MainMenu")
        {
            current = this;
            Engine.FrameSeconds = FrameSeconds;
            Scenes.RegisterAll();
            Engine.Boot(typeof(SceneFlow).Assembly, firstScene, prefsPath);
            Engine.Frame();
        }

        void Print(string line)
        {
            Lines.Add(line);
            Printed?.Invoke(line);
        }

        public void Wait(float seconds) { Engine.RunFor(seconds); }

        public void Hold(string key) { InputSystem.QueueDeltaStateEvent(Control(key), 1f); Engine.Frame(); }

        public void Release(string key) { InputSystem.QueueDeltaStateEvent(Control(key), 0f); Engine.Frame(); }

        // Down for one frame, then up.
        public void Press(string key)
        {
            Hold(key);
            Release(key);
        }

        public void Type(string text)
        {
            foreach (char c in text) InputSystem.QueueTextEvent(Keyboard.current, c);
            Engine.Frame();
        }

        public void ConnectPad()
        {
            InputSystem.AddDevice<XInputController>();
            Engine.Frame();
        }

        public void RemovePad()
        {
            if (Gamepad.current != null) InputSystem.RemoveDevice(Gamepad.current);
            Engine.Frame();
        }

        // Keyboard first, then the pad, then the mouse: the names don't overlap.
        static InputControl Control(string key)
        {
            InputControl c = Keyboard.current.TryGetChildControl(key);
            if (c == null && Gamepad.current != null) c = Gamepad.current.TryGetChildControl(key);
            if (c == null) c = Mouse.current.TryGetChildControl(key);
            if (c == null) throw new ArgumentException("no control named '" + key + "'" + (Gamepad.current == null ? " (no pad connected?)" : ""));
            return c;
        }

        public string[] LoadedScenes => Engine.LoadedSceneNames();

        // Texts a player would see: active, enabled, not blank and not faded out.
        public List<(string name, string text)> VisibleTexts()
        {
            var texts = new List<(string, string)>();
            foreach (GameObject go in Engine.AllObjects())
            {
                foreach (TMP_Text t in go.GetComponents<TMP_Text>())
                {
                    if (!t.isActiveAndEnabled || string.IsNullOrWhiteSpace(t.text) || t.color.a <= 0.01f || t.canvasRenderer.GetAlpha() <= 0.01f) continue;
                    texts.Add((go.name, t.text));
                }
            }
            return texts;
        }

        public bool Shows(string fragment) => VisibleTexts().Any(t => t.text.Contains(fragment));

        // The buttons a player can pick, by their labels (a world button's label is drawn by the art
        // it sits over, which is blank here).
        public List<string> Buttons()
        {
            var labels = new List<string>();
            foreach (GameObject go in Engine.AllObjects())
            {
                var button = go.GetComponent<UnityEngine.UI.Button>();
                if (button == null || !button.isActiveAndEnabled || !button.IsInteractable()) continue;
                TMP_Text label = go.GetComponentInChildren<TMP_Text>(true);
                labels.Add(label != null && !string.IsNullOrEmpty(label.text) ? label.text : go.name);
            }
            return labels;
        }

        public string Selected
        {
            get
            {
                GameObject go = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                return go != null ? go.name : null;
            }
        }

        public IEnumerable<string> Show()
        {
            yield return "scenes: " + string.Join(", ", LoadedScenes);
            foreach (var (name, text) in VisibleTexts()) yield return name + ": " + text.Replace("\n", " / ");
            yield return "buttons: " + string.Join(" | ", Buttons());
            var slider = EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null
                ? EventSystem.current.currentSelectedGameObject.GetComponent<UnityEngine.UI.Slider>() : null;
            yield return "selected: " + (Selected ?? "(none)") + (slider != null ? " (" + slider.value + ")" : "");
        }
    }
}
