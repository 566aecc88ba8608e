/*
 * Runs a once-per-second countdown on the countdown HUD slot, with a tick sound and a rumble each
 * second, and broadcasts TimerHasRunOut to the MCP object when it reaches zero. StartCountDown
 * begins the repeating tick. StopCountDown only clears the flag, so the repeating call keeps
 * firing but does nothing.
 */
using UnityEngine;



public class CountDownTimerScript : MonoBehaviour
{
   private float CurrentTime;
   
   public float CounterStartTime = 10f;
   
   //Connection
	public GameObject MCP;
	
	//CountDownIsActive
	private bool CountDownIsActive;

    private AudioSource audioSource;
    private AgentDestruct.HudText hud;



	
void Awake ()
    {
        // Grab AudioSource and acquire the HudText.
        audioSource = GetComponent<AudioSource>();
        hud = AgentDestruct.HudText.Acquire(
                  AgentDestruct.HudSlot.Countdown, this);
    }
	

    // First Frame
    void Start()
    {
		//Set Audio Loop to False
			if(audioSource != null)
			{
			audioSource.loop=false;
			}
		
        CurrentTime = CounterStartTime;
	    hud.Visible = false;

    }
	
	
	    public void SetDeviceInfo (int ScreenRez)
    {
     
    }

    public void StartCountDown ()
    {

		if(audioSource != null)
			{
			audioSource.volume = 0.5f;
			}

        CountDownIsActive = true;
      // The near-zero delay makes the first tick almost immediate, so the "Countdown Triggered"
      // text is replaced by the first number at once.
      InvokeRepeating("ReduceTime", 0.00001f, 1);
	   hud.Visible = true;
	   hud.Text = "Countdown Triggered";
        
    }

    void ReduceTime()
    {

    
        if (CountDownIsActive == true)
        {
          // With CounterStartTime 10, the ticks show 9, 8 and so on down to 0, and the broadcast
          // fires on the tenth tick.
          CurrentTime--;

				hud.Text = CurrentTime.ToString();

            if (audioSource != null)
            {
                audioSource.Play();
            }

            AgentDestruct.Rumble.Play(AgentDestruct.RumbleEvent.ReactorAlarmTick);

            if (CurrentTime <= 0)
            {
				MCP.BroadcastMessage("TimerHasRunOut");
				
                StopCountDown();
            }




        }

    }
	
	public void StopCountDown ()
    {
        CountDownIsActive = false;
	}
}
