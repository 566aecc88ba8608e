/*
 * Holds three font references assigned in the inspector and defines no behavior.
 */
using UnityEngine;

public class LevelToLoadReadOutScript : MonoBehaviour
{
    public Font iP3GSFont;
    public Font iP4Font;
    public Font iPadFont;
}
