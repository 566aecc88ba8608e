/*
 * Declares only a hidden acceleration threshold field, defaulting to 2.
 */
using UnityEngine;

public class ShakeDetectorScript : MonoBehaviour
{
    [HideInInspector] public float kEraseAccelerationThreshold = 2;
}
