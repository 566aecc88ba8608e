/*
 * Holds zoom settings: origin, zoom value, smoothing, a range from -5 to 5, and a seek time.
 */
using UnityEngine;

public class ZoomCamera : MonoBehaviour
{
    public Transform origin;
    public float zoom;
    public bool smoothZoomIn;
    public float zoomMin = -5.0f;
    public float zoomMax = 5.0f;
    public float seekTime = 1.0f;
}
