/*
 * Tutorial level controller data set in the inspector: score board, data transfer, camera and
 * pivot, start text, player and animation, tutorial text, fade camera, pause control, follow
 * camera and camera-relative control. It also holds a spawn point, a main goal worth 1200 by
 * default, and construction and touch modes that both default to 1.
 */
using UnityEngine;

using AgentDestruct;

public class TutorialMCPScript : MonoBehaviour {
	
	public ScoreBoardScript ScoreBoardScript;
	public int MainGoalPointValue = 1200;


	/// <summary>
	/// The prefab and the scene instance are kept apart, and the instance's script is stored
	/// separately.
	/// </summary>
	public GameObject InterLevelDataTransferPrefab;	
	public GameObject InterLevelDataTransfer;
	public InterLevelDataTransferScript InterLevelDataTransferScript;	
	
	
	public GameObject SceneCamera;
	public CameraPivotScript CameraPivotScript;
	public GameObject LevelStartText;
	public GameObject Player;
	public AnimationController AnimationController;
	public GameObject TutorialText;
	public TutorialTextScript TutorialTextScript;
	
	public int LevelConstructionMode = 1 ;

	/// <summary>
	/// Camera fade script stored under the PreShowCameraScript name.
	/// </summary>
	public CameraFadeScript PreShowCameraScript;
	
	public GameObject PauseControlPrefab;
	public GameObject PauseControl;
	public PauseControlScript PauseControlScript;
	
	

	public FollowTransform FollowTransform;

	public CameraRelativeControl CameraRelativeControl;

	public int TouchDetectionMode = 1 ;

	public GameObject PlayerSpawnPoint ;

}
