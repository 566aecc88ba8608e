/*
 * Every half second, snaps the object's X rotation to a random quarter turn while keeping Y and Z;
 * 90 degrees comes up twice as often because two of the five cases choose it.
 */
using UnityEngine;
using AgentDestruct;

public class SpyCamFilterScript : MonoBehaviour {
	private Transform ThisTransform;
	
	void Start () {
		ThisTransform = transform;
		InvokeRepeating("SpinTheImage", 0f, 0.5f);
	}
	
	void SpinTheImage () {
		Vector3 CurrentRotation = transform.eulerAngles;
		switch (Random.Range(1, 6)) {
		case 1:
			CurrentRotation.x = 0;
			break;
		case 2:
			CurrentRotation.x = 90f;
			break;
		case 3:
			CurrentRotation.x = 180f;
			break;
		case 4:
			CurrentRotation.x = 270f;
			break;
		case 5:
			CurrentRotation.x = 90f;
			break;
		}
		transform.eulerAngles = CurrentRotation;
	}

	void OnDisable () {
		CancelInvoke("SpinTheImage");
	}
}
