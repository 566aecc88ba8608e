using UnityEngine;


//Attached To ClassicMenuMain : attaches to SkyBoxPivot

public class SkyBoxRecallRotation : MonoBehaviour
{

    //Set From Previous Level's Custom Renderer Settings Script
	
	private Transform ThisTransform;
	
	void Awake ()
	{
		ThisTransform = transform;
		// SkyBoxRotation is read as Euler angles in degrees. Setting it in Awake puts it in place
		// before any Start runs.
		ThisTransform.rotation = Quaternion.Euler(AgentDestruct.SaveService.SkyBoxRotation);
		
	}
}
