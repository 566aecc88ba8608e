/*
 * Holds inspector references to the central controller and player ship transform, with no
 * behaviour of its own.
 */
using UnityEngine;

public class GroundControlScript : MonoBehaviour
{
    public CentralControllerScript CentralControllerScript;
    public Transform PlayerShip;
}
