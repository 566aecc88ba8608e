/*
 * Component holding three values that default to 0.1, 0.5 and 3, with no methods.
 */
using UnityEngine;

public class UpwardSmokeScript : MonoBehaviour
{
public float MoveUpResolution = .1f;
public float MoveUpUnitsPerCall = .5f;
public float TimeToDeactivation = 3;
}
