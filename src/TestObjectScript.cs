/*
 * Holds an inspector-set texture and a rectangle for sizing.
 */
using UnityEngine;

public class TestObjectScript : MonoBehaviour
{
    public Texture aTexture;
    public Rect SizingRect;
}
