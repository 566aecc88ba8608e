/*
 * While enabled, every 0.25 s moves the next of five echo objects to the logo spawn point and
 * sends it RightYourSelf, cycling 1 through 5 and back to 1.
 */
using UnityEngine;

public class MasterLogoScript : MonoBehaviour
{
    public GameObject Echo01;
    public GameObject Echo02;
    public GameObject Echo03;
    public GameObject Echo04;
    public GameObject Echo05;
    public GameObject LogoSpawnPoint;
    int PlaceInCycle = 1;
    float TimeBetweenGenerations = 0.25f;

    void OnEnable()
    {
        // Cancelling first stops repeated enable events from stacking several repeating calls.
        CancelInvoke("SpawnNewEcho");
        InvokeRepeating("SpawnNewEcho", 0.00001f, TimeBetweenGenerations);
    }

    void OnDisable()
    {
        CancelInvoke("SpawnNewEcho");
    }

    public void SpawnNewEcho()
    {
        GameObject echo = null;
        switch (PlaceInCycle)
        {
            case 1: echo = Echo01; break;
            case 2: echo = Echo02; break;
            case 3: echo = Echo03; break;
            case 4: echo = Echo04; break;
            case 5: echo = Echo05; break;
        }
        // An unassigned echo leaves PlaceInCycle unchanged, so that slot is tried again on each
        // tick and the cycle goes no further.
        if (echo != null)
        {
            echo.transform.position = LogoSpawnPoint.transform.position;
            echo.SendMessage("RightYourSelf", SendMessageOptions.DontRequireReceiver);
            SetCycleToNextPlace();
        }
    }

    private void SetCycleToNextPlace()
    {
        if (PlaceInCycle < 5)
        {
            PlaceInCycle = PlaceInCycle + 1;
        }
        else if (PlaceInCycle == 5)
        {
            PlaceInCycle = 1;
        }
    }
}
