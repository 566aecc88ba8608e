using AgentDestruct;
using UnityEngine;

public class EnemyCube4XScript : MonoBehaviour
{
	/// The "MCP" manager object.
	public GameObject MCP = null;
	
	/// <summary>
	/// SendMessage finds this method by name, so renaming it stops SetMCPConnection messages from
	/// reaching this component.
	/// </summary>
	public void SetMCPConnection(GameObject MCP)
	{

	}
}
