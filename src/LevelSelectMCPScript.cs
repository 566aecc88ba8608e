/*
 * Runs the level select screen. Awake resets the run state, builds the screen around twenty tile
 * holders and a back button, applies the lock visuals and fades audio in. Tile N stands for level
 * N through matching positions in Boxes() and Squares(). A selection arrives as an object name.
 * ActOnSelection checks it, plays a sound, marks a load in progress and starts a coroutine. The
 * coroutine fades audio out, waits two real seconds and loads the target scene while the camera
 * fades to black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using AgentDestruct;

/// <summary>
/// Level Select presenter: builds the level selection screen, applies
/// per-tile lock visuals and loads the chosen level after a fade.
/// </summary>
public class LevelSelectMCPScript : MonoBehaviour
{
    [HideInInspector]
    public HideAdsButtonScript HideAdsButtonScript;
    [HideInInspector]
    public RestorePurchasesButtonScript RestorePurchasesButtonScript;

	public AATestPrintOutScript AATestPrintOutScript;

    // Button state tracking to prevent repeated selections from triggering level loads
    private bool ButtonsAreActive = false;
    /// <summary>
    /// Set when a load starts and never cleared in this class, so only the first valid selection
    /// loads.
    /// </summary>
    private bool levelLoading = false;

    [SerializeField]
    private MenuStyle menuStyle = new MenuStyle();

    public GameObject LevelSelectDisplay;

    public SBCameraBlackFade SBCameraBlackFade;
    public AudioMasterFadeScript AudioMasterFadeScript;

    /// <summary>
    /// Lock overlay for tile N, hidden when level N is unlocked.
    /// </summary>
    public LockedDisplaySquareScript LockedDisplaySquare01;
    public LockedDisplaySquareScript LockedDisplaySquare02;
    public LockedDisplaySquareScript LockedDisplaySquare03;
    public LockedDisplaySquareScript LockedDisplaySquare04;
    public LockedDisplaySquareScript LockedDisplaySquare05;
    public LockedDisplaySquareScript LockedDisplaySquare06;
    public LockedDisplaySquareScript LockedDisplaySquare07;
    public LockedDisplaySquareScript LockedDisplaySquare08;
    public LockedDisplaySquareScript LockedDisplaySquare09;
    public LockedDisplaySquareScript LockedDisplaySquare10;
    public LockedDisplaySquareScript LockedDisplaySquare11;
    public LockedDisplaySquareScript LockedDisplaySquare12;
    public LockedDisplaySquareScript LockedDisplaySquare13;
    public LockedDisplaySquareScript LockedDisplaySquare14;
    public LockedDisplaySquareScript LockedDisplaySquare15;
    public LockedDisplaySquareScript LockedDisplaySquare16;
    public LockedDisplaySquareScript LockedDisplaySquare17;
    public LockedDisplaySquareScript LockedDisplaySquare18;
    public LockedDisplaySquareScript LockedDisplaySquare19;
    public LockedDisplaySquareScript LockedDisplaySquare20;

    /// <summary>
    /// Holder for tile N, deactivated along with its children when level N is locked.
    /// </summary>
    public GameObject Box01;
    public GameObject Box02;
    public GameObject Box03;
    public GameObject Box04;
    public GameObject Box05;
    public GameObject Box06;
    public GameObject Box07;
    public GameObject Box08;
    public GameObject Box09;
    public GameObject Box10;
    public GameObject Box11;
    public GameObject Box12;
    public GameObject Box13;
    public GameObject Box14;
    public GameObject Box15;
    public GameObject Box16;
    public GameObject Box17;
    public GameObject Box18;
    public GameObject Box19;
    public GameObject Box20;

    private AudioSource audioSource;

    // Mapping order for holders and squares
    private GameObject[] Boxes()
    {
        // Builds a new array on each call. Index i must hold tile i+1 in both this array and the
        // one from Squares().
        return new GameObject[]
        {
            Box01,Box02,Box03,Box04,Box05,
            Box06,Box07,Box08,Box09,Box10,
            Box11,Box12,Box13,Box14,Box15,
            Box16,Box17,Box18,Box19,Box20
        };
    }
    private LockedDisplaySquareScript[] Squares()
    {
        return new LockedDisplaySquareScript[]
        {
            LockedDisplaySquare01,LockedDisplaySquare02,LockedDisplaySquare03,LockedDisplaySquare04,LockedDisplaySquare05,
            LockedDisplaySquare06,LockedDisplaySquare07,LockedDisplaySquare08,LockedDisplaySquare09,LockedDisplaySquare10,
            LockedDisplaySquare11,LockedDisplaySquare12,LockedDisplaySquare13,LockedDisplaySquare14,LockedDisplaySquare15,
            LockedDisplaySquare16,LockedDisplaySquare17,LockedDisplaySquare18,LockedDisplaySquare19,LockedDisplaySquare20
        };
    }

    //----------------------------------------------------------------
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        SaveService.ResetRunState();

        // GameObject.Find returns null when no active object is named BackButton, and Build then
        // receives null.
        gameObject.AddComponent<LevelSelectScreen>().Build(this, menuStyle, Boxes(),
            GameObject.Find("BackButton"));

        // This call sets ButtonsAreActive, so any selection that arrives before it is dropped.
        SetUpLevelButtons();

        if (AudioMasterFadeScript != null) AudioMasterFadeScript.FadeInAllAudio(2);
    }
    //---------------------------------------------------------------------------
    // Per-tile lock visuals: tile N shows level N's lock state.
    public void SetUpLevelButtons()
    {
        GameObject[] Holders = Boxes();
        LockedDisplaySquareScript[] SquareArray = Squares();

        for (int i = 0; i < Holders.Length; i++)
        {
            int LevelNumber = i + 1;

            // For example, i = 2 checks level 3. If level 3 is unlocked, LockedDisplaySquare03's
            // renderer is turned off; if it is locked, Box03 and its children are deactivated.
            if (!SaveService.IsLevelLocked(LevelNumber))
            {
                // Unlocked - hide the locked square.
                if (SquareArray[i] != null) SquareArray[i].TurnOff();
            }
            else if (Holders[i] != null)
            {
                // Locked - hide the holder.
                UnityCompat.SetActiveRecursively(Holders[i], false);
            }
        }

        // Set even when every level is locked, because the back button still depends on it.
        ButtonsAreActive = true;
    }

    //--------------------------------------------------------------------------
    // Back button returns to the menu (index 0); a tile "BoxNN" loads level NN
    // unless that level is locked.
    public void ActOnSelection(string Incoming)
    {
        if (!ButtonsAreActive || levelLoading) return;

        int TargetScene;
        if (Incoming == "BackButton")
        {
            TargetScene = 0;
        }
        else
        {
            int Parsed;
            // Only "Box" followed by a two-digit number from 1 to 20 passes. "Box07" gives 7,
            // while "Box7", "Box00" and "Box21" are ignored.
            if (Incoming == null || Incoming.Length != 5
                || !Incoming.StartsWith("Box")
                || !int.TryParse(Incoming.Substring(3), out Parsed)
                || Parsed < 1 || Parsed > 20)
            {
                return;
            }

            // The lock is checked again here, so a locked level never loads even if its name
            // arrives.
            if (SaveService.IsLevelLocked(Parsed)) return;
            TargetScene = SceneFlow.IndexForLevelNumber(Parsed);
        }

        if (audioSource != null) audioSource.Play();

        // Set before the coroutine starts, so a second selection in the same frame is already
        // rejected.
        levelLoading = true;

        //Start fade and load level
        LoadTheLevelDelayed(TargetScene);

        // The camera fade runs alongside the coroutine's two-second audio fade.
        if (SBCameraBlackFade != null) SBCameraBlackFade.FadeCameraBlack(2, 1);
    }

    /// <summary>
    /// Public entry point with no lock or busy checks; ActOnSelection does those checks before
    /// calling it.
    /// </summary>
    public void LoadTheLevelDelayed (int Incoming)
    {
        StartCoroutine(LoadTheLevelDelayedRoutine(Incoming));
    }

    private IEnumerator LoadTheLevelDelayedRoutine(int Incoming)
    {
        if (AudioMasterFadeScript != null) AudioMasterFadeScript.FadeOutAllAudio(2);

        // A real-time wait, so the delay holds even if Time.timeScale is zero. It matches the
        // two-second audio fade.
        yield return new WaitForSecondsRealtime(2f);
        
        SceneFlow.Load(Incoming);
    }
}
