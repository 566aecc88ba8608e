/*
 * Death screen controller. Start reads score, lives and the last loaded level from SaveService and
 * hands them to YouDiedTextScript, then loads that level. Update also loads it again on any
 * continue press.
 */
using UnityEngine;

using AgentDestruct;

public class YouDiedMCPScript : MonoBehaviour {
	
	bool TouchDetectionActive = true;

	public YouDiedTextScript YouDiedTextScript;
	private int PlayerLivesRemaining;
	private int PlayerScore;
	private int CurrentLevel;

	void Start () {
		
		// Must run first, because it sets CurrentLevel. Without it, LoadCurrentLevel would load
		// index 0.
		LoadInScoreAndLivesCounts();
		LoadCurrentLevel();
	}
	
	public void LoadInScoreAndLivesCounts () {
		PlayerScore = SaveService.PlayerScore;
		PlayerLivesRemaining = SaveService.PlayerLives;
		// The level number comes from SaveService.LastLevelLoaded, and it is the scene that
		// LoadCurrentLevel reloads.
		CurrentLevel = SaveService.LastLevelLoaded;

		YouDiedTextScript.SetAllData (PlayerLivesRemaining,CurrentLevel,PlayerScore);
		YouDiedTextScript.UpdateDisplay();		
	}

	public void LoadCurrentLevel () {
		SceneFlow.Load(CurrentLevel);
	}

	void Update () {
		// TouchDetectionActive starts true and nothing here clears it, so every continue press
		// triggers a load.
		if (TouchDetectionActive && GameInput.ContinuePressedThisFrame) {
			LoadCurrentLevel();
		}
	}
}
