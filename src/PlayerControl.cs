/*
 * Declares a serializable min/max Vector2 range type and a LaunchIntro component that holds an
 * emitter and two sounds.
 */
using UnityEngine;

[System.Serializable]
public class Boundary 
{
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}

public class LaunchIntro : MonoBehaviour {

	public Component spawnParticleEmitter;
	public AudioClip rumbleSound;
	public AudioClip boomSound;

}
