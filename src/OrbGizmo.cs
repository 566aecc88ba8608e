/*
 * Empty component that declares no fields or methods.
 */
using UnityEngine;

using AgentDestruct;

public class OrbGizmo : MonoBehaviour {
	
}
