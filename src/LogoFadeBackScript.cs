/*
 * Pushes the object along world +Z each frame, by a fixed distance for each LegacyTiming call
 * unit. RightYourSelf does nothing.
 */
using UnityEngine;
using AgentDestruct;

public class LogoFadeBackScript : MonoBehaviour
{
    private float MovementCallSpeed = 0.01f;
    private float LogoMoveSpeed = 0.005f;

    void Update()
    {
        Vector3 NewPosition = transform.position;
        NewPosition.z += LogoMoveSpeed * LegacyTiming.Calls(MovementCallSpeed);
        transform.position = NewPosition;
    }

    public void RightYourSelf()
    {
    }
}
