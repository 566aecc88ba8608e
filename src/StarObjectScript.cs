/*
 * A target that always starts with a random spin. When a player bullet hits it, it adds
 * OurPointValue to the score, pushes nearby rigidbodies, spawns an effect through the central
 * controller, then hides and deactivates itself. The score board link is private, so it can only
 * be set through SetScoreBoardScriptConnection, and this must happen before the first hit.
 */
using UnityEngine;


public class StarObjectScript : MonoBehaviour
{
	 //Connections
    public CentralControllerScript CentralControllerScript;
    public GameObject MCP;
	public GameObject StarObjectObject;
    public SBSoundPlayerScript SBSoundPlayerScript;
    private SBScoreBoardScript  SBScoreBoardScript;
	
	//Defining Points Values for object when shot
	public int OurPointValue = 150;
	private float radius = 1.0f;
	private float power = 20f;
	
	//Auto Rotate Variables
	private float RandomX;
	private float RandomY;
	private float RandomZ;
	
	
	
	void Awake ()
	{
	
			// Unlike the mine scripts, this spin is not gated by a flag, and each axis gets a
			// torque between -1 and 1.
			RandomX = Random.Range(-1f,1f);
			RandomY = Random.Range(-1f,1f);
			RandomZ = Random.Range(-1f,1f);
			
			Rigidbody ProjectileRigidBody = GetComponent<Rigidbody>();
			
			if(ProjectileRigidBody)
			{
 			 ProjectileRigidBody.AddRelativeTorque(RandomX,RandomY,RandomZ);
			}

	}

	//Communications
    public void SetScoreBoardScriptConnection (SBScoreBoardScript  Incoming)
    {
      this.SBScoreBoardScript  = Incoming;
    }
	
	public void SetCentralControllerConnection (CentralControllerScript Incoming)
    {
	  this.CentralControllerScript = Incoming;
	}
	
		void OnCollisionEnter(Collision  c)
    {
	 	if(c.gameObject.tag=="PlayerBullet")
	 	{
		 SBScoreBoardScript.AddToScore (OurPointValue);
		 ShutDown();
	 	}
	}
	
	public void ShutDown ()
    {
    	Explode();
		CentralControllerScript.CreateMultiEffect(transform.position,transform.rotation,1);
		// StarObjectObject is a separate reference whose renderer is turned off before this object
		// deactivates, so it must be assigned.
		Renderer rend = StarObjectObject.GetComponent<Renderer>();
		
		if (rend){
		     rend.enabled = false; 
		}
		gameObject.SetActive(false);

	
	}
	
	public void Explode()
	{
	 Vector3 TestSphereCenter = transform.position;
	 Collider[] TestColliders = Physics.OverlapSphere(TestSphereCenter, radius);
	 for(int i = 0; i < TestColliders.Length; i++)
	 {
	  if(TestColliders[i] && TestColliders[i].attachedRigidbody)
			{
			  TestColliders[i].attachedRigidbody.AddExplosionForce(power, TestSphereCenter, radius, 3.0f);
			}
	 }
	}
}
