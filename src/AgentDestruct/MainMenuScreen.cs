/*
 * Builds a canvas with three pages and switches between them by activating one page root at a
 * time: a row of three buttons, a single return button, and a config panel with volume and rumble
 * sliders. Build must run once before anything else, because it creates the canvas and every
 * object the other methods touch. Button presses and cancel input are forwarded to the owner
 * passed to Build. While the config page is visible, its vertical navigation order is rebuilt
 * whenever gamepad presence changes, which shows or hides the rumble group. Opening Controls hides
 * that page until the rebind panel's close callback restores it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;
namespace AgentDestruct
{
    // Attract-mode title screen: canvas construction and keyboard/gamepad
    // navigation across its three pages.
    public class MainMenuScreen : MonoBehaviour
    {
        private MainMenuMCPScript mcp;
        private MenuStyle style;
        private Canvas canvas;
        private GameObject page1;
        private GameObject page2;
        private GameObject page3;
        private Button playButton;
        private Button helpButton;
        private Button configButton;
        private Button helpReturnButton;
        private StepSlider volumeSlider;
        private StepSlider rumbleSlider;
        private GameObject rumbleGroup;
        private Button controlsButton;
        private Button configReturnButton;
        private UiNavigator configNavigator;
        private bool rumbleShown;
        private GameObject rebindRoot;
        private TextMeshProUGUI copyrightText;

        /// <summary>
        /// The pages must be built before ShowPage(1), which dereferences all three roots.
        /// BuildPage3 also needs rumbleGroup to exist before it calls RebuildConfigNavigation.
        /// </summary>
        public void Build(MainMenuMCPScript owner, MenuStyle menuStyle)
        {
            mcp = owner;
            style = menuStyle;
            canvas = UiKit.CreateCanvas("MainMenuCanvas", style.canvasSortOrder);

            BuildPage1();
            BuildPage2();
            BuildPage3();
            ShowPage(1);
        }

        /// <summary>
        /// A value outside 1 to 3 hides all three pages. Page 3 re-reads saved values and reselects
        /// the volume slider each time it is shown.
        /// </summary>
        public void ShowPage(int page)
        {
            page1.SetActive(page == 1);
            page2.SetActive(page == 2);
            page3.SetActive(page == 3);
            if (page == 3) RefreshConfigValues();
        }

        // ---- Page 1: three world-space anchored buttons --------------------

        private void BuildPage1()
        {
            RectTransform root = UiKit.NewRect("Page1", canvas.transform);
            UiKit.Stretch(root);
            page1 = root.gameObject;

            // These two arrays are parallel and index-ordered: 0 is play, 1 is help, 2 is config.
            // OnPage1Button depends on this order.
            string[] colliderNames = { "PlayNowCollider", "QuestionMarkCollider", "ConfigCollider" };
            string[] labels = { "PLAY", "?", "CONFIG" };
            Button[] built = new Button[3];

            for (int i = 0; i < 3; i++)
            {
                // The scene object is found by name. If it is absent, the button uses the Bare
                // look and Bind is skipped, so it keeps its fallback layout.
                GameObject collider = GameObject.Find(colliderNames[i]);
                bool hasAnchor = collider != null;
                // The for-loop variable is shared across iterations, so each lambda captures its
                // own copy here. Capturing i directly would pass 3 to every button.
                int index = i;
                // The object name is derived from the collider name, e.g. "PlayNowCollider"
                // becomes "PlayNowButton".
                Button button = UiKit.NewButton(colliderNames[i].Replace("Collider", "Button"), root,
                    labels[i], style, hasAnchor ? ButtonLook.World : ButtonLook.Bare,
                    () => OnPage1Button(index));

                UiWorldAnchor anchor = button.gameObject.AddComponent<UiWorldAnchor>();
                UiSettings settings = UiSettings.Instance;
                // The fallback gives each button one third of the width, inset by 10% of a third
                // on each side. For i = 1 that is roughly 0.367 to 0.633. Its vertical band starts
                // at the safe margin plus two body-size lines and is 1.5 button heights tall.
                float slot = 1f / 3f;
                anchor.SetFallback(new Vector2(slot * i + slot * 0.1f, 0f), new Vector2(slot * (i + 1) - slot * 0.1f, 0f),
                    new Vector2(0f, settings.safeMargin + UiKit.BodySize(style) * 2f),
                    new Vector2(0f, settings.safeMargin + UiKit.BodySize(style) * 2f + settings.buttonHeight * 1.5f));
                anchor.minSize = new Vector2(settings.buttonHeight, settings.buttonHeight);
                // Short-circuiting means Bind runs only when a collider exists. The logo art is
                // bound only if that bind succeeds.
                if (hasAnchor && anchor.Bind(collider))
                {
                    GameObject masterLogo = GameObject.Find("MasterLogo");
                    if (masterLogo != null) anchor.BindArt(masterLogo.GetComponent<Renderer>());
                }
                built[i] = button;
            }

            playButton = built[0];
            helpButton = built[1];
            configButton = built[2];

            // The buttons are linked left to right, and the navigator starts on Play.
            List<Selectable> row = new List<Selectable> { playButton, helpButton, configButton };
            UiKit.LinkHorizontal(row);
            root.gameObject.AddComponent<UiNavigator>().defaultSelectable = playButton;

            UiKit.NewPromptBar(root, style, "{Submit} Select   {Navigate} Move");
            BuildCopyright(root);
        }

        // Build-attribution pin beside the anchored buttons.
        private void BuildCopyright(RectTransform root)
        {
            UiSettings s = UiSettings.Instance;
            if (string.IsNullOrEmpty(s.titleCopyrightText)) return; // disabled by config

            // Text height scales with button height, and its box is 1.5 times that. It is pinned
            // to the bottom-right corner, with the x offset negated to move it inward from the
            // right edge.
            float height = s.buttonHeight * s.titleCopyrightFontScale;
            copyrightText = UiKit.NewText("Copyright", root, s.titleCopyrightText, height,
                PaletteRole.MenuText, TextAlignmentOptions.BottomRight);
            copyrightText.textWrappingMode = TextWrappingModes.NoWrap;
            UiKit.Place(copyrightText.rectTransform, new Vector2(1f, 0f), new Vector2(1f, 0f),
                new Vector2(0f, height * 1.5f), new Vector2(-s.titleCopyrightOffset.x, s.titleCopyrightOffset.y));
        }

        // Tracks the title crossfade.
        private void LateUpdate()
        {
            // Each frame the alpha is set to the transition multiplier, so the text fades with the
            // screen transition.
            if (copyrightText != null) copyrightText.canvasRenderer.SetAlpha(ScreenTransition.Multiplier);
        }

        /// <summary>
        /// Any index other than 0 or 1 is treated as config.
        /// </summary>
        private void OnPage1Button(int index)
        {
            if (index == 0) mcp.PlayPressed();
            else if (index == 1) mcp.HelpPressed();
            else mcp.ConfigPressed();
        }

        // ---- Page 2: return to main menu ------------------------------------

        private void BuildPage2()
        {
            RectTransform root = UiKit.NewRect("Page2", canvas.transform);
            UiKit.Stretch(root);
            page2 = root.gameObject;
            UiSettings settings = UiSettings.Instance;

            helpReturnButton = UiKit.NewButton("ReturnToMainMenuButton", root, "Return To Main Menu",
                style, ButtonLook.Solid, () => mcp.ReturnFromHelp());
            // The button is centred at the bottom, 1.25 times the minimum button width, at the
            // same height as the page-1 fallback row.
            UiKit.Place(helpReturnButton.transform as RectTransform, new Vector2(0.5f, 0f), new Vector2(0.5f, 0f),
                new Vector2(settings.buttonMinWidth * 1.25f, settings.buttonHeight),
                new Vector2(0f, settings.safeMargin + UiKit.BodySize(style) * 2f));

            UiNavigator navigator = root.gameObject.AddComponent<UiNavigator>();
            navigator.defaultSelectable = helpReturnButton;
            // Cancel and the button take the same path back to the owner.
            navigator.onCancel = () => mcp.ReturnFromHelp();

            UiKit.NewPromptBar(root, style, "{Submit} Select   {Cancel} Back");
        }

        // ---- Page 3: config --------------------------------------------------

        private void BuildPage3()
        {
            UiSettings settings = UiSettings.Instance;
            RectTransform root = UiKit.NewRect("Page3", canvas.transform);
            UiKit.Stretch(root);
            page3 = root.gameObject;

            // The panel starts with zero height. The ContentSizeFitter below grows it to the
            // layout group's preferred height, while the width stays at twice the minimum button
            // width.
            Image panel = UiKit.NewImage("Panel", root, PaletteRole.MenuPanel, true);
            UiKit.Place(panel.rectTransform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f),
                new Vector2(settings.buttonMinWidth * 2f, 0f), Vector2.zero);

            VerticalLayoutGroup layout = panel.gameObject.AddComponent<VerticalLayoutGroup>();
            int pad = Mathf.RoundToInt(settings.panelPadding);
            layout.padding = new RectOffset(pad, pad, pad, pad);
            layout.spacing = UiKit.Spacing(style);
            layout.childAlignment = TextAnchor.UpperCenter;
            layout.childControlWidth = true;
            layout.childControlHeight = true;
            layout.childForceExpandWidth = true;
            layout.childForceExpandHeight = false;
            ContentSizeFitter fitter = panel.gameObject.AddComponent<ContentSizeFitter>();
            fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

            AddLabel(panel.transform, "Master Volume");
            // The slider runs from 0 to 10, and OnVolumeChanged scales it to the listener's 0 to 1
            // range.
            volumeSlider = UiKit.NewSlider("MasterVolumeSlider", panel.transform, 0f, 10f,
                SaveService.MasterVolume, settings.volumeSliderStep, OnVolumeChanged);
            AddLayout(volumeSlider.gameObject, settings.buttonHeight * 0.7f);

            rumbleGroup = UiKit.NewRect("RumbleGroup", panel.transform).gameObject;
            VerticalLayoutGroup rumbleLayout = rumbleGroup.AddComponent<VerticalLayoutGroup>();
            rumbleLayout.spacing = UiKit.Spacing(style);
            rumbleLayout.childControlWidth = true;
            rumbleLayout.childControlHeight = true;
            rumbleLayout.childForceExpandWidth = true;
            rumbleLayout.childForceExpandHeight = false;
            AddLabel(rumbleGroup.transform, "Rumble");
            // There is no change callback, so the rumble value takes effect only when
            // ReturnFromConfig passes it to the owner.
            rumbleSlider = UiKit.NewSlider("RumbleSlider", rumbleGroup.transform, 0f, 1f,
                SaveService.RumbleScale, settings.rumbleSliderStep, null);
            AddLayout(rumbleSlider.gameObject, settings.buttonHeight * 0.7f);

            controlsButton = UiKit.NewButton("ControlsButton", panel.transform, "Controls",
                style, ButtonLook.Solid, OpenControls);
            AddLayout(controlsButton.gameObject, settings.buttonHeight);

            configReturnButton = UiKit.NewButton("ReturnToMainMenuButton", panel.transform, "Return To Main Menu",
                style, ButtonLook.Solid, ReturnFromConfig);
            AddLayout(configReturnButton.gameObject, settings.buttonHeight);

            configNavigator = root.gameObject.AddComponent<UiNavigator>();
            // The volume slider is always first in the navigation column, so it is a safe default.
            configNavigator.defaultSelectable = volumeSlider;
            configNavigator.onCancel = ReturnFromConfig;

            UiKit.NewPromptBar(root, style, "{Submit} Select   {Cancel} Back   {Navigate} Move / Adjust");
            // The page starts with rumble hidden. RefreshConfigValues sets the real state each
            // time page 3 is shown.
            RebuildConfigNavigation(false);
        }

        private void AddLabel(Transform parent, string text)
        {
            // Spaces are removed from the object name, e.g. "Master Volume" becomes
            // "MasterVolumeLabel".
            TextMeshProUGUI label = UiKit.NewText(text.Replace(" ", "") + "Label", parent, text,
                UiKit.LabelSize(style), PaletteRole.MenuText, TextAlignmentOptions.Center);
            AddLayout(label.gameObject, UiKit.LabelSize(style) * 1.4f);
        }

        private static void AddLayout(GameObject go, float height)
        {
            // Setting both min and preferred height to the same value gives each child a fixed
            // height inside the layout group.
            LayoutElement le = go.AddComponent<LayoutElement>();
            le.minHeight = height;
            le.preferredHeight = height;
        }

        private void RebuildConfigNavigation(bool showRumble)
        {
            // rumbleShown lets Update detect a change in gamepad presence without rebuilding every
            // frame.
            rumbleShown = showRumble;
            rumbleGroup.SetActive(showRumble);

            // The column order is volume, then rumble (only when shown), then controls, then
            // return.
            List<Selectable> column = new List<Selectable> { volumeSlider };
            if (showRumble) column.Add(rumbleSlider);
            column.Add(controlsButton);
            column.Add(configReturnButton);
            UiKit.LinkVertical(column);
        }

        private void RefreshConfigValues()
        {
            // Setting values without notification means OnVolumeChanged does not fire, so this
            // refresh leaves the listener volume untouched.
            volumeSlider.SetValueWithoutNotify(SaveService.MasterVolume);
            rumbleSlider.SetValueWithoutNotify(SaveService.RumbleScale);
            RebuildConfigNavigation(GameInput.GamepadConnected);
            configNavigator.Select(volumeSlider);
        }

        private void Update()
        {
            // Device family can change between visits; keep the rumble slider list
            // accurate while the page is visible and not rebinding.
            if (page3 != null && page3.activeSelf && rebindRoot == null
                && GameInput.GamepadConnected != rumbleShown)
            {
                RebuildConfigNavigation(GameInput.GamepadConnected);
            }
        }

        private void OnVolumeChanged(float value)
        {
            // For example, a slider value of 7 gives 0.7. The clamp keeps the result within 0 to
            // 1.
            AudioListener.volume = Mathf.Clamp01(value * 0.1f);
        }

        private void ReturnFromConfig()
        {
            mcp.ReturnFromConfig(volumeSlider.value, rumbleSlider.value);
        }

        private void OpenControls()
        {
            // Page 3 is hidden while rebinding. The close callback clears rebindRoot, shows the
            // page again, rebuilds navigation for the current device and puts focus back on
            // Controls.
            page3.SetActive(false);
            RebindPanel panel = RebindPanel.Open(canvas.transform, style, () =>
            {
                rebindRoot = null;
                page3.SetActive(true);
                RebuildConfigNavigation(GameInput.GamepadConnected);
                configNavigator.Select(controlsButton);
            });
            rebindRoot = panel.gameObject;
        }
    }
}
