/*
 * Component that only holds level, score and lives integers as public fields.
 */
using UnityEngine;

using AgentDestruct;

public class CenterTopTextScript : MonoBehaviour {

	public int LevelCompleted;
	public int Score;
	public int LivesRemaining;


}
