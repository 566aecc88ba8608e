/*
 * Plays one music track at a time on this object's AudioSource and fades its volume. Start mutes
 * the source and begins a 4-second fade-in. FadeInAudio and FadeOutAudio set a step size and a
 * direction, and Update moves LERP01Pos by that step scaled by LegacyTiming.Calls, mapping it to
 * volume until it passes 1 or 0. The play methods stop the current track before starting the next
 * one, and the remaining methods act on the source directly.
 */
using UnityEngine;

using AgentDestruct;
	
public class MusicPlayerScript : MonoBehaviour {	
	
	public AudioClip IntroTheme;			
	public AudioClip MainTheme;			
	public AudioClip ReactorCountDownTheme;			
	public AudioClip DeathTheme;			
	public AudioClip VictoryTheme;
	public AudioClip PreGameTheme;
		
	/// <summary>
	/// Interval passed to LegacyTiming.Calls in Update. The result scales the per-frame fade step.
	/// </summary>
	private float Lerp01Interval = 0.033f; // in 30 fps speak
	/// <summary>
	/// Overwritten by FadeInAudio or FadeOutAudio before any fade runs, because fadeMode starts as
	/// None.
	/// </summary>
	private float Lerp01Increment = 0.003f;
	/// <summary>
	/// Fade position from 0 (silent) to 1 (full). Both directions share it, so a fade-out started
	/// partway through a fade-in continues from the current level.
	/// </summary>
	private float LERP01Pos;
	
	private enum FadeMode { None, FadeIn, FadeOut }

	private FadeMode fadeMode;
	
	//================================================================================
	
	private AudioSource audioSource;
	/// <summary>
	/// Looks up the AudioSource on first use and caches it. MakeNonPositional runs only at that
	/// lookup.
	/// </summary>
	private AudioSource Source {
		get
		{
		    if (audioSource == null)
		    {
		        audioSource = GetComponent<AudioSource>();
		        audioSource.MakeNonPositional();
		    }
			return audioSource;
		}
	}
	
	void Start () {
			
		if ( Source != null ) {		
	        // Zeroed so the fade-in started below begins from silence.
	        Source.volume = 0f;		
		}
		FadeInAudio(4f);
	}
	
	public void FadeInAudio ( float Incoming ) {
		// The step is 0.03584 divided by the seconds given. For example, 4 seconds gives 0.00896
		// per interval call.
		Lerp01Increment = (0.03584f)/Incoming;
		fadeMode = FadeMode.FadeIn;		
	}
	public void FadeOutAudio ( float Incoming ) {
		Lerp01Increment = (0.03584f)/Incoming;
		fadeMode = FadeMode.FadeOut;		
	}

	void Update () {
		if ( ( fadeMode == FadeMode.None ) || ( Source == null ) ) {
			return;	
		}
		
        float delta = Lerp01Increment * LegacyTiming.Calls(Lerp01Interval);

		if ( fadeMode == FadeMode.FadeIn ) {		
			// The last step can push LERP01Pos past 1, but Mathf.Lerp clamps t, so the volume
			// stays at 1. The mode clears on the next frame.
			if (LERP01Pos < 1f ) {
                LERP01Pos += delta;
				Source.volume = Mathf.Lerp( 0f, 1f, LERP01Pos );
			}
			else {
				fadeMode = FadeMode.None;
			}
		}
		else { // we are fading out
			// Mirrors the fade-in: a step below 0 still clamps the volume to 0, and the mode
			// clears on the following frame.
			if (LERP01Pos > 0f ) {
                LERP01Pos -= delta;
				Source.volume = Mathf.Lerp( 0f, 1f, LERP01Pos );
			}
			else {
				fadeMode = FadeMode.None;
			}		
		}
	}	
	
	/// <summary>
	/// Leaves LERP01Pos and fadeMode untouched, so a running fade overwrites this level on its next
	/// frame.
	/// </summary>
	public void SetVolume ( float Level ) {
		if ( Source != null ) {
			Source.volume = Level;
		}
	}	

	//===========================================================================================
	// PRETTY MUCH ALL THE AUDIO PLAYING IS HANDLED BY THIS SINGLE STRIP....
	//   SO THIS IS WHERE YOU WANT TO PLAY THEM ASSETS..

	public void PlayPreGameTheme ()  
	{
		PlayLooping( PreGameTheme );
	}

	public void PlayIntroTheme ()  
	{
		PlayLooping( IntroTheme );
	}
		
	public void PlayMainTheme ()  
	{
		PlayLooping( MainTheme );
	}
	
	public void PlayDeathTheme () 
	{	
		AudioSource src = Source;
		if (src == null) return;
		// Stops the current track first. PlayOneShot leaves the assigned clip in place, and with
		// loop off the death theme plays once.
		src.Stop();
		src.loop = false;
		// With no DeathTheme assigned, the source is left stopped and silent.
		if (DeathTheme != null) src.PlayOneShot(DeathTheme);
	}

	public void PlayVictoryTheme () 
	{
		PlayLooping( VictoryTheme );
	}

	public void PlayReactorCountDownTheme ()  
	{
		AudioSource src = Source;
		if (src == null) return;
		// Sets a fixed half volume directly. A fade that is still running replaces it on its next
		// frame.
		src.volume = 0.5f;
		src.Stop();
		src.clip = ReactorCountDownTheme;
		src.Play();
		src.loop = true;
	}

	/// <summary>
	/// Shared by the looping themes: it stops the current track, swaps the clip, starts playback
	/// and turns looping on.
	/// </summary>
	private void PlayLooping (AudioClip clip) {
		AudioSource src = Source;
		if (src == null) return;
		src.Stop();
		src.clip = clip;
		src.Play();
		src.loop = true;
	}

	public void StopPlayBack () {
		if ( Source != null ) Source.Stop();
	}

	public void PlayHalfPitch () {
		// The pitch stays at half across later Play calls until PlayFullPitch restores it.
		if ( Source != null ) Source.pitch = 0.5f;
	}
		
	public void PlayFullPitch () {
		if ( Source != null ) Source.pitch = 1f;
	}		
	
	public void PausePlayBack () {
		// Pause keeps the playback position, so UnPausePlayBack resumes from the same point.
		if ( Source != null ) Source.Pause();		
	}		

	public void UnPausePlayBack () {
		if ( Source != null ) Source.UnPause();				
	}	

}
