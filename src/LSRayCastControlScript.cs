/*
 * Holds one inspector reference to the level select controller and has no behavior.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using AgentDestruct;

public class LSRayCastControlScript : MonoBehaviour
{

	public LevelSelectMCPScript LevelSelectMCPScript;

}
