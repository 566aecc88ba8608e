/*
 * Applies a one-time random relative torque of up to 0.2 on each axis in Awake, so each cube
 * tumbles differently; without a Rigidbody nothing happens.
 */
using UnityEngine;

public class SpaceJunkCubeScript : MonoBehaviour
{

    float RandomX;
    float RandomY;
    float RandomZ;

    void Awake()
    {
        RandomX = Random.Range(-0.2f, 0.2f);
        RandomY = Random.Range(-0.2f, 0.2f);
        RandomZ = Random.Range(-0.2f, 0.2f);
        Rigidbody TheRigidBody = GetComponent<Rigidbody>();
        if (TheRigidBody)
        {
            TheRigidBody.AddRelativeTorque(RandomX, RandomY, RandomZ);
        }
    }
}
