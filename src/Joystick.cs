using UnityEngine;

using AgentDestruct;

/// <summary>
/// Data fields only. No behaviour is declared on this component.
/// </summary>
public class Joystick : MonoBehaviour
{
	//screen-relative position of the joystick [-1 ... 1] on both axes
	public Vector2 position;
	
	// if normalization is enabled 
	public bool normalize = false;
	
	// number of taps detected the last frame [0, inf]
	public int tapCount;

	//Deadzone size (on both sides)
    public Vector2 deadZone = Vector2.zero;
 
}
