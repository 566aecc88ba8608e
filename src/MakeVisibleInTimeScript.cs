/*
 * Hides this object's renderer at Start and re-enables it TimeUntilVisible seconds later. Without
 * a Renderer, both steps do nothing.
 */
using UnityEngine;


public class MakeVisibleInTimeScript : MonoBehaviour
{
	public float TimeUntilVisible = 8f;
	
	// Use this for initialization
	void Start ()
	{
		Renderer rend = GetComponent<Renderer>();
		if(rend != null)
		{
			rend.enabled = false;
		}
		Invoke("GoVisible",TimeUntilVisible);
	}
	
	public void GoVisible ()
	{
		Renderer rend = GetComponent<Renderer>();
		if(rend != null)
		{
			rend.enabled = true;
		}

	}
    
}
