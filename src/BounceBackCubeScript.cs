/*
 * Component that only stores one GameObject reference, set in the inspector.
 */
using UnityEngine;

public class BounceBackCubeScript : MonoBehaviour {
	
	public GameObject TeleportationTarget;

}
