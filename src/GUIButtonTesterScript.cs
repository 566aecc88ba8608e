/*
 * Holds one rectangle that can be edited in the inspector and defines no behavior of its own.
 */
using UnityEngine;
using AgentDestruct;

public class GUIButtonTesterScript : MonoBehaviour
{
    public Rect TestRectSize;
}
