/*
 * Level controller data set in the inspector: score board, camera, start text, player, spawn
 * point, data transfer prefab and instance, and a main goal worth 1200 by default.
 */
using UnityEngine;

using AgentDestruct;

public class MCPLevel11Script : MonoBehaviour {


	public ScoreBoardScript ScoreBoardScript;
	public int MainGoalPointValue = 1200;

	public GameObject InterLevelDataTransferPrefab;	
	public GameObject InterLevelDataTransfer;
	public InterLevelDataTransferScript InterLevelDataTransferScript;	
	
	public GameObject SceneCamera;
	
	public GameObject LevelStartText;
	public GameObject Player;

	public GameObject PlayerSpawnPoint ;

}
