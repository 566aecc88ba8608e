using UnityEngine;

// Hands the player reference to every object tagged "EnemiesWaiting".
public class PlayerNotifyToTags : MonoBehaviour
{
    public GameObject LinkToSelf;

    /// <summary>
    /// Runs in Awake, so only active objects already tagged EnemiesWaiting receive the player.
    /// Receivers without the method are skipped.
    /// </summary>
    private void Awake()
    {
        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("EnemiesWaiting");
        foreach (GameObject g in allObjects)
        {
            g.SendMessage("SetConnectionToPlayer", LinkToSelf, SendMessageOptions.DontRequireReceiver);
        }
    }
}
