/*
 * Stores lives, level and score as public fields given through SetAllData. Awake calls GUITurnOff.
 */
using UnityEngine;

using AgentDestruct;

public class YouDiedTextScript : MonoBehaviour {	
	
	public int LevelCompleted;
	public int Score;
	public int LivesRemaining;
		
	void Awake () {
		GUITurnOff();
	}

	public void GUITurnOff () {
	}
	
	public void UpdateDisplay () {
	}
	
	/// <summary>
	/// The arguments come in the order lives, level, score, which differs from the field order.
	/// </summary>
	public void SetAllData ( int IncomingLivesRemaining, int IncomingLevel, int IncomingScore ) {
		LevelCompleted 	= IncomingLevel;
		Score 			= IncomingScore;
		LivesRemaining 	= IncomingLivesRemaining;		
	}		

}
