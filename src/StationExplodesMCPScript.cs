using UnityEngine;


	//Attached To MCP
	// This Script Only Will Be Attached To Stage2 End Intro Animation

public class StationExplodesMCPScript : MonoBehaviour
{

	/// <summary>
	/// The explosion comes 7.3 s after Start; the stats are scheduled separately by
	/// TimeUntilStatsVisible.
	/// </summary>
	private float TimeUntilExplosionSpawned = 7.3f;
	
	 //Connections
    
    public CentralControllerScript CentralControllerScript;
	[UnityEngine.HideInInspector]
	public GameObject iP3GSTextDisplayObject;
	[UnityEngine.HideInInspector]
	public TextReadOutScript iP3GSTextReadOutScript;
	public GameObject iP4TextDisplayObject;
	public TextReadOutScript iP4TextReadOutScript;
	[UnityEngine.HideInInspector]
	public GameObject iPadTextDisplayObject;
	[UnityEngine.HideInInspector]
	public TextReadOutScript iPadTextReadOutScript;
	public GameObject DetonatorWide;
	public GameObject InterLevelDataTransfer;
	
	public InterLevelDataTransferScript InterLevelDataTransferScript;
	
	
	//Demo Detection Settings
	private bool TouchDetectionActive = false;
	
	//Time Total For Stats: with the wreck, once the explosion has passed
	private float TimeUntilStatsVisible = 8f;
	
	private int PlayerLivesRemaining;
	private int PlayerScore; 
	
	//Next Level To Load Condition
	
	private int NextLevelToLoad;
	
	void Awake ()
	{
		// Applied in Awake so the saved master volume is in effect before any Start can play
		// audio.
		AgentDestruct.SaveService.ApplyMasterVolume();
	}
	void Start ()
	{
		// All three text displays start hidden; DisplayStats shows only the iP4 one again.
		if(iP4TextDisplayObject!=null)
		{
			AgentDestruct.UnityCompat.SetActiveRecursively(iP4TextDisplayObject, false);
		}
		if(iP3GSTextDisplayObject!=null)
		{
			AgentDestruct.UnityCompat.SetActiveRecursively(iP3GSTextDisplayObject, false);
		}
		if(iPadTextDisplayObject!=null)
		{
			AgentDestruct.UnityCompat.SetActiveRecursively(iPadTextDisplayObject, false);
		}
		
		
		// CentralControllerScript must be assigned in the inspector.
		CentralControllerScript.CreateObjectReserves();
		
		 // Must run before DisplayStats fires, since DisplayStats passes these values to the
		 // readout.
		 LoadStats();
		
		
		Invoke("ActivateExplosion",TimeUntilExplosionSpawned);
		Invoke("DisplayStats",TimeUntilStatsVisible);
		
	}
	
	public void ActivateExplosion ()
	{
	 
	 // DetonatorWide must be assigned.
	 AgentDestruct.UnityCompat.SetActiveRecursively(DetonatorWide, true);
		
		AgentDestruct.Rumble.Play(AgentDestruct.RumbleEvent.StationExplosion);
		
		
		
	}
	
	public void LoadStats ()
	{
	  PlayerScore = AgentDestruct.SaveService.PlayerScore;
		
		PlayerLivesRemaining = AgentDestruct.SaveService.PlayerLives;

	}
	
	
	void Update ()
    { 

        // Continue is ignored until DisplayStats sets TouchDetectionActive. The next level index
        // is read from the save at the moment of the press.
        if (TouchDetectionActive && AgentDestruct.GameInput.ContinuePressedThisFrame)
        {
            NextLevelToLoad = AgentDestruct.SaveService.NextLevelToLoad;
            AgentDestruct.SceneFlow.Load(NextLevelToLoad); //Screw over InterLevelDataTransfer
            TouchDetectionActive = false;  //Set To false to keep method from running multiple times with touches over a few frames.
        }

    }
	public void DisplayStats ()
	{
	
	 // Continue is enabled even when the iP4 readout is not assigned, so a press can load the next
	 // level with no text shown.
	 TouchDetectionActive = true;
	
	 if(iP4TextDisplayObject!=null)
		{
			AgentDestruct.UnityCompat.SetActiveRecursively(iP4TextDisplayObject, true);
		}
		
	if(iP4TextReadOutScript != null)
	{
		iP4TextReadOutScript.GoActive(PlayerScore,PlayerLivesRemaining);
	}
	
	}
	
	
	
	
    
}
