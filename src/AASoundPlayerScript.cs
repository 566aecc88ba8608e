/*
 * Plays one sound effect per use, chosen by an integer identity, then hands its GameObject back to
 * the central controller once the clip has had time to finish. Configure sets clip and volume on
 * the cached AudioSource, plays it and starts a coroutine that calls ShutDown after
 * TimeToDeactivation seconds. Two static flags are shared by every instance: silenced mutes each
 * player configured until the next Single-mode scene load, and exemptNext lets exactly one
 * following Configure play unmuted.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AASoundPlayerScript : MonoBehaviour
{
    public CentralControllerScript cc;
    public AudioClip SmallExplosion;
    public AudioClip MediumExplosion;
    public AudioClip LargeExplosion;
    public AudioClip PlayerShipGun;
    public AudioClip EnemyShipGun;
    public AudioClip IndestructableObjectHit;
    public AudioClip EnemyRobotGun;
    public AudioClip EnemyIndoorCannon;
    public AudioClip PlayerTeleports;
    public AudioClip BonusPickUp;
    int FirstThroughFlag;
    /// <summary>
    /// Wait used when no clip plays; after a clip plays, that clip's length stays here for later
    /// calls until another clip replaces it.
    /// </summary>
    float TimeToDeactivation = 8f;

    static bool silenced;
    static bool exemptNext;

    public static void SilenceUntilNextScene()
    {
        silenced = true;
    }

    public static void ExemptNextFromSilence()
    {
        exemptNext = true;
    }

    /// <summary>
    /// Runs before the first scene loads in play mode, so the flags start cleared even without a
    /// domain reload; removing the handler before adding it keeps OnSceneLoaded from being
    /// subscribed twice.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void ResetSilence()
    {
        silenced = false;
        exemptNext = false;
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Additive loads keep the silence in force; only a full scene replacement lifts it.
        if (mode == LoadSceneMode.Single)
            silenced = false;
    }

    AudioSource audioSource;

    AudioSource Source
    {
        get
        {
            if (audioSource == null)
                audioSource = GetComponent<AudioSource>();
            return audioSource;
        }
    }

    public void SetCentralController(CentralControllerScript cc)
    {
        this.cc = cc;
    }
    // Use this for initialization
    void Start()
    {
        OnEnable();
    }

    void OnEnable()
    {
    }

    public void Configure(int Identity)
    {
        // The first call only arms the flag and plays nothing; every later call goes through the
        // playing branch.
        if (FirstThroughFlag == 1)
        {
            AudioSource s = Source;
            AudioClip clip = null;
            float volume = 0.5f;
            bool known = true;
            switch (Identity)
            {
                case 1:
                    clip = SmallExplosion;
                    break;
                case 2:
                    clip = MediumExplosion;
                    break;
                case 3:
                    clip = LargeExplosion;
                    break;
                case 4:
                    clip = PlayerShipGun;
                    break;
                case 5:
                    clip = EnemyShipGun;
                    break;
                case 6:
                    clip = IndestructableObjectHit;
                    break;
                case 7:
                    clip = EnemyRobotGun;
                    break;
                case 8:
                    clip = EnemyIndoorCannon;
                    break;
                case 9:
                    clip = PlayerTeleports;
                    break;
                // Identity 10 plays at 0.16 volume and 1 to 9 at 0.5; any other value leaves known
                // false, so the source is untouched and nothing plays.
                case 10:
                    clip = BonusPickUp;
                    volume = 0.16f;
                    break;
                default:
                    known = false;
                    break;
            }
            if (s != null && known)
            {
                s.clip = clip;
                s.volume = volume;
                // The exemption is used up by the first known identity, even one whose clip field
                // is null.
                if (exemptNext)
                {
                    exemptNext = false;
                    s.mute = false;
                }
                else
                    s.mute = silenced;
            }

            if (known && clip != null)
                TimeToDeactivation = clip.length;

            if (s != null && known && clip != null)
                s.Play();
            // Also reached for unknown identities and null clips, so the object is still handed
            // back after the wait.
            Deactivate();
        }
        else if (FirstThroughFlag == 0)
        {
            FirstThroughFlag = 1;
        }
    }

    void Deactivate()
    {
        StartCoroutine(DeactivateRoutine());
    }

    IEnumerator DeactivateRoutine()
    {
        yield return new WaitForSeconds(TimeToDeactivation);
        ShutDown();
    }

    void OnDisable()
    {
    }

    public void ShutDown()
    {
        if (cc != null)
        {
            cc.UnspawnAASoundPlayer(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
