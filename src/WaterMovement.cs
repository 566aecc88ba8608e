/*
 * Holds two inspector-set renderers, one for the water surface and one for the pipe water.
 */
using AgentDestruct;
using UnityEngine;

public class WaterMovement : MonoBehaviour
{
    public Renderer waterSurface;
    public Renderer pipeWater;
}
