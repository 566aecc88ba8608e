/*
 * An empty component with no fields or methods, so adding it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadIAPTestScreenScript : MonoBehaviour
{
}
