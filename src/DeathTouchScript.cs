/*
 * Component holding a single public GameObject reference named MCP, with no methods.
 */
using UnityEngine;
using AgentDestruct;

public class DeathTouchScript : MonoBehaviour
{
	
		public GameObject MCP;
	
}
