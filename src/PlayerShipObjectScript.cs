/*
 * Swaps the renderer's material between the shield-on and shield-off materials. The renderer is
 * cached in Awake and fetched again if a call arrives first.
 */
using UnityEngine;

public class PlayerShipObjectScript : MonoBehaviour
{
	public Material ShieldOffMaterial;
	public Material ShieldOnMaterial;

	private Renderer rend;

	private void Awake() {
		rend = GetComponent<Renderer>();
	}

	public void TurnShieldOn() {
		if (rend == null) rend = GetComponent<Renderer>();
		rend.material = ShieldOnMaterial;
	}
	
	public void TurnShieldOff() {
		if (rend == null) rend = GetComponent<Renderer>();
		rend.material = ShieldOffMaterial;
	}
}
