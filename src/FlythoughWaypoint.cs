using UnityEngine;

/// The flythrough waypoint script.
public class FlythoughWaypoint : MonoBehaviour
{
	/// Gets the current position for this waypoint.
	public Vector3 CurrentPosition
	{
		get
		{
			return transform.position;
		}
	}
	
	/// <summary>
	/// DrawIcon loads the named image from the project's Gizmos folder.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Waypoint.tif");
	}
	
	/// <summary>
	/// Requires a parent with a FlythoughController among its children, or the parent lookup or
	/// as-cast yields null.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		(transform.parent.GetComponentInChildren(typeof(FlythoughController))as FlythoughController).DrawGizmoStuff();
	}
}
