/*
 * Trigger that broadcasts PlayerHasReachedWaypoint, with its WayPointIDNumber (default 2) as the
 * argument, to the MCP when a Player-tagged collider enters it.
 */
using UnityEngine;
using AgentDestruct;

public class WayPointTriggerScript : MonoBehaviour {
	
	public GameObject MCP;
	
	public int WayPointIDNumber = 2;

	public void SetMCPConnection ( GameObject Incoming ) {
		MCP = Incoming;
	}

	void OnTriggerEnter ( Collider c ) {
		if ( c.gameObject.tag=="Player" ) {
			// MCP has to be set, in the inspector or through SetMCPConnection, before a player
			// reaches this trigger.
			MCP.BroadcastMessage("PlayerHasReachedWaypoint",WayPointIDNumber);
		}
	}	
}
