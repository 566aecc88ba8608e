/*
 * Logs the saved progress values from SaveService once at start, printing the in-progress flag as
 * 1 or 0.
 */
using AgentDestruct;
using UnityEngine;

public class PlayerPrefsReaderScript : MonoBehaviour
{
    void Start()
    {
        Debug.Log("LastLevelLoaded = " + SaveService.LastLevelLoaded + " PlayerScore = " + SaveService.PlayerScore);
        Debug.Log("PlayerLives = " + SaveService.PlayerLives + " NextLevelToLoad = " + SaveService.NextLevelToLoad);
        Debug.Log("GameIsInProgress = " + (SaveService.GameIsInProgress ? 1 : 0));
    }
}
