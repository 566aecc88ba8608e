/*
 * Only holds the inter-level data transfer object and its script.
 */
using UnityEngine;

using AgentDestruct;

public class LevelRestoreMCPScript : MonoBehaviour {


	public GameObject InterLevelDataTransfer;
	public InterLevelDataTransferScript InterLevelDataTransferScript;	

}
