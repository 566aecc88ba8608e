/*
 * Holds one inspector-set texture for a button.
 */
using UnityEngine;

public class iAdSizingObjectScript : MonoBehaviour
{
    public Texture btnTexture;
}
