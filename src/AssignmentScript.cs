/*
 * Declares a MonoBehaviour component that has no fields or methods.
 */
using UnityEngine;
using AgentDestruct;

public class AssignmentScript : MonoBehaviour
{
	
}
