/*
 * Holds one inspector reference to a level readout component and defines no behavior.
 */
using UnityEngine;

public class DirectAccessMCPScript : MonoBehaviour
{

	public LevelToLoadReadOutScript LevelToLoadReadOutScript;
	
}
