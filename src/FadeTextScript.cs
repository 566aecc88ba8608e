/*
 * Component holding a fadeTime that defaults to 2.0 and a FadeType that defaults to 1.
 */
using UnityEngine;
using AgentDestruct;

public class FadeTextScript : MonoBehaviour
{
		public float fadeTime = 2.0f;
		public int FadeType=1;
	
		
}
