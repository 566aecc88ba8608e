/*
 * Component that holds an Animation reference and a speed value that defaults to 1.0.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{

	public Animation animationTarget;
	public float speed = 1.0f;

}
