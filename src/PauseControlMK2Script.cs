/*
 * Holds inspector references to transfer, MCP and music objects plus two rectangles, with no
 * behaviour.
 */
using UnityEngine;

public class PauseControlMK2Script : MonoBehaviour
{
    public GameObject InterLevelDataTransfer;
    public InterLevelDataTransferScript InterLevelDataTransferScript;
    public GameObject MCP;
    public GameObject MusicPlayer;
    public Rect ResumeRectSize;
    public Rect GoToMenuRectSize;
}
