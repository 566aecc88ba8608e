/*
 * Shows one of two flashing alert messages on the alert HUD slot. After a fixed delay it stops the
 * flash and deactivates its own game object, and disabling the object also hides the text.
 */
using UnityEngine;


public class AlertTextScript : MonoBehaviour
{

private AgentDestruct.HudText hud;

[HideInInspector]
public Font SmallFont;

[HideInInspector]
public Font BigFont;

[HideInInspector]
public Font BiggerFont;

string ReactorMessage = "Get To The Reactor Control Panel";
string EscapeMessage = "Return To The Beam In Point";


        private void Awake()
    {
        hud = AgentDestruct.HudText.Acquire(
                  AgentDestruct.HudSlot.Alert, this);
    }


        // Stop flashing and hide the HUD text whenever this object is disabled.
        private void OnDisable()
    {
        if (hud != null)
        {
            hud.StopFlash();
            hud.Visible = false;
        }
    }

public void DisplayGetToReactorText()
    {
        hud.Visible = true;
        hud.StartFlash(ReactorMessage, 0.5f, 0f);
        // The timed callback runs after 5 seconds and deactivates the object, which makes Unity
        // run OnDisable.
        Invoke("DisableFlashingReactorText", 5f);
    }



    private void DisableFlashingReactorText()
    {
        hud.StopFlash();
        gameObject.SetActive(false);
    }



    public void DisplayEscapeMessage()
    {
        hud.Visible = true;
        hud.StartFlash(EscapeMessage, 0.5f, 0f);
        // This message stays up four times as long as the reactor message.
        Invoke("DisableEscapeMessage", 20f);
    }
	

    private void DisableEscapeMessage()
    {
        hud.StopFlash();
        gameObject.SetActive(false);
    }


}
