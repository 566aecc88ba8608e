/*
 * TurnOff disables this object's renderer, while the object itself stays active.
 */
using UnityEngine;

public class LockedDisplaySquareScript : MonoBehaviour
{
    public void TurnOff()
    {
        UnityEngine.Renderer renderer = GetComponent<UnityEngine.Renderer>();
        if (renderer != null) renderer.enabled = false;
    }
}
