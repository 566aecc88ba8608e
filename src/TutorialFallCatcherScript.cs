/*
 * Only holds a reference to an MCP object.
 */
using UnityEngine;

public class TutorialFallCatcherScript : MonoBehaviour {

	public GameObject MCP;
}
