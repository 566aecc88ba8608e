/*
 * When StartRotationEnabled is set, gives the strip a small random spin of up to 0.2 per axis. On
 * any collision it asks the central controller to create a sound player with argument 6 at the
 * strip's position.
 */
using UnityEngine;


public class SpikeStripScript : MonoBehaviour
{
    //Auto Rotate Variables
	private float RandomX;
	private float RandomY;
	private float RandomZ;
	
	public bool StartRotationEnabled;
	
	//Connections
	public CentralControllerScript CentralControllerScript;

	

	
	void Awake ()
	{
		if(StartRotationEnabled)
		{
			RandomX = Random.Range(-0.2f,0.2f);
			RandomY = Random.Range(-0.2f,0.2f);
			RandomZ = Random.Range(-0.2f,0.2f);
			
			Rigidbody ProjectileRigidBody = GetComponent<Rigidbody>();
			
			if(ProjectileRigidBody)
			{
 			 ProjectileRigidBody.AddRelativeTorque(RandomX,RandomY,RandomZ);
			}

		}
		// If no object named CentralController exists, the field keeps its inspector value.
		GameObject goCC = GameObject.Find("CentralController");
		
		if (goCC) {
			 CentralControllerScript = goCC.GetComponent<CentralControllerScript>();
		}
	}
	
	void OnCollisionEnter(Collision  c)
    {

		  CentralControllerScript.CreateAASoundPlayer(transform.position,transform.rotation,6);

	}
}
