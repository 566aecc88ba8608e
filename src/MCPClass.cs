/*
 * Holds inspector-assigned references and per-level settings for one level. It has no methods, so
 * other scripts read and write these public fields directly. PauseControlPrefab is the asset to
 * create from, and PauseControl is the instance made from it at run time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MCPClass : MonoBehaviour
{
    public int SkipFlyThrough;
    public ScoreBoardScript ScoreBoardScript;
    public GameObject SceneCamera;
    public GameObject LevelStartText;
    public GameObject Player;
    public AnimationController AnimationController;
    public CameraFadeScript PreShowCameraScript;
    public int ThisLevelNumber = 12;
    public int MainGoalPointValue = 1200;

    public int TouchDetectionMode = 1;
    public GameObject PauseControlPrefab;   // assign in Inspector
    public GameObject PauseControl;         // runtime instance
    public PauseControlScript PauseControlScript; // script on PauseControl
    public FollowTransform FollowTransform;//FollowTransformScript (PauseControl)
    public CameraRelativeControl CameraRelativeControl;//CameraRelativeControlScript (CameraRig)
}
