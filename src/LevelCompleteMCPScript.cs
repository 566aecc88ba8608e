/*
 * Only holds a reference to a CenterTopTextScript.
 */
using UnityEngine;
using AgentDestruct;

public class LevelCompleteMCPScript : MonoBehaviour {

	public CenterTopTextScript CenterTopTextScript;
}
