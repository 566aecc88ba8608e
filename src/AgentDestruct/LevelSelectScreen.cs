/*
 * Builds the level select menu as a screen-space canvas with twenty numbered level buttons and a
 * Back button, each reporting its choice to the selection handler by name. Each button follows a
 * matching world object when one binds, and otherwise falls back to a 5 by 4 grid derived from the
 * style. Locked levels are covered and disabled. A navigator picks the starting selection and maps
 * cancel to the same Back action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AgentDestruct
{

    public class LevelSelectScreen : MonoBehaviour
    {
        public const int LevelCount = 20;
        private const int GridColumns = 5;

        private const int GridRows = 4;

        public void Build(LevelSelectMCPScript mcp, MenuStyle style, GameObject[] boxes, GameObject backTarget)
        {
            UiSettings ui = UiSettings.Instance;
            Canvas canvas = UiKit.CreateCanvas("LevelSelectCanvas", style.canvasSortOrder);
            RectTransform root = UiKit.NewRect("Screen", canvas.transform);
            UiKit.Stretch(root);

            GameObject art = GameObject.Find("LevelSelectBGDisplayPlane");
            Renderer mask = art != null ? art.GetComponent<Renderer>() : null;

            var buttons = new Button[LevelCount];
            Button lastOpen = null;
            for (int i = 0; i < LevelCount; i++)
            {
                // boxName is declared inside the loop, so each click lambda captures its own name,
                // for example "Box07" for index 6.
                int level = i + 1;
                string boxName = "Box" + level.ToString("00");
                // If boxes holds fewer than twenty entries, the remaining buttons have no world
                // target, are drawn Filled and are placed only by the grid fallback.
                GameObject box = i < boxes.Length ? boxes[i] : null;
                bool locked = SaveService.IsLevelLocked(level);

                Button button = UiKit.NewButton(boxName + "Button", root, level.ToString(), style, box != null ? ButtonLook.Outline : ButtonLook.Filled, () => mcp.ActOnSelection(boxName));
                UiWorldAnchor anchor = button.gameObject.AddComponent<UiWorldAnchor>();
                anchor.minSize = new Vector2(ui.buttonHeight, ui.buttonHeight);
                // The fallback is set before binding so it already applies when Bind fails or
                // there is no box. Art is bound only after a successful bind, and the renderer may
                // be null when the background plane is absent.
                SetGridFallback(anchor, i, ui, style);
                if (box != null && anchor.Bind(box))
                {
                    anchor.BindArt(mask);
                }

                Image lockOverlay = UiKit.NewImage("LockedOverlay", button.transform, PaletteRole.LockedOverlay, false);
                UiKit.Stretch(lockOverlay.rectTransform);
                lockOverlay.gameObject.SetActive(locked);
                UiKit.SetInteractable(button, !locked);

                buttons[i] = button;
                if (!locked)
                {
                    // Ends as the highest-numbered unlocked level, which becomes the default
                    // selection; if every level is locked, Back is selected instead.
                    lastOpen = button;
                }
            }

            Button back = UiKit.NewButton("BackButtonUi", root, "BACK", style, backTarget != null ? ButtonLook.Outline : ButtonLook.Filled, () => mcp.ActOnSelection("BackButton"));
            UiWorldAnchor backAnchor = back.gameObject.AddComponent<UiWorldAnchor>();
            backAnchor.minSize = new Vector2(ui.buttonMinWidth * 0.5f, ui.buttonHeight);
            // Back falls back to the bottom-left corner, inset by the safe margin, raised by two
            // lines of body text, and half the minimum button width wide.
            backAnchor.SetFallback(new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(ui.safeMargin, ui.safeMargin + UiKit.BodySize(style) * 2f), new Vector2(ui.safeMargin + ui.buttonMinWidth * 0.5f, ui.safeMargin + UiKit.BodySize(style) * 2f + ui.buttonHeight));
            if (backTarget != null && backAnchor.Bind(backTarget))
            {
                backAnchor.BindArt(mask);
            }

            UiNavigator navigator = root.gameObject.AddComponent<UiNavigator>();
            navigator.defaultSelectable = lastOpen != null ? lastOpen : back;
            navigator.onCancel = () => mcp.ActOnSelection("BackButton");

            UiKit.NewPromptBar(root, style, "{Submit} Select   {Cancel} Back   {Navigate} Move");
        }

        private static void SetGridFallback(UiWorldAnchor anchor, int index, UiSettings ui, MenuStyle style)
        {
            // Derive one-fifth and one-quarter cells from the serialized band so the fallback grid follows the style.
            float left = style.gridFallbackMin.x;
            float right = style.gridFallbackMax.x;
            float bottom = style.gridFallbackMin.y;
            float top = style.gridFallbackMax.y;
            // Index 7 gives column 2 and row 1, counted from the top. With a 0..1 band that is min
            // (0.4, 0.5) and max (0.6, 0.75), inset by a quarter of panelPadding (6 by default).
            int column = index % GridColumns;
            int row = index / GridColumns;
            float cellWidth = (right - left) / GridColumns;
            float cellHeight = (top - bottom) / GridRows;
            float pad = ui.panelPadding * 0.25f;
            Vector2 min = new Vector2(left + cellWidth * column, top - cellHeight * (row + 1));
            Vector2 max = new Vector2(left + cellWidth * (column + 1), top - cellHeight * row);
            anchor.SetFallback(min, max, new Vector2(pad, pad), new Vector2(-pad, -pad));
        }
    }

}
