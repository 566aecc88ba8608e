using UnityEngine;
using AgentDestruct;
//This will put this object at the target object position
//,if targetTransform is a player, you can make the camera to follow her
public class FollowTransform : MonoBehaviour
{
    public CameraFadeScript CameraFadeScript;
    public Transform targetTransform;   //target transform   
    bool faceForward;

    Transform thisTransform;
    
    int CircleCalls = 0;

    Vector3 RotatDir = new Vector3(0,24,0);

    int RotationFlag = 1;
    
    public void Start()
    {
        thisTransform = transform;
        // Rotation is copied once here. FocusOnPlayer re-syncs only the position.
        thisTransform.rotation = targetTransform.transform.rotation;
		FocusOnPlayer();
    }

    public void FocusOnPlayer()
    {
        thisTransform.position = targetTransform.position;
    }

    void Update() 
    {   
        if (CircleCalls > 0)
        {
        // Spin rate grows linearly with CircleCalls, so each extra BeginCircling call speeds it
        // up.
        transform.Rotate (RotatDir * (LegacyTiming.RotateScale(0.05f)*Time.deltaTime*CircleCalls));
        }
    }
    public void PlayerHasWon () {
        RotationFlag = 0 ;
        Invoke("FadeCameraToBlack",3f);
        
    }
        
    public void PlayerHasDied () {
        // Circling starts after 0.1 s. The fade is queued for 2 s.
        Invoke("BeginCircling",0.1f);
        Invoke("FadeCameraToBlack",2f);
    }

    private void BeginCircling () {
        CircleCalls ++;
    }
    
    private void FadeCameraToBlack () {
    }
}
