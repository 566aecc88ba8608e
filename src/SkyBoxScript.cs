/*
 * Gives the sky box a random orientation in Awake, each axis drawn from -360 to 360 degrees;
 * ReadRotation replaces it with the rotation saved in SaveService.
 */
using UnityEngine;
using AgentDestruct;

public class SkyBoxScript : MonoBehaviour
{

    float RandomX;
    float RandomY;
    float RandomZ;

    Transform ThisTransform;

    void Awake()
    {
        ThisTransform = transform;
        RandomX = Random.Range(-360f, 360f);
        RandomY = Random.Range(-360f, 360f);
        RandomZ = Random.Range(-360f, 360f);
        ThisTransform.localEulerAngles = new Vector3(RandomX, RandomY, RandomZ);
    }

    public void ReadRotation()
    {
        // Set the stored rotation directly.
        ThisTransform.rotation = Quaternion.Euler(SaveService.SkyBoxRotation);
    }
}
