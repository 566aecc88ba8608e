/*
 * A mine that checks the player ship every TimeBetweenScans seconds. When the ship has a smaller z
 * than the mine and is within DetectionDistance, the mine plays a sound and shoves itself toward
 * the ship. After NumberOfPushesAllowed pushes, scanning stops. Hits from player bullets score and
 * explode it, and contact with the player explodes it without scoring.
 */
using UnityEngine;


public class SpaceMineScript : MonoBehaviour
{

    //Connections
    public CentralControllerScript CentralControllerScript;
    public SB01MCPScript SB01MCPScript;
    public SBSoundPlayerScript  SBSoundPlayerScript;
    public SBScoreBoardScript       SBScoreBoardScript;
	public Transform PlayerShip;
	
	//Defining Number Of Pushes allowed, 1 is standard
	public float DetectionDistance = 16f;
	public float TimeBetweenScans = 1f;
	public int NumberOfPushesAllowed = 1;
	
	//Defining Points Values for object when shot
	public int OurPointValue = 300;
	
	//Pushes already used
	private int PushesUsed = 0;
	
	public int PushForce = 450;
	private float radius = 1.0f;
	private float power = 20f;
	
	
	public bool AutoRotate;
	
	private Transform ThisTransform;
	
	
	//Auto Rotate Variables
	private float RandomX;
	private float RandomY;
	private float RandomZ;
	
	//Velocity Master
	private Rigidbody rb;
	
	//Audio
	private AudioSource audioSource;







	
	void Awake ()
	{
	
		ThisTransform = transform;
		rb = GetComponent<Rigidbody>();
		audioSource = GetComponent<AudioSource>();
		// The first scan runs almost at once and reads PlayerShip.position, so PlayerShip must
		// already be assigned in the inspector or through SetMCPScriptConnection.
		InvokeRepeating("CheckPlayerDistance", 0.00001f, TimeBetweenScans);
		if(AutoRotate)
		{
			RandomX = Random.Range(-1f,1f);
			RandomY = Random.Range(-1f,1f);
			RandomZ = Random.Range(-1f,1f);
			rb.AddRelativeTorque(RandomX,RandomY,RandomZ);
		}
	}

	void CheckPlayerDistance ()
	{
	  // For example, a mine at z 50 and a player at z 40 that is 10 units away passes both checks
	  // with the default range of 16.
	  if(PlayerShip.position.z < ThisTransform.position.z)
	  {
		if(Vector3.Distance(PlayerShip.position, ThisTransform.position)<DetectionDistance)
		{
		   if(audioSource)
		   {
		    audioSource.loop = false;
		    audioSource.Play();
		   }
		
		   PushTowardsPlayer();
		 
	    }
	  }
	}
	
	void StopMovement ()
	{
	  	rb.linearVelocity = Vector3.zero;
		
	}
	
	void PushTowardsPlayer()
	{
		if(PushesUsed < NumberOfPushesAllowed)
		{
		 // Velocity is zeroed first so the push starts from rest. LookAt then turns the mine to
		 // face the ship, and the force is applied along the new forward axis.
		 StopMovement();
	  	 PushesUsed ++;
	  	 ThisTransform.LookAt(PlayerShip);
	      rb.AddRelativeForce(Vector3.forward * PushForce);
		}
		// With the default of 1, the first push makes PushesUsed equal to the limit and scanning
		// is cancelled. With a limit of 0, the first detection cancels scanning without pushing.
		if(PushesUsed==NumberOfPushesAllowed)
		{
	 		CancelInvoke("CheckPlayerDistance");
		}
	}
	
	//Communications
    public void SetScoreBoardScriptConnection (SBScoreBoardScript  Incoming)
    {
      this.SBScoreBoardScript  = Incoming;
    }
	
	   public void SetMCPScriptConnection (SB01MCPScript  Incoming)
    {
      this.SB01MCPScript  = Incoming;
		PlayerShip = this.SB01MCPScript.SendPlayerShipLink();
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
	    else if(c.gameObject.tag == "Player")
	 {
	 ShutDown();
	 }
	}
	
	/// <summary>
	/// Deactivates the mine without force, effect or score.
	/// </summary>
	public void ShutDownNoExplosion ()
    {
        CancelInvoke("CheckPlayerDistance");
		gameObject.SetActive(false);
	
	}
	
	public void ShutDown ()
    {
        CancelInvoke("CheckPlayerDistance");
    	Explode();
		CentralControllerScript.CreateMultiEffect(transform.position,transform.rotation,1);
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
