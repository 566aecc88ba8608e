using UnityEngine;

public class DepositTrigger : MonoBehaviour {
	/// The list of particle systems.
	public Component[] emitters;
	
	/// The depository GameObject.
	public GameObject depository;
}
