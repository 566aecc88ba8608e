/*
 * Holds inspector settings for movement speed, jump, camera, move thresholds, in-air control
 * scaling, and optional zoom and rotation with their rates and epsilons.
 */
using UnityEngine;

public class TapControl : MonoBehaviour
{
    public float inAirMultiplier = 0.25f;
    public GameObject cameraObject;
    public Transform cameraPivot;
    public float minimumDistanceToMove = 1.0f;
    public float minimumTimeUntilMove = 0.25f;
    public Component jumpButton;
    public float speed;
    public float jumpSpeed;
    public bool zoomEnabled;
    public float zoomEpsilon;
    public float zoomRate;
    public bool rotateEnabled = false;
    public float rotateEpsilon = 1.0f;
}
