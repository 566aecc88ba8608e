/*
 * Holds inspector references to a ship model, a bullet point, a sound player and four waypoints.
 * SetMCPConnection, SetCentralController and BeginAction have empty bodies, so calling them
 * changes nothing.
 */
using UnityEngine;

public class EnemyShipScript : MonoBehaviour
{
    public GameObject MCP;
    public CentralControllerScript cc;
    public GameObject BulletGenerationPoint;
    public GameObject ShipModel;
    public GameObject SoundPlayer;
    public GameObject ExtWayPoint01;
    public GameObject ExtWayPoint02;
    public GameObject ExtWayPoint03;
    public GameObject ExtWayPoint04;

    public void SetMCPConnection(GameObject MCP)
    {
    }


    public void SetCentralController(CentralControllerScript cc)
    {
    }

    public void BeginAction()
    {
    }

}
