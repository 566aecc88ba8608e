/*
 * Main menu data only: a GUI skin, logo and button textures in large and small sizes, and fade
 * scripts for picture and sound.
 */
using UnityEngine;

using AgentDestruct;

public class MainMenuScript : MonoBehaviour {
	
	public GUISkin ActiveSkin;
	
	public Texture2D CenterLogoLarge;
	public Texture2D CenterLogoSmall;
	public Texture2D PlayButton128X, PlayButton64X;
	public Texture2D QuestionButton128X, QuestionButton64X;
	public Texture2D BackButton128X;
	public Texture2D BackButton64X;
	public Texture2D TutorialButton64X;
	public Texture2D SettingsButton;
	
	public FadeInScript FadeInScript;
	public AudioFadeScript AudioFadeScript;
}
