/*
 * On Start, passes SaveService.PlayerScore to the assigned HighScoreScript's EnterHighScore.
 */
using AgentDestruct;
using UnityEngine;

public class ScoreSubmissionScript : MonoBehaviour
{
    public HighScoreScript HighScoreScript;

    void Start()
    {
        HighScoreScript.EnterHighScore(SaveService.PlayerScore);
    }
}
