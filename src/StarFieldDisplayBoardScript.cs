/*
 * Spins the object about Y each frame, by 0.1 degrees for each LegacyTiming.Calls(0.05) unit.
 */
using UnityEngine;
using AgentDestruct;

public class StarFieldDisplayBoardScript : MonoBehaviour
{
    private float DegreesOfRotationPerCall = 0.1f;
    private float TimeBetweenCalls = 0.05f;

    private void Update()
    {
        transform.Rotate(0, DegreesOfRotationPerCall * LegacyTiming.Calls(TimeBetweenCalls), 0);
    }
}
