// Stand-in for the TextMeshPro package (TMP_InputField): written from the game's calls.
// While focused the field takes the keyboard: typed characters arrive through
// Keyboard.onTextInput; Enter and Backspace are read when the input module hands it the frame.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, ISubmitHandler
    {
        public enum LineType { SingleLine }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        RectTransform m_TextViewport;
        TMP_Text m_TextComponent;
        Graphic m_Placeholder;
        LineType m_LineType = LineType.SingleLine;
        int m_CharacterLimit;
        string m_Text = "";
        SubmitEvent m_OnSubmit = new SubmitEvent();
        [NonSerialized] int m_CaretPosition;
        [NonSerialized] bool m_Focused;
        [NonSerialized] int m_FocusFrame = -1;
        [NonSerialized] Keyboard m_Keyboard;

        public RectTransform textViewport
        {
            get { return m_TextViewport; }
            set { m_TextViewport = value; }
        }

        public TMP_Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set { m_LineType = value; }
        }

        // 0 means no limit.
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Mathf.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                m_Text = v;
                m_CaretPosition = Mathf.Clamp(m_CaretPosition, 0, m_Text.Length);
                UpdateLabel();
            }
        }

        public int caretPosition
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        public bool isFocused { get { return m_Focused; } }

        public SubmitEvent onSubmit
        {
            get { return m_OnSubmit; }
            set { m_OnSubmit = value; }
        }

        // Keys pressed on the frame of activation do not reach the field (the press that
        // opened it must not also submit it).
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!m_Focused) m_FocusFrame = Time.frameCount;
            m_Focused = true;
            Listen(Keyboard.current);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            m_Focused = false;
            Listen(null);
        }

        // Keyboard.current may be replaced between runs, so it is looked up again on each activation.
        void Listen(Keyboard keyboard)
        {
            if (m_Keyboard == keyboard) return;
            if (m_Keyboard != null) m_Keyboard.onTextInput -= OnTextInput;
            m_Keyboard = keyboard;
            if (m_Keyboard != null) m_Keyboard.onTextInput += OnTextInput;
        }

        void OnTextInput(char c)
        {
            if (!m_Focused || !isActiveAndEnabled || char.IsControl(c)) return;
            if (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit) return;
            int at = Mathf.Clamp(m_CaretPosition, 0, m_Text.Length);
            m_Text = m_Text.Insert(at, c.ToString());
            m_CaretPosition = at + 1;
            UpdateLabel();
        }

        // Called by the input module each frame while this field is focused and selected.
        internal void ProcessKeys()
        {
            Keyboard keyboard = Keyboard.current;
            if (keyboard != m_Keyboard) Listen(keyboard);
            if (keyboard == null || Time.frameCount == m_FocusFrame) return;
            if (keyboard.backspaceKey.wasPressedThisFrame && m_CaretPosition > 0)
            {
                m_Text = m_Text.Remove(m_CaretPosition - 1, 1);
                m_CaretPosition--;
                UpdateLabel();
            }
            if (keyboard.enterKey.wasPressedThisFrame || keyboard.numpadEnterKey.wasPressedThisFrame)
            {
                // Enter ends the edit and submits the text.
                DeactivateInputField();
                m_OnSubmit.Invoke(m_Text);
            }
        }

        // Submit on an unfocused field starts editing.
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || m_Focused) return;
            ActivateInputField();
        }

        // Losing the selection ends the edit.
        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        internal override void OnEngineDisable()
        {
            DeactivateInputField();
            base.OnEngineDisable();
        }

        // The text component shows the text; the placeholder shows while it is empty.
        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }
    }
}
