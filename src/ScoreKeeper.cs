/*
 * Holds inspector-set carry and deposit counts, a win score, a game length, GUI references and
 * audio clips for collect, win, lose, pickup and deposit.
 */
using UnityEngine;

public class ScoreKeeper : MonoBehaviour
{
    public int carrying;
    public int carryLimit;
    public int deposited;
    public int winScore;
    public int gameLength;
    public GameObject guiMessage;
    public Component carryingGui;
    public Component depositedGui;
    public Component timerGui;
    public AudioClip[] collectSounds;
    public AudioClip winSound;
    public AudioClip loseSound;
    public AudioClip pickupSound;
    public AudioClip depositSound;
}
