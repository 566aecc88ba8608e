/*
 * Spins the object about its local Y axis at RotationSpeed degrees per second; the speed is read
 * once, in Awake.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public float RotationSpeed = 5.0f;
    Vector3 RotatDir;

    void Awake()
    {
        RotatDir = new Vector3(0, RotationSpeed, 0);
    }

    void Update()
    {
        transform.Rotate(RotatDir * Time.deltaTime);
    }
}
