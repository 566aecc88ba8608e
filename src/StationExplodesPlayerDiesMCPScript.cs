using UnityEngine;


	//Attached To MCP
	// This Script Only Will Be Attached To Stage2 End Intro Animation

public class StationExplodesPlayerDiesMCPScript : MonoBehaviour
{

	/// <summary>
	/// Same sequence as StationExplodesMCPScript, but with the flashing SEPD readout: explosion at
	/// 7.3 s, stats after TimeUntilStatsVisible.
	/// </summary>
	private float TimeUntilExplosionSpawned = 7.3f;
	
	 //Connections
    
    public CentralControllerScript CentralControllerScript;
	[UnityEngine.HideInInspector]
	public GameObject iP3GSTextDisplayObject;
	[UnityEngine.HideInInspector]
	public SEPDTextReadOutScript iP3GSTextReadOutScript;
	public GameObject iP4TextDisplayObject;
	public SEPDTextReadOutScript iP4TextReadOutScript;
	[UnityEngine.HideInInspector]
	public GameObject iPadTextDisplayObject;
	[UnityEngine.HideInInspector]
	public SEPDTextReadOutScript iPadTextReadOutScript;
	public GameObject DetonatorWide;
	
	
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
		// Applied in Awake so the saved volume is in effect before any Start can play audio.
		AgentDestruct.SaveService.ApplyMasterVolume();
	}
	void Start ()
	{
		// All three displays start hidden; only iP4 is shown again later.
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
		
		
		CentralControllerScript.CreateObjectReserves();
		
		 // Must run before DisplayStats, which passes these values on.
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
	
	public void LoadStats()
    {
        PlayerScore = AgentDestruct.SaveService.PlayerScore;
        PlayerLivesRemaining = AgentDestruct.SaveService.PlayerLives;
    }
	
	
	void Update ()
    { 

        // Continue is ignored until DisplayStats runs. The level index is read at the moment of
        // the press.
        if (TouchDetectionActive && AgentDestruct.GameInput.ContinuePressedThisFrame)
        {
            NextLevelToLoad = AgentDestruct.SaveService.NextLevelToLoad;
            AgentDestruct.SceneFlow.Load(NextLevelToLoad); //Screw over InterLevelDataTransfer
            TouchDetectionActive = false;  //Set To false to keep method from running multiple times with touches over a few frames.
        }

    }

	public void DisplayStats ()
	{
	
	 // Continue is enabled even if no iP4 readout is assigned.
	 TouchDetectionActive = true;
	
	 if(iP4TextDisplayObject != null)
		{
			AgentDestruct.UnityCompat.SetActiveRecursively(iP4TextDisplayObject, true);
		}
		
	if(iP4TextReadOutScript != null)
	{
		iP4TextReadOutScript.GoActive(PlayerScore,PlayerLivesRemaining);
	}

	}
	
	
	
	
    
}
