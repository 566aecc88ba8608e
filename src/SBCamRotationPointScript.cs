/*
 * Once BeginRotation is called, Update turns the object about Y every frame by -20 scaled by
 * RotateScale(0.01) and deltaTime. Nothing here clears rotating.
 */
using UnityEngine;
public class SBCamRotationPointScript : MonoBehaviour
{
    Vector3 RotatDir = new Vector3(0, -20, 0);
    bool rotating = false;

    public void BeginRotation()
    {
        rotating = true;
    }
    void Update()
    {
        if (rotating == true)
        {
            ContinueRotation();
        }
    }

    void ContinueRotation()
    {
        transform.Rotate(RotatDir * (AgentDestruct.LegacyTiming.RotateScale(0.01f) * Time.deltaTime));

    }
}
