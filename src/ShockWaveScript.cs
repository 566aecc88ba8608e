/*
 * Declares an empty component class with no members of its own.
 */
using UnityEngine;


public class ShockWaveScript : MonoBehaviour
{

}
