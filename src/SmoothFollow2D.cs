// SmoothFollow2D.cs
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour {
	public Transform target;
	private float XSmoothTime = 0.3f;
	private float ZSmoothTime = 0.3f;
	private Transform thisTransform;
	private float velocityX;
	private float velocityZ;
	
	// Use this for initialization
	void Start () {		
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Only x and z follow the target, so height stays put.
		Vector3 NewPosition = thisTransform.position;
		NewPosition.x = Mathf.SmoothDamp(NewPosition.x, target.position.x, ref velocityX, XSmoothTime);
		NewPosition.z = Mathf.SmoothDamp(NewPosition.z, target.position.z, ref velocityZ, ZSmoothTime);
		thisTransform.position = NewPosition;
	}
}
