// Stand-in for the Unity Input System package (binding overrides, their JSON, interactive
// rebinding): written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            action.CheckIndex(bindingIndex);
            action.m_Bindings[bindingIndex].m_OverridePath = path;
        }

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex)
        {
            action.CheckIndex(bindingIndex);
            action.m_Bindings[bindingIndex].m_OverridePath = null;
        }

        public static void RemoveAllBindingOverrides(this InputActionAsset asset)
        {
            foreach (InputActionMap map in asset.m_Maps)
            {
                foreach (InputAction action in map.m_Actions)
                {
                    for (int i = 0; i < action.m_Bindings.Length; i++)
                    {
                        action.m_Bindings[i].m_OverridePath = null;
                    }
                }
            }
        }

        // {"bindings":[{"action":"Map/Action","id":"<guid>","path":"...","interactions":"","processors":""}]}
        // for every binding that has an override.
        public static string SaveBindingOverridesAsJson(this InputActionAsset asset)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    w.WriteStartArray("bindings");
                    foreach (InputActionMap map in asset.m_Maps)
                    {
                        foreach (InputAction action in map.m_Actions)
                        {
                            foreach (InputBinding b in action.m_Bindings)
                            {
                                if (b.m_OverridePath == null)
                                {
                                    continue;
                                }
                                w.WriteStartObject();
                                w.WriteString("action", map.name + "/" + action.name);
                                w.WriteString("id", b.m_Id.ToString());
                                w.WriteString("path", b.m_OverridePath);
                                w.WriteString("interactions", "");
                                w.WriteString("processors", "");
                                w.WriteEndObject();
                            }
                        }
                    }
                    w.WriteEndArray();
                    w.WriteEndObject();
                }
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        // Replaces the overrides with those in the JSON, matched by binding id; unreadable JSON throws
        // before anything changes.
        public static void LoadBindingOverridesFromJson(this InputActionAsset asset, string json)
        {
            // Existing overrides are always cleared first, which matches the package's default.
            // The package's removeExisting parameter, which can keep them, does not exist here.
            var overrides = new List<(Guid id, string path)>();
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("Binding overrides JSON must be an object", nameof(json));
                }
                if (root.TryGetProperty("bindings", out JsonElement list) && list.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement e in list.EnumerateArray())
                    {
                        if (Guid.TryParse(InputActionAsset.Str(e, "id"), out Guid id))
                        {
                            overrides.Add((id, InputActionAsset.Str(e, "path")));
                        }
                    }
                }
            }
            asset.RemoveAllBindingOverrides();
            foreach (var (id, path) in overrides)
            {
                foreach (InputActionMap map in asset.m_Maps)
                {
                    foreach (InputAction action in map.m_Actions)
                    {
                        for (int i = 0; i < action.m_Bindings.Length; i++)
                        {
                            if (action.m_Bindings[i].m_Id == id)
                            {
                                action.m_Bindings[i].m_OverridePath = path;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In the package this call also fills in defaults, such as the action's expected control
        /// type and excluding pointer position and delta. This stub starts the operation with no
        /// filters beyond those the caller adds.
        /// </summary>
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex)
        {
            action.CheckIndex(bindingIndex);
            return new RebindingOperation(action, bindingIndex);
        }

        // Waits, from Start, for the next press of a button-type control that passes the filters, puts
        // its generic path ("<Keyboard>/k", "<Gamepad>/buttonSouth") on the binding as an override,
        // then calls OnComplete. The canceling control or the timeout (unscaled seconds) calls OnCancel.
        public sealed class RebindingOperation : IDisposable
        {
            readonly InputAction m_Action;
            readonly int m_BindingIndex;
            string m_ExpectedControlType;
            float m_Timeout;
            readonly List<string> m_Includes = new List<string>();
            readonly List<string> m_Excludes = new List<string>();
            readonly List<string> m_CancelPaths = new List<string>();
            Action<RebindingOperation> m_OnComplete;
            Action<RebindingOperation> m_OnCancel;
            bool m_Started;
            bool m_Finished;
            float m_StartTime;

            internal RebindingOperation(InputAction action, int bindingIndex)
            {
                m_Action = action;
                m_BindingIndex = bindingIndex;
            }

            public RebindingOperation WithExpectedControlType(string layoutName)
            {
                m_ExpectedControlType = layoutName;
                return this;
            }

            public RebindingOperation WithTimeout(float timeInSeconds)
            {
                m_Timeout = timeInSeconds;
                return this;
            }

            public RebindingOperation WithControlsHavingToMatchPath(string path)
            {
                m_Includes.Add(path);
                return this;
            }

            public RebindingOperation WithControlsExcluding(string path)
            {
                m_Excludes.Add(path);
                return this;
            }

            public RebindingOperation WithCancelingThrough(string binding)
            {
                m_CancelPaths.Add(binding);
                return this;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                m_OnComplete = callback;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                m_OnCancel = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                if (m_Started && !m_Finished)
                {
                    return this;
                }
                if (m_Action.enabled)
                {
                    throw new InvalidOperationException("Cannot rebind action '" + m_Action.name + "' while it is enabled");
                }
                m_Started = true;
                m_Finished = false;
                m_StartTime = Time.unscaledTime;
                InputSystem.s_Rebinds.Add(this);
                return this;
            }

            public void Cancel()
            {
                if (!m_Started || m_Finished)
                {
                    return;
                }
                Finish();
                m_OnCancel?.Invoke(this);
            }

            public void Dispose()
            {
                Finish();
                m_OnComplete = null;
                m_OnCancel = null;
            }

            void Finish()
            {
                m_Finished = true;
                InputSystem.s_Rebinds.Remove(this);
            }

            // Called by the input update with the button controls that went down in it.
            internal void Process(List<ButtonControl> pressed)
            {
                if (!m_Started || m_Finished)
                {
                    return;
                }
                // Only button-type controls that went down in this input update are candidates
                // here, and the first one that passes the filters wins. The package's rebinding
                // also takes other controls, such as sticks and axes, once they move past a
                // threshold. It can also rank several candidates by how far they moved.
                foreach (ButtonControl c in pressed)
                {
                    if (AnyMatches(m_CancelPaths, c, false))
                    {
                        Cancel();
                        return;
                    }
                    if (c.m_Synthetic)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(m_ExpectedControlType) && !c.IsLayout(m_ExpectedControlType))
                    {
                        continue;
                    }
                    if (m_Includes.Count > 0 && !AnyMatches(m_Includes, c, true))
                    {
                        continue;
                    }
                    if (AnyMatches(m_Excludes, c, true))
                    {
                        continue;
                    }
                    Finish();
                    m_Action.ApplyBindingOverride(m_BindingIndex, c.genericPath);
                    m_OnComplete?.Invoke(this);
                    return;
                }
                if (m_Timeout > 0f && Time.unscaledTime - m_StartTime >= m_Timeout)
                {
                    Cancel();
                }
            }

            static bool AnyMatches(List<string> paths, InputControl control, bool prefix)
            {
                foreach (string p in paths)
                {
                    if (prefix ? InputControlPath.MatchesPrefix(p, control) : InputControlPath.Matches(p, control))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
