/*
 * Holds a fade mode and a fade time, which defaults to 4 seconds.
 */
using UnityEngine;

using AgentDestruct;
	
public class HighScoreThemeScript : MonoBehaviour {	
	
	public int FadeMode = 0;
	public float fadeTime = 4.0f;
}
