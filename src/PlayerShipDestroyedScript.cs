/*
 * Plays the ship-destroyed explosion sequence each time the object is enabled. Effect 11 is
 * spawned at the first point right away, then effect 1 at points one, two and three after 0.3, 1.0
 * and 1.2 s through Invoke, which counts scaled time. CentralControllerScript and all three points
 * must be assigned before enabling.
 */
using UnityEngine;

public class PlayerShipDestroyedScript : MonoBehaviour
{
	public CentralControllerScript CentralControllerScript;
	
	private float ExploDelay01 = 0.3f;
	private float ExploDelay02 = 1.0f;
	private float ExploDelay03 = 1.2f;
	
	// Transforms
	public Transform ExplosionSpawnPoint01;
	public Transform ExplosionSpawnPoint02;
	public Transform ExplosionSpawnPoint03;
	
	private void OnEnable() {
		CentralControllerScript.CreateMultiEffect(ExplosionSpawnPoint01.position, ExplosionSpawnPoint01.rotation, 11);
		Invoke("CallExplosion01", ExploDelay01);
		Invoke("CallExplosion02", ExploDelay02);
		Invoke("CallExplosion03", ExploDelay03);		
	}
	
	private void CallExplosion01() {		
		CentralControllerScript.CreateMultiEffect(ExplosionSpawnPoint01.position, ExplosionSpawnPoint01.rotation, 1);	
	}
	
	private void CallExplosion02() {		
		CentralControllerScript.CreateMultiEffect(ExplosionSpawnPoint02.position, ExplosionSpawnPoint02.rotation, 1);	
	}
	
	private void CallExplosion03() {
		CentralControllerScript.CreateMultiEffect(ExplosionSpawnPoint03.position, ExplosionSpawnPoint03.rotation, 1);	
	}	
}
