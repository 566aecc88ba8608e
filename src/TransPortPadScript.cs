/*
 * Holds an MCP reference; SetMCPConnection accepts one but leaves the field unchanged.
 */
using UnityEngine;

public class TransPortPadScript : MonoBehaviour
{
    public GameObject MCP;
    public void SetMCPConnection(GameObject MCP)
    {

    }
}
