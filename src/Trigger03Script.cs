/*
 * Only holds a tutorial text object and its script.
 */
using UnityEngine;

public class Trigger03Script : MonoBehaviour {
	
	public GameObject TutorialText;
	public TutorialTextScript TutorialTextScript;

}
