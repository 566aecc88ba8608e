/*
 * Declares a MonoBehaviour component that has no fields or methods.
 */
using UnityEngine;

public class CubeRotationScript : MonoBehaviour
{
	
}
