/*
 * Spins the object about its Y axis each frame, by a fixed angle for each LegacyTiming call unit.
 */
using UnityEngine;
using AgentDestruct;

public class LSBGRotationScript : MonoBehaviour
{
    public float DegreesOfRotationPerCall = 0.3f;
    public float TimeBetweenCalls = 0.05f;

	void Update()
	{
		transform.Rotate (0,DegreesOfRotationPerCall * LegacyTiming.Calls(TimeBetweenCalls),0);
	}
}
