/*
 * Hides this object's renderer TimeUntilInvisible seconds after Start and leaves objects without a
 * Renderer unchanged.
 */
using UnityEngine;


public class ExplodingStationScript : MonoBehaviour
{
	
	public float TimeUntilInvisible = 8f;
	
	// Use this for initialization
	void Start ()
	{
		Invoke("GoInvisible",TimeUntilInvisible);
	}
	
	public void GoInvisible ()
	{
		Renderer rend = GetComponent<Renderer>();
		if(rend != null)
		{
			rend.enabled = false;
		}

	}
    
}
