/*
 * Holds one inspector reference to a printout component and defines no behavior of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AgentDestruct;

public class AAStoreKitMCPScript : MonoBehaviour
{

    public AATestPrintOutScript AATestPrintOutScript;

}
