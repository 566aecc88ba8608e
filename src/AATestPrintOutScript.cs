/*
 * Holds four font references assigned in the inspector and defines no behavior.
 */
using UnityEngine;

public class AATestPrintOutScript : MonoBehaviour
{
    public Font SmallFont;
    public Font BigFont;
    public Font BiggerFont;
    public Font GiantFont;

}
