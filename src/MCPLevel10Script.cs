/*
 * Level controller data set in the inspector: score board, camera, player and animation, start
 * text, pause control, follow camera, camera-relative control and spawn point. It also holds a
 * main goal value of 1200 by default and a touch mode of 1.
 */
using UnityEngine;

using AgentDestruct;

public class MCPLevel10Script : MonoBehaviour {


	public ScoreBoardScript ScoreBoardScript;
	public int MainGoalPointValue = 1200;

	/// <summary>
	/// The prefab and the scene instance are separate fields, and the instance's script is stored
	/// in the field below them.
	/// </summary>
	public GameObject InterLevelDataTransferPrefab;	
	public GameObject InterLevelDataTransfer;
	public InterLevelDataTransferScript InterLevelDataTransferScript;	
	
	public GameObject SceneCamera;
	public CameraPivotScript CameraPivotScript;
	public GameObject LevelStartText;
	public GameObject Player;
	public AnimationController AnimationController;	
	public CameraFadeScript PreShowCameraScript;			


	public GameObject PauseControlPrefab;
	public GameObject PauseControl;
	public PauseControlScript PauseControlScript;			

	public FollowTransform FollowTransform;

	public CameraRelativeControl CameraRelativeControl;

	public int TouchDetectionMode = 1 ;

	public GameObject PlayerSpawnPoint ;

}
