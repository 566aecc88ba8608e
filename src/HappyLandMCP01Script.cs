/*
 * Subclass of MCPClass that adds nothing of its own.
 */
using UnityEngine;

using AgentDestruct;

public class HappyLandMCP01Script : MCPClass {


}
