/*
 * Builds an on-screen keyboard panel for entering a high-score name: a title, a single-line text
 * field, a 36-key letter and digit grid, and a bottom row of space, period, dash, delete and
 * confirm keys. Build must run once before Open. Open shows the panel, fills in the title and
 * starting name, and moves focus. Focus follows the input family used last: keyboard and mouse get
 * the active text field, while other families get the key grid starting at A. On-screen keys, the
 * field's submit event and polled delete or confirm presses all go through AddChar, Delete and
 * Confirm, which keep the caret at the end and pass a non-empty name to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;
namespace AgentDestruct
{
    // Game-over high-score name entry.
    public class NameEntryPanel : MonoBehaviour
    {
        /// <summary>
        /// With 36 characters and 9 columns the grid is four full rows, and the utility keys occupy
        /// the fifth row.
        /// </summary>
        private const int GridColumns = 9;
        private const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        private MenuStyle style;
        private int maxLength;
        private Action<string> onConfirm;

        private TMP_InputField field;
        private TextMeshProUGUI title;
        private UiNavigator navigator;
        private Button keyA;
        private InputFamily lastFamily;

        // confirmed: called with the entered name after confirm.
        public void Build(Transform parent, MenuStyle menuStyle, int maxNameLength, Action<string> confirmed)
        {
            style = menuStyle;
            maxLength = maxNameLength;
            onConfirm = confirmed;
            UiSettings settings = UiSettings.Instance;

            RectTransform root = (RectTransform)transform;
            root.SetParent(parent, false);
            UiKit.Stretch(root);

            float cell = settings.buttonHeight;
            float gap = UiKit.Spacing(style);
            // The grid is 9 cells plus the 8 gaps between them.
            float gridW = GridColumns * cell + (GridColumns - 1) * gap;

            float titleH = UiKit.LabelSize(style) * settings.nameEntryTitleHeightScale;
            float fieldH = settings.buttonHeight;
            float panelW = gridW + settings.panelPadding * 2f;
            // Panel height is padding on both ends, then title, gap, field, gap, and five key rows
            // with four gaps between them.
            float panelH = settings.panelPadding * 2f + titleH + gap + fieldH + gap + 5f * cell + 4f * gap;

            Image panel = UiKit.NewImage("Panel", root, PaletteRole.MenuPanel, true);
            UiKit.Place(panel.rectTransform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(panelW, panelH), Vector2.zero);

            title = UiKit.NewText("Title", panel.transform, "", UiKit.LabelSize(style), PaletteRole.MenuText, TextAlignmentOptions.Center);
            UiKit.Place(title.rectTransform, new Vector2(0.5f, 1f), new Vector2(0.5f, 1f), new Vector2(gridW, titleH), new Vector2(0f, -settings.panelPadding));

            // The field is 60% of the grid width, placed directly below the title and one gap
            // down.
            field = BuildField(panel.transform, new Vector2(0.5f, 1f), new Vector2(gridW * 0.6f, fieldH),
                new Vector2(0f, -(settings.panelPadding + titleH + gap)));

            // gridTop is the downward offset from the panel's top where the first key row begins.
            float gridTop = -(settings.panelPadding + titleH + gap + fieldH + gap);
            List<Button> keys = new List<Button>();

            for (int i = 0; i < Letters.Length; i++)
            {
                // The character is copied to a local so each lambda appends its own character.
                string ch = Letters[i].ToString();
                // Column is i % 9 and row is i / 9. For example, i = 10 gives column 1, row 1.
                keys.Add(NewKey(panel.transform, ch, i % GridColumns, i / GridColumns, cell, gap, gridTop, gridW, 1,
                    () => AddChar(ch)));
            }

            int gridRows = Letters.Length / GridColumns; // 4
            string[] utilLabels = { " ", ".", "-", "DEL", "OK" };
            // The spans fill all nine columns: space takes 0-1, "." takes 2, "-" takes 3, DEL
            // takes 4-5 and OK takes 6-8.
            int[] utilCols = { 0, 2, 3, 4, 6 };
            int[] utilSpans = { 2, 1, 1, 2, 3 };
            for (int i = 0; i < utilLabels.Length; i++)
            {
                string label = utilLabels[i];
                string display = label == " " ? "SPACE" : label;
                // Space, "." and "-" append their own label, while DEL and OK call Delete and
                // Confirm.
                UnityAction onClick = label == "DEL" ? (UnityAction)Delete : label == "OK" ? (UnityAction)Confirm : (() => AddChar(label));
                keys.Add(NewKey(panel.transform, display, utilCols[i], gridRows, cell, gap, gridTop, gridW, utilSpans[i], onClick));
            }

            // keys[0] is the first grid key, and the navigator starts there.
            keyA = keys[0];
            navigator = root.gameObject.AddComponent<UiNavigator>();
            navigator.defaultSelectable = keyA;

            UiKit.NewPromptBar(root, style, "{Submit} Enter   [X / Backspace] Delete   [Start / Enter] Confirm   {Navigate} Move");
            // The family is recorded so Update refocuses only when it changes.
            lastFamily = GameInput.LastUsedFamily;
        }

        private TMP_InputField BuildField(Transform parent, Vector2 anchor, Vector2 size, Vector2 position)
        {
            GameObject fieldGo = new GameObject("NameField", typeof(RectTransform));
            // The object stays inactive until the input field has its viewport, text, placeholder
            // and listener assigned, then it is activated at the end.
            fieldGo.SetActive(false);
            RectTransform fieldRect = fieldGo.GetComponent<RectTransform>();
            fieldRect.SetParent(parent, false);
            UiKit.Place(fieldRect, anchor, new Vector2(0.5f, 1f), size, position);

            Image bg = fieldGo.AddComponent<Image>();
            bg.color = UiKit.C(PaletteRole.ButtonNormal);

            RectTransform viewport = UiKit.NewRect("TextViewport", fieldRect);
            UiKit.Stretch(viewport);
            viewport.offsetMin = new Vector2(UiSettings.Instance.panelPadding * 0.5f, 0f);
            viewport.offsetMax = new Vector2(-UiSettings.Instance.panelPadding * 0.5f, 0f);
            viewport.gameObject.AddComponent<RectMask2D>();

            TextMeshProUGUI text = UiKit.NewText("Text", viewport, "", UiKit.LabelSize(style), PaletteRole.MenuText, TextAlignmentOptions.Center);
            UiKit.Stretch(text.rectTransform);
            text.textWrappingMode = TextWrappingModes.NoWrap;

            TextMeshProUGUI placeholder = UiKit.NewText("Placeholder", viewport, "", UiKit.LabelSize(style), PaletteRole.MenuTextDisabled, TextAlignmentOptions.Center);
            UiKit.Stretch(placeholder.rectTransform);

            UiSelectionOutline fieldOutline = UiSelectionOutline.Create(fieldGo.transform as RectTransform);

            TMP_InputField inputField = fieldGo.AddComponent<TMP_InputField>();
            inputField.targetGraphic = bg;
            inputField.textViewport = viewport;
            inputField.textComponent = text;
            inputField.placeholder = placeholder;
            inputField.lineType = TMP_InputField.LineType.SingleLine;
            // The field's own character limit matches the limit AddChar enforces for on-screen
            // keys.
            inputField.characterLimit = maxLength;
            // Pressing Enter in the field confirms, just like the OK key.
            inputField.onSubmit.AddListener(OnFieldSubmit);

            UiSelectableFx fieldFx = fieldGo.AddComponent<UiSelectableFx>();
            fieldFx.Init(fieldOutline, null, false);

            fieldGo.SetActive(true);
            return inputField;
        }

        private Button NewKey(Transform parent, string label, int col, int row, float cell, float gap, float top, float gridW, int span, UnityAction onClick)
        {
            // w spans the given number of cells plus the gaps between them. x is the key's centre
            // relative to the panel centre. For OK (column 6, span 3), x = -gridW/2 + 6(cell+gap)
            // + (3cell+2gap)/2. y steps down one cell plus gap per row.
            float w = cell * span + gap * (span - 1);
            float x = -gridW * 0.5f + col * (cell + gap) + w * 0.5f;
            float y = top - row * (cell + gap);
            Button button = UiKit.NewButton("Key_" + label, parent, label, style, ButtonLook.Solid, onClick);
            UiKit.Place(button.transform as RectTransform, new Vector2(0.5f, 1f), new Vector2(0.5f, 1f), new Vector2(w, cell), new Vector2(x, y));
            TextMeshProUGUI textLabel = button.GetComponentInChildren<TextMeshProUGUI>();
            // Multi-character labels (SPACE, DEL, OK) use the smaller body size so they fit.
            if (textLabel != null && label.Length > 1)
            {
                textLabel.fontSize = UiKit.BodySize(style);
            }
            return button;
        }

        // Opens the panel to collect a new high-score name.
        public void Open(int score, string initialName)
        {
            gameObject.SetActive(true);
            title.text = score + " Is A New High Score\nPlease Enter Your Name Below";
            // A null starting name becomes empty, and the caret moves to its end.
            field.text = initialName ?? "";
            field.caretPosition = field.text.Length;
            lastFamily = GameInput.LastUsedFamily;
            FocusForFamily();
        }

        public string CurrentName
        {
            get { return field != null ? field.text : ""; }
        }

        private void Update()
        {
            // Delete and confirm are polled here only for non-keyboard families. With a keyboard,
            // the active text field receives typing and Enter arrives through onSubmit.
            if (GameInput.LastUsedFamily != InputFamily.KeyboardMouse)
            {
                if (GameInput.BackspacePressedThisFrame) Delete();
                else if (GameInput.ConfirmPressedThisFrame) Confirm();
            }

            InputFamily family = GameInput.LastUsedFamily;
            if (family != lastFamily)
            {
                lastFamily = family;
                FocusForFamily();
            }
        }

        private void FocusForFamily()
        {
            // Without an EventSystem nothing is focused. The panel still shows, but no control is
            // selected.
            if (EventSystem.current == null) return;

            if (lastFamily == InputFamily.KeyboardMouse)
            {
                EventSystem.current.SetSelectedGameObject(field.gameObject);
                field.ActivateInputField();
            }
            else
            {
                // The field is deactivated so navigation input moves between keys instead of
                // editing text.
                field.DeactivateInputField();
                navigator.Select(keyA);
            }
        }

        private void AddChar(string c)
        {
            // Characters beyond maxLength are silently ignored.
            if (field.text.Length >= maxLength) return;
            field.text = field.text + c;
            field.caretPosition = field.text.Length;
            RefocusIfKeyboard();
        }

        private void Delete()
        {
            // On an empty field, Delete only resets the caret and refocus.
            if (field.text.Length > 0)
            {
                field.text = field.text.Substring(0, field.text.Length - 1);
            }
            field.caretPosition = field.text.Length;
            RefocusIfKeyboard();
        }

        private void RefocusIfKeyboard()
        {
            if (GameInput.LastUsedFamily == InputFamily.KeyboardMouse && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(field.gameObject);
                field.ActivateInputField();
            }
        }

        private void OnFieldSubmit(string value)
        {
            Confirm();
        }

        private void Confirm()
        {
            // An empty name is never confirmed. Confirm does not close the panel itself, so the
            // callback decides what happens next.
            if (field.text.Length == 0) return;
            string value = field.text;
            if (onConfirm != null) onConfirm(value);
        }
    }
}
