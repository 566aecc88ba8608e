/*
 * Holds an inspector-set gateway number, which defaults to 1.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour
{
    public int GateWayNumber = 1;
}
