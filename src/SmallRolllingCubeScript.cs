using AgentDestruct;
using UnityEngine;

public class SmallRolllingCubeScript : MonoBehaviour
{
	/// The "MCP" manager object.
	public GameObject MCP = null;
}
