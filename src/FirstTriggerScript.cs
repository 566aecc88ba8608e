/*
 * Component that only holds a tutorial text object and its script.
 */
using UnityEngine;

public class FirstTriggerScript : MonoBehaviour {
	
	public GameObject TutorialText;
	public TutorialTextScript TutorialTextScript;

}
