/*
 * Goal component that only stores the MCP object passed to SetMCPConnection.
 */
using UnityEngine;

public class LevelGoalScript : MonoBehaviour {

	public GameObject MCP;

	public void SetMCPConnection ( GameObject MCP ) {
		this.MCP = MCP;
	}
}
