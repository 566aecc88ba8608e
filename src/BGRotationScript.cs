using UnityEngine;

public class BGRotationScript : MonoBehaviour
{
    float DegreesOfRotationPerCall = 0.3f;
    private float TimeBetweenCalls = 0.05f;
    // Update is called once per frame
    void Update()
    {
        //Rotate this gameobject around the Y axis by a certain number of degrees per call (default is 0.3)
        transform.Rotate(0, DegreesOfRotationPerCall * AgentDestruct.LegacyTiming.Calls(TimeBetweenCalls), 0);
    }
}
