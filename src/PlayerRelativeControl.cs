/*
 * Player movement settings: move and rotate joysticks, a camera pivot, forward, backward, sidestep
 * and jump speeds, an in-air multiplier and a rotation speed.
 */
using UnityEngine;

using AgentDestruct;

public class PlayerRelativeControl : MonoBehaviour
{
	
	public Joystick moveJoystick;
	public Joystick rotateJoystick;
	
	public Transform cameraPivot;
	
	public float forwardSpeed = 4.0f;
	public float backwardSpeed = 1.0f;
	public float sidestepSpeed = 1.0f;
	public float jumpSpeed = 8.0f;
	public float inAirMultiplier = 0.25f;
	public Vector2 rotationSpeed = new Vector2(50, 25);	
}
