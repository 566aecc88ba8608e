/*
 * Empty component that declares nothing.
 */
using UnityEngine;

public class TutorialTextScript : MonoBehaviour {
	
}
