/*
 * Holds a single public Vector3, pushAmt, and has no methods.
 */
using UnityEngine;

public class PlayerHitReactionScript : MonoBehaviour
{
    public Vector3 pushAmt;
}
