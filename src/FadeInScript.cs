/*
 * Holds an inspector-set fade type and a fade time of four seconds by default.
 */
using UnityEngine;

public class FadeInScript : MonoBehaviour
{
    public int FadeType;
    public float fadeTime = 4.0f;
}
