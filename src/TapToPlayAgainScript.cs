/*
 * Shows a flashing Play Again prompt in the Prompt HUD slot while its object is active, and a
 * steady -LOADING- line once loading starts. Awake hides the prompt and deactivates the object, so
 * it waits for other code to enable it. OnEnable subscribes to input-family and binding changes,
 * which restart the flash so the {Continue} placeholder is resolved again for the current input;
 * OnDisable removes both handlers, since each += adds another handler, and hides the text.
 */
using AgentDestruct;
using UnityEngine;

// The death/game-over "Play Again" prompt, hosted by an object that is
// disabled/enabled around the death and game-over. The prompt flashes while the
// object is active, drawn at HudSlot.Prompt.
public class TapToPlayAgainScript : MonoBehaviour
{
    const string PlayAgainText = "Press {Continue} To Play Again";
    const float FlashInterval = 0.5f;

    [HideInInspector]
    public Font SmallFont;

    [HideInInspector]
    public Font BigFont;

    private HudText hud;
    private bool loading;

    private void EnsureHud()
    {
        if (hud == null)
        {
            hud = HudText.Acquire(HudSlot.Prompt, this);
        }
    }

    void Awake()
    {
        EnsureHud();
        hud.Visible = false;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        GameInput.LastUsedFamilyChanged += OnFamilyChanged;
        InputBindings.Changed += StartFlashing;
        EnsureHud();
        if (!loading)
        {
            StartFlashing();
        }
    }

    void OnDisable()
    {
        GameInput.LastUsedFamilyChanged -= OnFamilyChanged;
        InputBindings.Changed -= StartFlashing;
        if (hud != null)
        {
            hud.StopFlash();
            hud.Visible = false;
        }
    }

    private void OnFamilyChanged(InputFamily family)
    {
        if (!loading)
        {
            StartFlashing();
        }
    }

    void StartFlashing()
    {
        if (hud == null || loading)
        {
            return;
        }
        hud.Visible = true;
        hud.StartFlash(GameInput.ResolvePrompts(PlayAgainText), FlashInterval, 0f);
    }

    public void DisplayLoadingText()
    {
        EnsureHud();
        // Nothing in this class clears loading, so after this call every restart of the flash is
        // skipped.
        loading = true;
        hud.StopFlash();
        hud.Text = "-LOADING-";
        hud.Visible = true;
    }
}
