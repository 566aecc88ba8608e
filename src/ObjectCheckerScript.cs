/*
 * Only holds a score board object reference.
 */
using UnityEngine;

public class ObjectCheckerScript : MonoBehaviour {

	public GameObject ScoreBoard;
}
