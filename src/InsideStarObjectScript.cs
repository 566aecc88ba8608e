/*
 * Component with an MCP field and an empty SetMCPConnection message handler.
 */
using UnityEngine;

public class InsideStarObjectScript : MonoBehaviour
{
    public GameObject MCP;

    public void SetMCPConnection(GameObject MCP)
    {
    }
}
