/*
 * Only holds a collider prefab and a deposit trigger reference.
 */
using UnityEngine;

public class PickupManager : MonoBehaviour {

	public GameObject colliderPrefab ;
	public DepositTrigger depositTrigger ;

}
