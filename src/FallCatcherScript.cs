/*
 * Trigger volume that broadcasts PlayerHasHitFallCatcher to the connected MCP object when a
 * Player-tagged collider enters it.
 */
using UnityEngine;

using AgentDestruct;

public class FallCatcherScript : MonoBehaviour {
	
	public GameObject MCP;

	public void SetMCPConnection ( GameObject Incoming ) {
		MCP = Incoming;
	}

	void OnTriggerEnter ( Collider c )  
	{		
		if ( c.gameObject.tag=="Player" ) 
		{		
			// MCP has to be assigned first, either in the inspector or through SetMCPConnection.
			MCP.BroadcastMessage("PlayerHasHitFallCatcher");
		}
	}

}
