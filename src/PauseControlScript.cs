/*
 * Pause menu data: a data transfer object with its script, and rectangles for the Resume and Go To
 * Menu buttons.
 */
using UnityEngine;

using AgentDestruct;

public class PauseControlScript : MonoBehaviour {
	
	public GameObject InterLevelDataTransfer;
	public InterLevelDataTransferScript InterLevelDataTransferScript;	
	
    public Rect ResumeRectSize;
    public Rect GoToMenuRectSize;


}
