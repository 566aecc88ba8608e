/*
 * Builds and updates a fixed-size high score table under a given parent. Build creates a title row
 * and one row per entry, each with rank, name and score texts in fractional columns, and keeps the
 * texts and row backgrounds in parallel arrays. Refresh writes names and scores into those rows
 * and tints one row as highlighted. Build must therefore run before Refresh, and it fixes how many
 * rows Refresh touches. SetVisible shows or hides the whole panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AgentDestruct
{

    public class HighScorePanel : MonoBehaviour
    {
        /// <summary>
        /// Labels for the first ten rows; Build composes a label for any row beyond these.
        /// </summary>
        private static readonly string[] Ranks = { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th" };

        private TextMeshProUGUI[] nameText;
        private TextMeshProUGUI[] scoreText;
        private Image[] rowBackground;
        /// <summary>
        /// Row count set by Build; Refresh loops over this count, not over the lengths of its input
        /// arrays.
        /// </summary>
        private int count;

        public void Build(Transform parent, MenuStyle style, int rowCount)
        {
            UiSettings ui = UiSettings.Instance;
            count = rowCount;
            nameText = new TextMeshProUGUI[count];
            scoreText = new TextMeshProUGUI[count];
            rowBackground = new Image[count];

            // The cast assumes this object already carries a RectTransform, as UI objects do.
            RectTransform panel = (RectTransform)transform;
            panel.SetParent(parent, false);

            float rowHeight = UiKit.RowHeight(style);
            float gap = UiKit.Spacing(style) * 0.5f;
            float width = ui.buttonMinWidth * ui.highScorePanelWidthScale;
            // Height fits the title row plus count rows, with a gap after each entry row:
            // rowHeight 72, gap 12 and ten rows give 72*11 + 12*10 = 912. With the defaults, width
            // is 360 * 2.5 = 900.
            UiKit.Place(
                panel,
                new Vector2(0.5f, ui.highScorePanelAnchorY),
                new Vector2(0.5f, 0.5f),
                new Vector2(width, rowHeight * (count + 1) + (gap * count)),
                Vector2.zero);

            Image title = UiKit.NewImage("TitleRow", panel, PaletteRole.TableHeader, false);
            UiKit.Place(title.rectTransform, new Vector2(0.5f, 1f), new Vector2(0.5f, 1f), new Vector2(width, rowHeight), Vector2.zero);
            UiKit.Stretch(UiKit.NewText("Title", title.transform, "HIGH SCORES", UiKit.TitleSize(style), PaletteRole.MenuText, TMPro.TextAlignmentOptions.Center).rectTransform);

            for (int row = 0; row < count; row++)
            {
                Image background = UiKit.NewImage("Row" + (row + 1).ToString("00"), panel, PaletteRole.TableRow, false);
                // Each row is pinned to the top edge and moved down by (index + 1) row steps, so
                // row 0 sits one row and one gap below the top: -(72 + 12) = -84 with the numbers
                // above, just under the title.
                UiKit.Place(
                    background.rectTransform,
                    new Vector2(0.5f, 1f),
                    new Vector2(0.5f, 1f),
                    new Vector2(width, rowHeight),
                    new Vector2(0f, -(rowHeight + gap) * (row + 1)));
                rowBackground[row] = background;

                // Rows past the ten stored labels take the number plus "th", so row index 10 reads
                // "11th".
                RectTransform rank = UiKit.NewText(
                    "Rank",
                    background.transform,
                    row < Ranks.Length ? Ranks[row] : (row + 1).ToString() + "th",
                    UiKit.LabelSize(style),
                    PaletteRole.MenuText,
                    TMPro.TextAlignmentOptions.Left).rectTransform;
                // Rank, name and score split the row at highScoreRankColumnEnd and
                // highScoreNameColumnEnd (0.22 and 0.7 by default). Those fractions must stay
                // between 0 and 1 and in increasing order, or the columns overlap.
                SetColumn(rank, 0f, ui.highScoreRankColumnEnd, ui.panelPadding);

                nameText[row] = UiKit.NewText(
                    "Name",
                    background.transform,
                    string.Empty,
                    UiKit.LabelSize(style),
                    PaletteRole.MenuText,
                    TMPro.TextAlignmentOptions.Left);
                SetColumn(nameText[row].rectTransform, ui.highScoreRankColumnEnd, ui.highScoreNameColumnEnd, ui.panelPadding);

                scoreText[row] = UiKit.NewText(
                    "Score",
                    background.transform,
                    string.Empty,
                    UiKit.LabelSize(style),
                    PaletteRole.MenuText,
                    TMPro.TextAlignmentOptions.Right);
                SetColumn(scoreText[row].rectTransform, ui.highScoreNameColumnEnd, 1f, ui.panelPadding);
            }
        }

        private static void SetColumn(RectTransform rt, float x0, float x1, float inset)
        {
            // Align all rows to explicit starting and ending columns instead of relying on incidental text widths.
            rt.anchorMin = new Vector2(x0, 0f);
            rt.anchorMax = new Vector2(x1, 1f);
            rt.offsetMin = new Vector2(inset, 0f);
            rt.offsetMax = new Vector2(-inset, 0f);
        }

        public void Refresh(string[] names, int[] scores, int highlightIndex)
        {
            for (int i = 0; i < count; i++)
            {
                // Missing or null names and missing scores show as blank, so short arrays leave
                // the trailing rows empty. A highlightIndex outside 0..count-1, such as -1,
                // highlights no row.
                nameText[i].text = i < names.Length && names[i] != null ? names[i] : string.Empty;
                scoreText[i].text = i < scores.Length ? scores[i].ToString() : string.Empty;
                rowBackground[i].color = UiKit.C(i == highlightIndex ? PaletteRole.TableRowHighlight : PaletteRole.TableRow);
            }
        }

        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
    }

}
