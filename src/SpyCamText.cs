/*
 * Shows a flashing SpyCam HUD prompt, with the skip-intro input filled in by GameInput, while
 * enabled, and hides it when disabled; if no HudText was acquired, both do nothing.
 */
using UnityEngine;
using AgentDestruct;

public class SpyCamText : MonoBehaviour
{
	[HideInInspector] public Font SmallFont;
	[HideInInspector] public Font BigFont;
	[HideInInspector] public Font BiggerFont;

	private HudText hud;

	void Awake ()
	{
		hud = HudText.Acquire (HudSlot.SpyCam, this);
	}

	void OnEnable ()
	{
		if (hud == null)
			return;
		hud.Visible = true;
		hud.StartFlash (GameInput.ResolvePrompts ("-SPYCAM View-\n\n{SkipIntro} To Begin Mission"), 0.8f, 0f);
	}

	void OnDisable ()
	{
		if (hud == null)
			return;
		hud.StopFlash ();
		hud.Visible = false;
	}
}
