/*
 * Only holds an emitter component, an index and a collected-particle object.
 */
using UnityEngine;

public class ParticlePickup : MonoBehaviour {
	
	public Component emitter;
	public int index;
	public GameObject collectedParticle;
	
}
