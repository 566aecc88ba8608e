using UnityEngine;

/// <summary>
/// Parent of a fly-through's FlythoughWaypoint children. Draws the path through them, in child
/// order, when a waypoint is selected in the editor.
/// </summary>
public class FlythoughController : MonoBehaviour
{
	public void DrawGizmoStuff()
	{
		FlythoughWaypoint[] waypoints = transform.parent.GetComponentsInChildren<FlythoughWaypoint>();
		Gizmos.color = Color.yellow;
		for (int i = 1; i < waypoints.Length; i++)
		{
			Gizmos.DrawLine(waypoints[i - 1].CurrentPosition, waypoints[i].CurrentPosition);
		}
	}
}
