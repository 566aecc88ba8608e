/*
 * Spins the object about its Y axis at RotationSpeed, scaled by LegacyTiming and frame time,
 * starting 0.1 seconds after Awake.
 */
using UnityEngine;
using AgentDestruct;

public class SpinnerCenterScript : MonoBehaviour {
	public float RotationSpeed = -320f;
	private Vector3 RotatDir;
	private bool Rotating;

	void Awake () {
		RotatDir = new Vector3 (0f, RotationSpeed, 0f);
		Invoke ("BeginRotation", 0.1f);
	}
	
	void BeginRotation () {
		Rotating = true;
	}
	
	void Update () {
		if (Rotating)
			transform.Rotate (RotatDir * (LegacyTiming.RotateScale (0.05f) * Time.deltaTime));
	}
}
