/*
 * TimeUntilExplosionCalled seconds after Start, asks the central controller for a multi-effect
 * with argument 5 at this object's position and rotation.
 */
using UnityEngine;


public class ExplosionSummonerScript : MonoBehaviour
{
	public float TimeUntilExplosionCalled = 1f;
	
	 //Connections
    public CentralControllerScript CentralControllerScript;
	
	// Use this for initialization
	void Start ()
	{
		Invoke("SummonExplosion",TimeUntilExplosionCalled);
	}
	
	public void SummonExplosion ()
	{
	 CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 5);

	}
    
}
