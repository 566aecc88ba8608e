/*
 * Holds only a spin speed value, which defaults to 0.13.
 */
using UnityEngine;

using AgentDestruct;

public class GoldBarRotationScript : MonoBehaviour 
{
	public float SpinSpeed=0.13f;
	
}
