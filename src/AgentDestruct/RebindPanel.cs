using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AgentDestruct
{
    // The controls submenu. Gamepad and keyboard/mouse are two columns of the same row, so
    // reaching the other scheme's binding is a plain left/right step.
    //
    // Submit rebinds. Cancel closes the confirm dialog if it is open, otherwise the submenu.
    // Cancel is ignored while a rebind is running and for a short time after it ends.
    public class RebindPanel : MonoBehaviour
    {
        /// <summary>
        /// Set by Open before Build runs; every size helper below reads it.
        /// </summary>
        MenuStyle style;
        System.Action onClose;
        RectTransform listRoot;
        GameObject confirmRoot;
        UiNavigator listNavigator, confirmNavigator;
        TextMeshProUGUI notice;
        UiPromptBar promptBar;
        Button resetButton, backButton, confirmYes, confirmNo;
        /// <summary>
        /// Every row container made by AddRowContainer, so Rebuild can destroy the whole grid,
        /// including the Reset and Back rows.
        /// </summary>
        readonly List<GameObject> built = new List<GameObject>();
        readonly List<Pair> pairs = new List<Pair>();
        /// <summary>
        /// The action key and scheme of the cell last rebound. Rebuild uses them to put the
        /// selection back on that cell.
        /// </summary>
        string reselectKey;
        BindingScheme reselectScheme;

        const string DefaultPrompt = "{Submit} Rebind   {Cancel} Back   {Navigate} Move";
        const string RebindingPrompt = "{Cancel} Cancel Rebind";

        /// <summary>
        /// Starts far in the past so Cancel is accepted at once: unscaledTime 0 minus -100 is 100
        /// s, well over the debounce.
        /// </summary>
        float lastRebindEnd = -100f;
        bool pendingRebuild;

        // The list panel scrolls. panelRoot is the scrolled content and `viewport` is the clip
        // rect. EnsureSelectedVisible moves panelRoot so that the selection stays in view.
        RectTransform panelRoot;
        RectTransform viewport;
        ScrollRect scroll;
        GameObject lastSelected;
        // The first binding cell in the grid. EnsureSelectedVisible pins it to the very top
        // instead of nudging by one row, so scrolling up always settles at exactly scroll = 0.
        Selectable firstCell;

        /// <summary>
        /// The closed callback runs when the panel closes, whether through Cancel, Back or Close.
        /// </summary>
        public static RebindPanel Open(Transform canvas, MenuStyle menuStyle, Action closed)
        {
            var go = new GameObject("RebindPanel", typeof(RectTransform));
            go.transform.SetParent(canvas, false);
            var panel = go.AddComponent<RebindPanel>();
            panel.style = menuStyle;
            panel.onClose = closed;
            panel.Build();
            return panel;
        }

        void Build()
        {
            var ui = UiSettings.Instance;
            UiKit.Stretch((RectTransform)transform);
            // Dims the live submenu underneath so nearly everything fades.
            UiKit.Stretch(UiKit.NewImage("Backdrop", transform, PaletteRole.PauseDim, true).rectTransform);

            listRoot = UiKit.NewRect("List", transform);
            UiKit.Stretch(listRoot);
            listNavigator = listRoot.gameObject.AddComponent<UiNavigator>();
            listNavigator.onCancel = Close;
            // Cancel is checked against a rebind in progress and the debounce window after one
            // ends.
            listNavigator.cancelEnabled = CancelAllowed;

            // Clip region: the full width of the view, but the bottom is held up by the
            // notice line and the prompt bar so neither of them ever scrolls away.
            viewport = UiKit.NewRect("Viewport", listRoot);
            UiKit.Stretch(viewport);
            // The viewport floor is 3.6 body sizes above the safe margin, which leaves room for
            // the notice line and the prompt bar below it.
            viewport.offsetMin = new Vector2(0f, ui.safeMargin + UiKit.BodySize(style) * 3.6f);
            viewport.offsetMax = new Vector2(0f, -ui.safeMargin);
            viewport.gameObject.AddComponent<RectMask2D>();

            // The panel hangs from the top of the viewport and grows with its contents;
            // when it is taller than the viewport it scrolls.
            var panelImg = UiKit.NewImage("Panel", viewport, PaletteRole.MenuPanel, true);
            // Height 0 is a placeholder because the ContentSizeFitter below sets the real height
            // from the rows.
            UiKit.Place(panelImg.rectTransform, new Vector2(0.5f, 1f), new Vector2(0.5f, 1f),
                        new Vector2(ui.buttonMinWidth * ui.rebindPanelWidthScale, 0f), Vector2.zero);
            scroll = viewport.gameObject.AddComponent<ScrollRect>();
            scroll.viewport = viewport;
            scroll.content = panelImg.rectTransform;
            scroll.horizontal = false;
            scroll.vertical = true;
            // Clamped prevents overscroll. EnsureSelectedVisible applies the same limits itself.
            scroll.movementType = ScrollRect.MovementType.Clamped;
            scroll.inertia = false;
            // One wheel notch scrolls half a button height.
            scroll.scrollSensitivity = ui.buttonHeight * 0.5f;
            var layout = panelImg.gameObject.AddComponent<VerticalLayoutGroup>();
            int padding = Mathf.RoundToInt(ui.panelPadding);
            layout.padding = new RectOffset(padding, padding, padding, padding);
            layout.spacing = UiKit.Spacing(style);
            layout.childAlignment = TextAnchor.UpperCenter;
            layout.childControlWidth = true;
            // Controlling height without force-expand gives each row exactly its LayoutElement
            // preferred height.
            layout.childControlHeight = true;
            layout.childForceExpandWidth = true;
            layout.childForceExpandHeight = false;
            panelImg.gameObject.AddComponent<ContentSizeFitter>().verticalFit
                = ContentSizeFitter.FitMode.PreferredSize;
            panelRoot = panelImg.rectTransform;

            notice = UiKit.NewText("Notice", listRoot, "", UiKit.BodySize(style),
                                   PaletteRole.HudHighlight, TextAlignmentOptions.Center);
            // Bottom-anchored and raised two body sizes over the safe margin, so it sits under the
            // viewport floor and stays visible while the list scrolls.
            UiKit.Place(notice.rectTransform, new Vector2(0.5f, 0f), new Vector2(0.5f, 0f),
                        new Vector2(ui.buttonMinWidth * ui.rebindPanelWidthScale,
                                    UiKit.BodySize(style) * 1.5f),
                        new Vector2(0f, ui.safeMargin + UiKit.BodySize(style) * 2f));

            promptBar = UiKit.NewPromptBar(listRoot, style, DefaultPrompt);

            BuildConfirm();
            Rebuild();
        }

        // Any binding change flags a rebuild; LateUpdate carries it out once the confirm
        // dialog is closed.
        void OnEnable() { InputBindings.Changed += OnBindingsChanged; }
        void OnDisable() { InputBindings.Changed -= OnBindingsChanged; }
        void OnBindingsChanged() { pendingRebuild = true; }

        // RectMask2D clips only rendering, not navigation, so the selected row is kept in
        // view by moving panelRoot.anchoredPosition. Checked every frame rather than driven
        // by dpad input so axis events, hover, and a rebind all count.
        void LateUpdate()
        {
            // A rebuild waits while the confirm dialog is open, so that dialog's buttons are not
            // rebuilt under it.
            if (pendingRebuild && !confirmRoot.activeSelf)
            {
                pendingRebuild = false;
                // The old selection is destroyed, so clearing this makes the new selection get
                // scrolled into view.
                lastSelected = null;
                Rebuild();
            }

            EnsureSelectedVisible();
        }

        void EnsureSelectedVisible()
        {
            var es = EventSystem.current;
            if (es == null || scroll == null || !listRoot.gameObject.activeInHierarchy) return;
            var go = es.currentSelectedGameObject;
            // The panel only scrolls when the selection changes, so it does not undo a wheel
            // scroll every frame.
            if (go == null || go == lastSelected) return;
            var rt = go.transform as RectTransform;
            // Only cells inside the scrolled content count. Confirm buttons and other UI are
            // ignored.
            if (rt == null || !rt.IsChildOf(panelRoot)) return;
            lastSelected = go;

            // Forces the layout to update so that cells just created by Rebuild have real
            // positions before bounds are measured.
            Canvas.ForceUpdateCanvases();
            var pos = panelRoot.anchoredPosition;

            // Bounds of the row in the viewport's own space, compared against the viewport rect.
            Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(viewport, rt);
            Rect vp = viewport.rect;
            // Keeps 1.2 rows of margin so the neighbouring row stays visible. At a row height of
            // 40, that margin is 48 units.
            float nudge = UiKit.RowHeight(style) * 1.2f;

            if (firstCell != null && go == firstCell.gameObject)
            {
                // The first cell always brings the list back to exactly the top.
                pos.y = 0f;
            }
            else if (bounds.max.y + nudge > vp.yMax)
            {
                // Example: viewport top 300, row top 320, margin 48. pos.y drops by 68, which
                // moves the content down.
                pos.y -= (bounds.max.y + nudge) - vp.yMax;
            }
            else if (bounds.min.y - nudge < vp.yMin)
            {
                pos.y += vp.yMin - (bounds.min.y - nudge);
            }

            // The content is anchored at the top, so y runs from 0 up to its overflow. When the
            // content fits, scrollable is 0 and y is held at 0.
            float scrollable = Mathf.Max(0f, panelRoot.rect.height - vp.height);
            pos.y = Mathf.Clamp(pos.y, 0f, scrollable);
            panelRoot.anchoredPosition = pos;
        }

        bool CancelAllowed()
        {
            return !InputBindings.IsRebinding && Time.unscaledTime - lastRebindEnd > style.cancelDebounceSeconds;
        }

        void Close()
        {
            // A running rebind is cancelled first so it does not finish against a panel that no
            // longer exists.
            if (InputBindings.IsRebinding) InputBindings.CancelRebind();
            Action callback = onClose;
            // Destroy takes effect at the end of the frame, so the callback still runs while this
            // object exists.
            Destroy(gameObject);
            if (callback != null) callback();
        }

        // ----- Rows -----

        // The Input asset's own slash tags are the only grouping data available, so anything
        // that isn't Space Battle or Station lands in Common rather than needing a name list.
        static string GroupOf(string id)
        {
            // The tag needs at least one character before the slash. A null id, an id with no
            // slash, or an id with a leading slash all fall into Common.
            string tag = id != null && id.IndexOf('/') > 0 ? id.Substring(0, id.IndexOf('/')) : "";
            if (tag == "SpaceBattle") return "Space Battle";
            if (tag == "Station") return "Station";
            return "Common";
        }

        // "SpaceBattle/Fire/Gamepad" and "SpaceBattle/Fire/KeyboardMouse" collapse to the same
        // "SpaceBattle/Fire" action key.
        static string KeyOf(RebindRow row)
        {
            // Only the last segment is removed, so the group tag is kept.
            string id = row.Id ?? row.Label ?? "";
            int slash = id.LastIndexOf('/');
            return slash > 0 ? id.Substring(0, slash) : id;
        }

        // One control, two side-by-side columns: gamepad, then keyboard/mouse. Rows sharing
        // an action key are merged into one pair so both read off the same label.
        void CollectPairs()
        {
            pairs.Clear();
            foreach (RebindRow row in InputBindings.Rows)
            {
                string key = KeyOf(row);
                Pair pair = pairs.Find(p => p.key == key);
                if (pair == null)
                {
                    // The label and group come from whichever row of the pair appears first in
                    // Rows.
                    pair = new Pair { key = key, label = row.Label, group = GroupOf(row.Id) };
                    pairs.Add(pair);
                }
                // Any scheme other than Gamepad goes in the keyboard column. A later row with the
                // same key and scheme replaces the earlier one.
                if (row.Scheme == BindingScheme.Gamepad) pair.gamepad = row;
                else pair.keyboard = row;
            }
        }

        void Rebuild()
        {
            var ui = UiSettings.Instance;
            // Cells and labels are children of these containers, so destroying the containers
            // removes them too. Destroy waits for the frame's end, so each is switched off first
            // to leave the layout before the new selection is measured.
            foreach (GameObject go in built)
                if (go != null) { go.SetActive(false); Destroy(go); }
            built.Clear();
            CollectPairs();

            float rowH = UiKit.RowHeight(style);
            Transform parent = panelRoot;

            GameObject headerRow = AddRowContainer("HeaderRow", parent, rowH);
            AddCellText(headerRow.transform, "", 0f, 0.3f);
            AddCellText(headerRow.transform, "Gamepad", 0.3f, 0.65f);
            AddCellText(headerRow.transform, "Keyboard / Mouse", 0.65f, 1f);

            // Each entry is {gamepad, keyboard}, and either slot may be null.
            var rowCells = new List<Selectable[]>();
            string activeGroup = null;
            Selectable reselectTarget = null;
            Selectable first = null;

            foreach (Pair pair in pairs)
            {
                // A header is added each time the group changes, so a group split across Rows gets
                // a second header.
                if (pair.group != activeGroup)
                {
                    activeGroup = pair.group;
                    GameObject groupContainer = AddRowContainer("Group_" + pair.group.Replace(" ", ""),
                                           parent, rowH);
                    UiKit.Stretch(UiKit.NewText("GroupLabel", groupContainer.transform, pair.group,
                                  UiKit.LabelSize(style), PaletteRole.HudHighlight,
                                  TextAlignmentOptions.Left).rectTransform);
                }

                GameObject go = AddRowContainer("Row_" + pair.key.Replace('/', '_'), parent, rowH);
                SetColumn(UiKit.NewText("Label", go.transform, pair.label, UiKit.LabelSize(style),
                                        PaletteRole.MenuText, TextAlignmentOptions.Left).rectTransform,
                         0f, 0.3f, 0f);

                Button gamepadButton = pair.gamepad != null
                    ? NewCell(go.transform, pair.gamepad, 0.3f, 0.65f) : null;
                Button keyboardButton = pair.keyboard != null
                    ? NewCell(go.transform, pair.keyboard, 0.65f, 1f) : null;
                if (gamepadButton != null)
                {
                    // The first cell is the first row's gamepad cell, or its keyboard cell when
                    // the gamepad cell is missing.
                    if (first == null) first = gamepadButton;
                }
                if (keyboardButton != null)
                {
                    if (first == null) first = keyboardButton;
                }
                rowCells.Add(new Selectable[] { gamepadButton, keyboardButton });

                if (reselectKey == pair.key)
                {
                    reselectTarget = reselectScheme == BindingScheme.Gamepad
                        ? gamepadButton : keyboardButton;
                    // If the rebound scheme has no cell in that row, the selection falls back to
                    // the row's other cell.
                    if (reselectTarget == null)
                        reselectTarget = gamepadButton != null ? gamepadButton : keyboardButton;
                }
            }

            // Recreated too: the parent's sibling order never changes, so leaving these where
            // they were would leave the grid scrolling underneath them.
            GameObject resetRow = AddRowContainer("ResetRow", panelRoot, ui.buttonHeight);
            resetButton = UiKit.NewButton("ResetToDefaultsButton", resetRow.transform,
                                          "Reset To Defaults", style, ButtonLook.Solid, ShowConfirm);
            UiKit.Stretch(resetButton.transform as RectTransform);

            GameObject backRow = AddRowContainer("BackRow", panelRoot, ui.buttonHeight);
            backButton = UiKit.NewButton("BackButton", backRow.transform, "Back", style,
                                         ButtonLook.Solid, Close);
            UiKit.Stretch(backButton.transform as RectTransform);

            WireNavigation(rowCells);

            firstCell = first;
            // Selection priority is the rebound cell, then the first cell, then Back when the grid
            // is empty.
            listNavigator.defaultSelectable = reselectTarget != null ? reselectTarget
                : first != null ? first : (Selectable)backButton;
            // Only an explicit reselect is applied here. Otherwise the navigator's default
            // decides.
            if (reselectTarget != null) listNavigator.Select(reselectTarget);
        }

        // Explicit navigation for the grid: left/right switches between a row's two scheme
        // cells, up/down moves to the nearest cell in the same column, and the bottom of each
        // column hands off to the Reset button. Reset goes up to the last row's cell and down
        // to Back.
        void WireNavigation(List<Selectable[]> rowCells)
        {
            for (int row = 0; row < rowCells.Count; row++)
            {
                for (int col = 0; col < 2; col++)
                {
                    Selectable cell = rowCells[row][col];
                    if (cell == null) continue;
                    Navigation nav = new Navigation { mode = Navigation.Mode.Explicit };
                    Selectable other = rowCells[row][1 - col];
                    // When the other cell is missing, that side is left null and left/right goes
                    // nowhere.
                    if (col == 0) nav.selectOnRight = other;
                    else nav.selectOnLeft = other;
                    nav.selectOnUp = FindInColumn(rowCells, row, col, -1);
                    nav.selectOnDown = FindInColumn(rowCells, row, col, 1);
                    if (nav.selectOnDown == null) nav.selectOnDown = resetButton;
                    cell.navigation = nav;
                }
            }

            Selectable topCell = null;
            // Reset's up target is the bottom row's cell, preferring the gamepad column. With no
            // rows it is null.
            for (int row = rowCells.Count - 1; row >= 0 && topCell == null; row--)
                topCell = rowCells[row][0] != null ? rowCells[row][0] : rowCells[row][1];
            resetButton.navigation = new Navigation { mode = Navigation.Mode.Explicit,
                selectOnUp = topCell, selectOnDown = backButton };
            // Back has no down target, so it is the bottom end of the list.
            backButton.navigation = new Navigation { mode = Navigation.Mode.Explicit,
                selectOnUp = resetButton };
        }

        static Selectable FindInColumn(List<Selectable[]> rowCells, int row, int col, int dir)
        {
            // Rows that have no cell in this column are skipped. Running past either end returns
            // null.
            for (int r = row + dir; r >= 0 && r < rowCells.Count; r += dir)
                if (rowCells[r][col] != null) return rowCells[r][col];
            return null;
        }

        // `height` is preferredHeight, not minHeight: written as minHeight below the text's
        // own requirement it stayed elastic and turned into whatever room was left over,
        // which is how consecutive rows ended up piled up on top of one another instead of
        // stacking with a gap.
        GameObject AddRowContainer(string name, Transform parent, float height)
        {
            RectTransform rt = UiKit.NewRect(name, parent);
            LayoutElement le = rt.gameObject.AddComponent<LayoutElement>();
            // Min and preferred height are equal, so the row is exactly `height` tall.
            le.minHeight = height;
            le.preferredHeight = height;
            built.Add(rt.gameObject);
            return rt.gameObject;
        }

        /// <summary>
        /// The rect spans x0 to x1 of the parent's width at full height and is inset on both sides.
        /// Example: on a 1000-wide row with x0 0.3, x1 0.65 and an inset of 5, it runs from 305 to
        /// 645.
        /// </summary>
        static void SetColumn(RectTransform rt, float x0, float x1, float inset)
        {
            rt.anchorMin = new Vector2(x0, 0f);
            rt.anchorMax = new Vector2(x1, 1f);
            rt.offsetMin = new Vector2(inset, 0f);
            rt.offsetMax = new Vector2(-inset, 0f);
        }

        void AddCellText(Transform parent, string text, float x0, float x1)
        {
            TextMeshProUGUI label = UiKit.NewText("Header", parent, text, UiKit.LabelSize(style),
                                                  PaletteRole.HudHighlight, TextAlignmentOptions.Center);
            SetColumn(label.rectTransform, x0, x1, 0f);
        }

        Button NewCell(Transform parent, RebindRow row, float x0, float x1)
        {
            float insetX = UiKit.Spacing(style) * 0.5f;
            Button b = UiKit.NewButton("Cell_" + row.Scheme, parent, row.CurrentDisplay ?? "",
                                       style, ButtonLook.Solid, () => BeginRebind(row));
            SetColumn(b.transform as RectTransform, x0, x1, insetX);
            if (row.CurrentGlyph != null)
            {
                Image glyph = UiKit.NewImage("Glyph", b.transform, PaletteRole.White, false);
                glyph.sprite = row.CurrentGlyph;
                glyph.preserveAspect = true;
                glyph.rectTransform.anchorMin = new Vector2(0f, 0f);
                glyph.rectTransform.anchorMax = new Vector2(0f, 1f);
                glyph.rectTransform.pivot = new Vector2(0f, 0.5f);
                // The glyph is one row height wide and full height, pinned to the cell's left
                // edge. preserveAspect fits the sprite inside that box.
                glyph.rectTransform.sizeDelta = new Vector2(UiKit.RowHeight(style), 0f);
                glyph.rectTransform.anchoredPosition = new Vector2(insetX, 0f);
            }
            return b;
        }

        // Every row's caption keyed by its id, taken before a rebind so that a binding that
        // was swapped onto another row can be found afterwards.
        Dictionary<string, string> Snapshot()
        {
            var d = new Dictionary<string, string>();
            // Row ids must be non-null here, because a Dictionary key cannot be null. A repeated
            // id keeps the last caption.
            foreach (RebindRow row in InputBindings.Rows) d[row.Id] = row.CurrentDisplay;
            return d;
        }

        void BeginRebind(RebindRow row)
        {
            // A second Submit while waiting for input is ignored.
            if (InputBindings.IsRebinding) return;
            reselectKey = KeyOf(row);
            reselectScheme = row.Scheme;
            var before = Snapshot();
            // The caption that changes belongs to whichever button is selected right now. If
            // nothing is selected, no caption changes.
            Button activeButton = EventSystemSelectedButton();
            TextMeshProUGUI caption = activeButton != null
                ? activeButton.GetComponentInChildren<TextMeshProUGUI>() : null;
            if (caption != null)
                caption.text = row.Scheme == BindingScheme.Gamepad ? "Press a button..." : "Press a key...";
            promptBar.SetTemplate(RebindingPrompt);
            notice.text = "";
            // These are copied so the callback reads the values from when the rebind started.
            string myId = row.Id, myLabel = row.Label;
            // Completing and cancelling both end the rebind, but only completing checks for a
            // swap.
            InputBindings.BeginRebind(row, done =>
            {
                EndRebind();
                string swapped = FindSwapped(before, myId);
                notice.text = swapped != null ? myLabel + " swapped with " + swapped : "";
            }, () => { EndRebind(); });
        }

        static Button EventSystemSelectedButton()
        {
            var es = EventSystem.current;
            return es != null && es.currentSelectedGameObject != null
                ? es.currentSelectedGameObject.GetComponent<Button>() : null;
        }

        string FindSwapped(Dictionary<string, string> before, string myId)
        {
            foreach (RebindRow row in InputBindings.Rows)
            {
                string previous;
                // Returns the first other row whose caption differs from the snapshot. Rows
                // missing from the snapshot are skipped.
                if (row.Id != myId && before.TryGetValue(row.Id, out previous)
                    && previous != row.CurrentDisplay) return row.Label;
            }
            return null;
        }

        void EndRebind()
        {
            // Starts the Cancel debounce window. The flagged rebuild refreshes every caption.
            lastRebindEnd = Time.unscaledTime;
            promptBar.SetTemplate(DefaultPrompt);
            pendingRebuild = true;
        }

        // ----- Reset confirmation -----

        void BuildConfirm()
        {
            var ui = UiSettings.Instance;
            RectTransform root = UiKit.NewRect("Confirm", transform);
            UiKit.Stretch(root);
            confirmRoot = root.gameObject;

            var panel = UiKit.NewImage("Panel", root, PaletteRole.MenuPanel, true);
            UiKit.Place(panel.rectTransform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f),
                        new Vector2(ui.buttonMinWidth * ui.rebindConfirmWidthScale,
                                    ui.buttonHeight * ui.rebindConfirmHeightScale), Vector2.zero);
            var question = UiKit.NewText("Question", panel.transform, "Reset all controls to defaults?",
                                         UiKit.LabelSize(style), PaletteRole.MenuText,
                                         TextAlignmentOptions.Center);
            UiKit.Place(question.rectTransform, new Vector2(0.5f, 1f), new Vector2(0.5f, 1f),
                        new Vector2(ui.buttonMinWidth * 2f, ui.buttonHeight),
                        new Vector2(0f, -ui.panelPadding));

            float confirmButtonWidth = ui.buttonMinWidth * 0.9f;
            confirmYes = UiKit.NewButton("ConfirmResetButton", panel.transform, "Reset", style,
                                         ButtonLook.Solid, DoReset);
            UiKit.Place(confirmYes.transform as RectTransform, new Vector2(0.25f, 0f),
                        new Vector2(0.5f, 0f), new Vector2(confirmButtonWidth, ui.buttonHeight),
                        new Vector2(0f, ui.panelPadding));
            confirmNo = UiKit.NewButton("CancelResetButton", panel.transform, "Cancel", style,
                                        ButtonLook.Solid, HideConfirm);
            UiKit.Place(confirmNo.transform as RectTransform, new Vector2(0.75f, 0f),
                        new Vector2(0.5f, 0f), new Vector2(confirmButtonWidth, ui.buttonHeight),
                        new Vector2(0f, ui.panelPadding));
            UiKit.LinkHorizontal(new List<Selectable> { confirmYes, confirmNo });

            confirmNavigator = root.gameObject.AddComponent<UiNavigator>();
            // Cancel is the default so a stray Submit does not reset everything.
            confirmNavigator.defaultSelectable = confirmNo;
            confirmNavigator.onCancel = HideConfirm;
            UiKit.NewPromptBar(root, style, "{Submit} Select   {Cancel} Back   {Navigate} Move");

            confirmRoot.SetActive(false);
        }

        void ShowConfirm()
        {
            // Hiding the list turns off its navigator and stops EnsureSelectedVisible and deferred
            // rebuilds.
            listRoot.gameObject.SetActive(false);
            confirmRoot.SetActive(true);
        }

        void HideConfirm()
        {
            confirmRoot.SetActive(false);
            listRoot.gameObject.SetActive(true);
            // Focus goes back to Reset, where the dialog was opened.
            listNavigator.Select(resetButton);
        }

        void DoReset()
        {
            InputBindings.ResetToDefaults();
            notice.text = "Controls reset to defaults";
            HideConfirm();
            Rebuild();
            // The reset's change event flagged a rebuild that this one already covers; left
            // pending, it would move the selection back to the last rebound cell.
            pendingRebuild = false;
            // The Reset button HideConfirm selected was just replaced by Rebuild, so the new one
            // is selected.
            listNavigator.Select(resetButton);
        }

        class Pair
        {
            public string key, label, group;
            public RebindRow gamepad, keyboard;
        }
    }
}
