/*
 * Component that stores one GameObject reference, ObjectToTrigger, and has no methods.
 */
using UnityEngine;
using AgentDestruct;

public class ElevatorTriggerScript : MonoBehaviour
{
public GameObject ObjectToTrigger;
}
