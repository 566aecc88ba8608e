using System.Collections.Generic;
using UnityEngine;

public class DirectFrameCallScript : MonoBehaviour
{
/// The index of the frame we'll use as a starting point for our animation
public int FrameA = 32;
/// The index of the frame we'll lerp toward, looping back to the Current Frame
public int FrameB = 16;
/// The mesh to manipulate
public Mesh mesh;
private List<Vector2[]> uvs;
}
