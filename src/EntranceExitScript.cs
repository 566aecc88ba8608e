using UnityEngine;

// Exit gate trigger: notifies the level controller when the player arrives.
public class EntranceExitScript : MonoBehaviour
{
    public GameObject MCP;

    public void SetMCPConnection(GameObject Incoming)
    {
        MCP = Incoming;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            // MCP must be connected before the player arrives. The broadcast also reaches MCP's
            // children.
            MCP.BroadcastMessage("PlayerHasReachedEntranceExit");
        }
    }
}
