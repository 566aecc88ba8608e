/*
 * Holds three font references assigned in the inspector and defines no behavior of its own.
 */
using UnityEngine;

public class ExplanationTextScript : MonoBehaviour
{
	
    public Font SmallFont;
    public Font BigFont;
    public Font BiggerFont;
	
}
