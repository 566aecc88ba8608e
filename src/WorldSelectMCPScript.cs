/*
 * World select controller data: start text, player and animation, spawn point, pause control,
 * follow camera, camera-relative control, and a touch mode that defaults to 1.
 */
using UnityEngine;

using AgentDestruct;

public class WorldSelectMCPScript : MonoBehaviour {
		
	public GameObject LevelStartText;
	public GameObject Player;
	public AnimationController AnimationController;

	public GameObject PlayerSpawnPoint ;

	public GameObject PauseControlPrefab;
	public GameObject PauseControl;
	public PauseControlScript PauseControlScript;			

	public FollowTransform FollowTransform;

	public CameraRelativeControl CameraRelativeControl;

	public int TouchDetectionMode = 1 ;

}
