using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AgentDestruct;

/// <summary>
/// Resume prompt presenter: one screen-space canvas with two buttons,
/// Continue Game (resume the last level) and Start New Game.
/// </summary>
public class ButtonMakerScript : MonoBehaviour
{
    [SerializeField]
    private MenuStyle menuStyle = new MenuStyle();

    private void Awake()
    {
        UiSettings S = UiSettings.Instance;

        Canvas Canvas = UiKit.CreateCanvas("ResumeCanvas",
            menuStyle.canvasSortOrder);
        RectTransform Screen = UiKit.NewRect("Screen", Canvas.transform);
        UiKit.Stretch(Screen);

        Vector2 ButtonSize = new Vector2(S.buttonMinWidth, S.buttonHeight);
        // Each button sits Gap from center, so centers are buttonMinWidth + panelPadding apart and
        // panelPadding separates their edges. Example: width 200, padding 20 gives Gap 110 and a
        // 20 gap.
        float Gap = (S.buttonMinWidth + S.panelPadding) * 0.5f;
        Vector2 RowAnchor = new Vector2(0.5f, menuStyle.lowerRowAnchorY);

        // Two buttons, Continue + Start New Game, linked so Left/Right
        // moves between them.
        Button Continue = UiKit.NewButton("ContinueGameButton", Screen,
            "Continue Game", menuStyle, ButtonLook.Solid, ContinueGame);
        UiKit.Place(Continue.transform as RectTransform, RowAnchor, new Vector2(0.5f, 0.5f),
            ButtonSize, new Vector2(-Gap, 0));

        Button StartNew = UiKit.NewButton("StartNewGameButton", Screen,
            "Start New Game", menuStyle, ButtonLook.Solid, StartNewGame);
        UiKit.Place(StartNew.transform as RectTransform, RowAnchor, new Vector2(0.5f, 0.5f),
            ButtonSize, new Vector2(Gap, 0));

        List<Selectable> Row = new List<Selectable>();
        Row.Add(Continue);
        Row.Add(StartNew);
        UiKit.LinkHorizontal(Row);

        UiNavigator Nav = Screen.gameObject.AddComponent<UiNavigator>();
        // Continue has focus at start, so Submit without moving resumes the last level.
        Nav.defaultSelectable = Continue;

        UiKit.NewPromptBar(Screen, menuStyle,
            "{Submit} Select   {Navigate} Move");
    }

    private void ContinueGame()
    {
        SceneFlow.Load(SaveService.LastLevelLoaded);
    }

    private void StartNewGame()
    {
        // Decline the resume prompt's level and start fresh.
        SaveService.GameIsInProgress = false;
        SceneFlow.Load(0);
    }

}
