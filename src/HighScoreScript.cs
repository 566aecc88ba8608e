/*
 * Keeps a top-maxEntryCount high score table saved through SaveService and shows it on a canvas
 * built in code. OnEnable loads the saved slots, pads them with "Empty" placeholders, copies them
 * into display arrays, builds the panels once and applies DisplayMode. EnterHighScore inserts the
 * new score. If the score does not place, the plain score display appears and restart input is
 * re-enabled. If it places, the name panel opens, and its confirm callback runs ProcessTextInput
 * and ChangeName, which writes the name, saves it, highlights the row and re-enables restart.
 * OnDisable saves the entries again.
 */
using UnityEngine;
using System.Collections.Generic;

using AgentDestruct;

/// <summary>
/// One table row. Its name and score are saved per slot index through SaveService.
/// </summary>
[System.Serializable]
public class Entry {
	/// <summary>
	/// A score of zero marks an empty slot. LoadEntries drops saved zero scores, and InsertEntry
	/// places a new score before the first zero.
	/// </summary>
	public float score = 0.0f;
	public string name = "";
}

public class HighScoreScript : MonoBehaviour {

	public string InputString = "";
	public string IncomingName = "";

	public int lengthOfField = 10;
	
	private bool NameEntryActive;
	
	private int DisplayMode = 1; // 0 is nothing, 1 is show high scores, 2 is enter name

	/// <summary>
	/// After LoadEntries this list holds exactly maxEntryCount rows, and InsertEntry trims it back
	/// to that size.
	/// </summary>
	private List<Entry> entries = new List<Entry>();
	/// <summary>
	/// Display copies of the entries. They are resized to maxEntryCount, and the scores are
	/// truncated to int.
	/// </summary>
	string[] DisplayNamesArray = new string[0];
	int[] DisplayScoresArray = new int[0];
	
	public GameObject TapToPlayAgainObject;	
	public GOScreenTouchDetectorScript GOScreenTouchDetectorScript;

	public GameObject GOScoreDisplay;
	public GOScoreDisplayScript GOScoreDisplayScript;

	[HideInInspector]
    public GUISkin ActiveSkin,iP4Skin;

	public string ConsoleEntry = "";
	int ScoreForGUI = 0;
	
	public int maxEntryCount = 10;
    public int maxNameLength = 10;

    /// <summary>
    /// Row chosen by EnterHighScore. ProcessTextInput later writes the confirmed name into it.
    /// </summary>
    private int HighScoreSlotToWriteTo = 0;

    // The table and the name entry panel are built in code, on a canvas of their own.

    [SerializeField]
    private MenuStyle menuStyle = new MenuStyle();
    private HighScorePanel table;
    private NameEntryPanel nameEntry;
    /// <summary>
    /// Row to highlight in the table. -1 means no highlight.
    /// </summary>
    private int highlightIndex = -1;

    private void OnEnable()
    {
        // The order matters. The arrays are filled before BuildUi, whose first refresh shows them,
        // and ApplyDisplayMode does nothing until the table exists.
        LoadEntries();
        SetupHighscoreTableText();
        BuildUi();
        ApplyDisplayMode();
    }

    private void OnDisable()
    {
        SaveEntries();
    }

    private void BuildUi()
    {
        // Guard so that re-enabling the component does not build a second canvas.
        if (table != null) return;

        Canvas canvas = UiKit.CreateCanvas("HighScoreCanvas", menuStyle.canvasSortOrder);

        table = new GameObject("HighScorePanel",
            typeof(RectTransform)).AddComponent<HighScorePanel>();
        table.Build(canvas.transform, menuStyle, maxEntryCount);

        nameEntry = new GameObject("NameEntryPanel",
            typeof(RectTransform)).AddComponent<NameEntryPanel>();
        nameEntry.Build(canvas.transform, menuStyle, maxNameLength, OnNameConfirmed);
        nameEntry.gameObject.SetActive(false);

        RefreshTable();
    }

    private void ApplyDisplayMode()
    {
        // nameEntry is created together with table, so checking table alone covers both.
        if (table == null) return;
        table.SetVisible(DisplayMode == 1);
        nameEntry.gameObject.SetActive(DisplayMode == 2);
        NameEntryActive = (DisplayMode == 2);
    }

    private void RefreshTable()
    {
        if (table != null)
            table.Refresh(DisplayNamesArray, DisplayScoresArray, highlightIndex);
    }

    // Entry panel commit path. Entry panel displays the name as the user
    // types, so only the committed callback updates Entry.name.
    private void OnNameConfirmed(string name)
    {
        ConsoleEntry = name;
        // Remembered so the next name entry opens prefilled with this name.
        SaveService.LastHighscoreName = name;
        ProcessTextInput(name);
    }

	/// <summary>
	/// Writes the name into the slot picked by EnterHighScore, then returns to the table view (mode
	/// 1).
	/// </summary>
	public void ProcessTextInput ( string Incoming ) {
		ConsoleEntry = Incoming;
		ChangeName( HighScoreSlotToWriteTo, Incoming );
        DisplayMode = 1;
        ApplyDisplayMode();
	}

