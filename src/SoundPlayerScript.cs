/*
 * Only holds a ring collect sound clip.
 */
using UnityEngine;

using AgentDestruct;
	
public class SoundPlayerScript : MonoBehaviour {	
	
	public AudioClip RingCollectSound;
	
}
