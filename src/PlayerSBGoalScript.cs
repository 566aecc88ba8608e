/*
 * Broadcasts PlayerHasReachedGoal to every MCP-tagged object and its children when a Player-tagged
 * collider enters this trigger.
 */
using UnityEngine;

public class PlayerSBGoalScript : MonoBehaviour
{
	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Player") {			
			GameObject[] r;
			r = GameObject.FindGameObjectsWithTag("MCP");
			if (r.Length != 0) { 	
				foreach (GameObject g in r) {
					g.BroadcastMessage("PlayerHasReachedGoal");
				}
			}
		}
	}
}
