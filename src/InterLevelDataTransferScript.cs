/*
 * Only holds a reference to the high score object and its script.
 */
using UnityEngine;

public class InterLevelDataTransferScript : MonoBehaviour {
	
	public GameObject HighScores;
	public HighScoreScript HighScoreScript;

}