	/// <summary>
	/// Overwrites the first maxEntryCount saved slots with an empty name and a zero score, so the
	/// reload turns every row into an "Empty" placeholder.
	/// </summary>
	public void WipeoutPrefs () {
        for (int i = 0; i < maxEntryCount; ++i) {
            SaveService.SetHighScore(i, "", 0f);
        }
        LoadEntries();
        SetupHighscoreTableText();
        ApplyDisplayMode();
    }

    /// <summary>
    /// Writes each row to its own slot index. Placeholders are saved with score 0, which
    /// LoadEntries drops on the next load.
    /// </summary>
    public void SaveEntries()
    {
        for (int i = 0; i < entries.Count; ++i)
            SaveService.SetHighScore(i, entries[i].name, entries[i].score);
    }

    // Redirects file of entries to SimpleHighScoreDisplayArrays
    private void SetupHighscoreTableText()
    {
        // Reallocates only on the first call (the arrays start at length 0) or after maxEntryCount
        // changes.
        if (DisplayNamesArray.Length != maxEntryCount)
        {
            DisplayNamesArray = new string[maxEntryCount];
            DisplayScoresArray = new int[maxEntryCount];
        }
        int i = 0;
        foreach (Entry entry in entries)
        {
            if (i >= maxEntryCount) break;
            DisplayNamesArray[i] = entry.name;
            DisplayScoresArray[i] = (int)entry.score;
            ++i;
        }
        RefreshTable();
    }

	public void ChangeName ( int Index, string NewName ) {
        // An out-of-range index changes no name, but the save, highlight and restart steps still
        // run.
        if (Index >= 0 && Index < entries.Count) entries[Index].name = NewName;
        // backup
		SaveEntries();
		SaveService.Save();
		
		highlightIndex = Index;
        SetupHighscoreTableText();

        // Reengage
		if (TapToPlayAgainObject!=null) UnityCompat.SetActiveRecursively(TapToPlayAgainObject, true);
        // Restart input is re-enabled only after a name is committed.
        GOScreenTouchDetectorScript.ActivateReStartTouchDetection();
    }

	public void LoadEntries()
    {
        entries.Clear();
        // Zero-score slots are skipped, so saved gaps close up. For example, saved scores 500, 0,
        // 300 load as 500, 300, then Empty placeholders.
        for (int i = 0; i < maxEntryCount; ++i)
        {
            Entry entry = new Entry();
            entry.name = SaveService.GetHighScoreName(i);
            entry.score = SaveService.GetHighScoreScore(i);
            if (entry.score != 0) entries.Add(entry);
        }
        // Hold the placeholder
        while (entries.Count < maxEntryCount)
        {
            Entry entry = new Entry();
            entry.name = "Empty";
            entry.score = 0;
            entries.Add(entry);
        }
        if (entries.Count > maxEntryCount)
            entries.RemoveRange(maxEntryCount, entries.Count - maxEntryCount);
    }

	/// <summary>
	/// Inserts before the first row with a lower score or a zero score, so an equal score lands
	/// after the existing one. For example, with [900, 500, 0, ...] a score of 600 goes in at index
	/// 1, the 11th row is trimmed, and 1 is returned. If no row qualifies, nothing is inserted and
	/// IndexOf returns -1.
	/// </summary>
	public int InsertEntry(float score) {
		Entry entry = new Entry();
		entry.score = score;
		
		for ( int i = 0; i < entries.Count; i++ ){
			if ( ( entry.score > entries[i].score ) || ( entries[i].score == 0 ) ) { 
					entries.Insert(i,entry);
					break;
			}
		}
		// The new row sits at index 9 or lower, so trimming removes only the row pushed past the
		// end.
		if ( entries.Count > maxEntryCount ) entries.RemoveRange(maxEntryCount, entries.Count-maxEntryCount);
		
		SetupHighscoreTableText();
        return entries.IndexOf(entry);
	}
	
	public void EnterHighScore(float score) {
		
		// Cleared first so a previous highlight does not carry over to a low score.
		highlightIndex = -1;
		int index = InsertEntry(score);
		
		// -1 comes from InsertEntry when the score beat no row and no zero slot was left.
		if ( index == -1 ) {
			// Not a high score

			// Turn on the display
			if ( GOScoreDisplay!=null ) UnityCompat.SetActiveRecursively(GOScoreDisplay, true);
            // Called after the display object is activated. DisplayScore acquires its HUD itself
            // in case Awake has not run yet.
            GOScoreDisplayScript.DisplayScore(score);

			// Re-engage the input trigger
			if (TapToPlayAgainObject!=null) UnityCompat.SetActiveRecursively(TapToPlayAgainObject, true);
            GOScreenTouchDetectorScript.ActivateReStartTouchDetection();
            // Keep the highscore table visible (score too low to enter)
            DisplayMode = 1;
            ApplyDisplayMode();

         } else {
			// Kept until the name is confirmed, then used by ProcessTextInput.
			HighScoreSlotToWriteTo = index;

            // Show the name entry panel
            DisplayMode = 2;

            // Truncated to int for the name panel.
            ScoreForGUI = (int)score;

            highlightIndex = index;
            RefreshTable();
            ApplyDisplayMode();
            // Opens the panel prefilled with the last confirmed name from SaveService.
            nameEntry.Open(ScoreForGUI, SaveService.LastHighscoreName);
        }
	}
	
}
