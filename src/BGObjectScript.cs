/*
 * Moves and rotates the object from a random start transform to a random end transform, each
 * chosen from seven inspector slots, then picks a new pair and repeats. Progress in LERP01Pos
 * grows each frame by Lerp01Increment times LegacyTiming.Calls(Lerp01Interval). Once progress
 * reaches 1, ResetMovement picks a new pair and speed and sets progress back to 0. Awake makes the
 * first picks, so the first frame already has a trip.
 */
using UnityEngine;

public class BGObjectScript : MonoBehaviour
{
    //Movement Setup

    private float LERP01Pos = 0.0f;
    private float Lerp01Interval = 0.01f;
    /// <summary>
    /// While RandomSpeedOn is true, Awake and every reset overwrite this with a random value.
    /// </summary>
    private float Lerp01Increment = 0.003f;

	  //Randomized Speed Setup

     private bool RandomSpeedOn = true;
     /// <summary>
     /// Float Random.Range includes both ends, so the speed lies between 0.0003 and 0.004. For
     /// example, 0.002 needs 500 Calls units to finish one trip.
     /// </summary>
     private float RandomSpeedMax = 0.004f;
     private float RandomSpeedMin = 0.0003f;
	
    //Transform Variables
    public Transform StartTrans01;
     public Transform StartTrans02;
     public Transform StartTrans03;
     public Transform StartTrans04;
     public Transform StartTrans05;
     public Transform StartTrans06;
     public Transform StartTrans07;
	
     public Transform EndTrans01;
     public Transform EndTrans02;
     public Transform EndTrans03;
     public Transform EndTrans04;
     public Transform EndTrans05;
     public Transform EndTrans06;
     public Transform EndTrans07;

    private Transform ChosenStartTransform;
    private Transform ChosenEndTransform;

    private Transform ThisTransform;
	

    void Awake()
    {
	
        ThisTransform = transform;

        ChooseStartTransform();
        ChooseEndTransform();

        if (RandomSpeedOn == true)
        {
            Lerp01Increment = Random.Range(RandomSpeedMin, RandomSpeedMax);
        }
    }
	
	
	/// <summary>
	/// This method is public, so calling it mid-trip cuts the current trip short.
	/// </summary>
	public void ResetMovement()
	{
        ChooseStartTransform();
        ChooseEndTransform();

		LERP01Pos = 0.0f;

        if (RandomSpeedOn == true)
        {
            Lerp01Increment = Random.Range(RandomSpeedMin, RandomSpeedMax);
        }
	}

    void Update()
    {
        MoveTheObject();
    }
	
    private void MoveTheObject()
    {
        // The frame that crosses 1 still draws, because Lerp clamps to the end pose. The reset
        // happens on the next frame.
        if (LERP01Pos  < 1.0f)
        {
            LERP01Pos += Lerp01Increment * AgentDestruct.LegacyTiming.Calls(Lerp01Interval);
        }
        else if (LERP01Pos >= 1.0f)
        {
            ResetMovement();
        }

        // An empty slot makes the pick null. Progress still advances and resets, so a new pair is
        // tried after each skipped trip.
        if (ChosenStartTransform == null || ChosenEndTransform == null) return;

        ThisTransform.rotation = Quaternion.Lerp(ChosenStartTransform.rotation, ChosenEndTransform.rotation, LERP01Pos);
        ThisTransform.position = Vector3.Lerp(ChosenStartTransform.position, ChosenEndTransform.position, LERP01Pos);
    }

	 // Start/End are independent random picks from 1-7.
     private void ChooseStartTransform()
     {
         // Integer Random.Range excludes its upper bound, so 8 yields the values 1 to 7, each
         // equally likely.
         switch (Random.Range(1, 8))
         {
             case 1:
             ChosenStartTransform = StartTrans01;
             break;

             case 2:
             ChosenStartTransform = StartTrans02;
             break;

             case 3:
             ChosenStartTransform = StartTrans03;
             break;

             case 4:
             ChosenStartTransform = StartTrans04;
             break;

             case 5:
             ChosenStartTransform = StartTrans05;
             break;

             case 6:
             ChosenStartTransform = StartTrans06;
             break;

             case 7:
             ChosenStartTransform = StartTrans07;
             break;
         }
     }

     private void ChooseEndTransform()
     {
         switch (Random.Range(1, 8))
         {
             case 1:
             ChosenEndTransform = EndTrans01;
             break;

             case 2:
             ChosenEndTransform = EndTrans02;
             break;

             case 3:
             ChosenEndTransform = EndTrans03;
             break;

             case 4:
             ChosenEndTransform = EndTrans04;
             break;

             case 5:
             ChosenEndTransform = EndTrans05;
             break;

             case 6:
             ChosenEndTransform = EndTrans06;
             break;

             case 7:
             ChosenEndTransform = EndTrans07;
             break;
         }
     }
}
