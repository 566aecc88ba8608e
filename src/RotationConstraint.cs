/*
 * Holds a constraint axis with its min and max values.
 */
using UnityEngine;

using AgentDestruct;

public class RotationConstraint : MonoBehaviour
{
	public ConstraintAxis axis;
	public float min;
	public float max;
}
