/*
 * Fades the object's renderer in from transparent, then swaps it to an opaque material; it can
 * also fade the object back out or briefly show a shield material. Start sets alpha to zero on the
 * transparent material and schedules BeginFadeIn after one second. Update then steps whichever
 * fade flag is set, once per frame. ActivateShield runs a coroutine that plays the sound and shows
 * the shield material for 1.5 seconds.
 */
using System.Collections;
using AgentDestruct;
using UnityEngine;

public class TeleportFadeScript : MonoBehaviour
{
    public Material TransparentSkin;
    public Material NonTransparentSkin;

    private float CallInterval = 0.01f;
    public Material ShieldActiveSkin;
    bool ShieldIsOn = false;
    float FadePerStep = 0.01f;
    private Renderer rend;
    AudioSource audioSource;

    private bool FadingIn;
    private bool FadingOut;

    void Awake()
    {
        rend = GetComponent<Renderer>();
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        rend.material = TransparentSkin;
        MaterialAlpha.Set(rend, 0f);
        Invoke("BeginFadeIn", 1.0f);
    }

    public void BeginFadeIn()
    {
        FadingIn = true;
    }

    public void BeginFadeOut()
    {
        rend.material = TransparentSkin;
        FadingOut = true;
    }

    public void ActivateShield()
    {
        StartCoroutine(ActivateShieldRoutine());
    }

    IEnumerator ActivateShieldRoutine()
    {
        // Calls made while the shield is showing start a coroutine that does nothing, so they
        // neither replay the sound nor extend the 1.5 seconds.
        if (!ShieldIsOn)
        {
            ShieldIsOn = true;
            if (audioSource != null)
            {
                audioSource.Play();
            }
            rend.material = ShieldActiveSkin;
            yield return new WaitForSeconds(1.5f); //Stay material for 1.5 second
            rend.material = NonTransparentSkin;
            ShieldIsOn = false;
        }
    }

    void Update()
    {
        if (FadingIn) { FadeIn(); }
        if (FadingOut) { FadeOut(); }
    }

    void FadeIn()
    {
        float alpha = MaterialAlpha.Get(rend);
        if (alpha < 1.0f)
        {
            // Each frame adds FadePerStep times LegacyTiming.Calls(CallInterval), clamped at 1 so
            // the alpha never overshoots.
            alpha = Mathf.Min(1.0f, alpha + (FadePerStep * LegacyTiming.Calls(CallInterval)));
            MaterialAlpha.Set(rend, alpha);
        }
        if (alpha >= 1.0f)
        {
            MaterialAlpha.Set(rend, 1.0f);
            FadingIn = false;
            // The opaque material replaces the transparent one only after alpha has reached 1.
            rend.material = NonTransparentSkin;
        }
    }

    void FadeOut()
    {
        float alpha = MaterialAlpha.Get(rend);
        if (alpha > 0.0f)
        {
            alpha = Mathf.Max(0.0f, alpha - (FadePerStep * LegacyTiming.Calls(CallInterval)));
            MaterialAlpha.Set(rend, alpha);
        }
        if (alpha <= 0.0f)
        {
            // The transparent material stays on at alpha 0; nothing in this method puts the opaque
            // one back.
            FadingOut = false;
        }
    }
}
