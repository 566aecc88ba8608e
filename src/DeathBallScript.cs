/*
 * Plays a sprite-sheet animation on this object's mesh while turning it to face a camera, and
 * broadcasts PlayerIsFried to MCP when a Player-tagged collider enters. Awake aims it at the "Main
 * Camera" object; after SetMCPConnection, LinkToMainCamera retries until an object named "Camera"
 * exists and then takes over as the target. Start picks the frame range and starts CycleUVs, a
 * coroutine that shows one frame per pass and then starts the next pass.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;
  
public class DeathBallScript: MonoBehaviour {
	Transform MainCameraTransform;
	Vector2[] uvs = new Vector2[4];
	public CentralControllerScript cc;
	public GameObject MCP;
	public Transform PreShowCamera;
	bool PreShowCameraActive;
	public float UserChosenCycleSpeed = 0.25f;
	public int ChosenSequence = 1;
	Mesh mesh;
	MeshFilter ThisMeshFilter;
	Renderer rend;
	int EndFrame = 8;
	int AnimationStep = 1;
	float CycleSpeed = 0.1f;
	int PassNumber = 1;
	bool HasRunBefore;
	bool MainCameraFound;

	void Awake () {
		rend = GetComponent<Renderer>();
		GameObject TempGameObject = GameObject.Find("Main Camera");
		if (TempGameObject != null) {
			PreShowCamera = TempGameObject.GetComponent<Transform>();
		}
		PreShowCameraActive = true;
	}
	
	void LateUpdate () {
		if (PreShowCameraActive && PreShowCamera != null) {
			transform.LookAt(PreShowCamera);
		}
		if (MainCameraFound) {
			transform.LookAt(MainCameraTransform);
		}
	}
	
	public void SetMCPConnection (GameObject Incoming) {
		MCP = Incoming;
		Invoke("LinkToMainCamera",PortSettings.Instance.linkRetryDelaySeconds);
	}
	
	/// <summary>
	/// Retries at the PortSettings delay while no "Camera" object exists; on success it turns off
	/// the pre-show target so only one LookAt applies in LateUpdate.
	/// </summary>
	void LinkToMainCamera () {
		GameObject TempMain = GameObject.Find ("Camera");
		if (TempMain == null) {
			Invoke("LinkToMainCamera",PortSettings.Instance.linkRetryDelaySeconds);
			return;
		}
		MainCameraTransform = TempMain.GetComponent<Transform>();
		MainCameraFound = true;
		PreShowCameraActive = false;
	}

	public void SetCentralController (CentralControllerScript cc) {
		this.cc = cc;
	}

	// Use this for initialization
	void Start () {
		rend.enabled = false;
		UserChosenCycleSpeed = 0.05f;
		AnimationStart (); 
		rend.enabled = true;
	}
	
	void AnimationStart () {		
		SetupAnimation();
    	if (IsInvoking()) {
			StopAllCoroutines ();		
		}
		if (HasRunBefore) {
			rend.enabled = true;
		} else if(!HasRunBefore) {
			HasRunBefore = true;
		}
		StartCoroutine(CycleUVs());		
	}

	void OnTriggerEnter (Collider c) {
		if (c.gameObject.tag == "Player") {
			MCP.BroadcastMessage("PlayerIsFried");
		}
	}

	/// <summary>
	/// Values outside 1 to 8 keep the current AnimationStep and EndFrame, which start as 1 and 8.
	/// </summary>
	void SelectSequence () {
		if (ChosenSequence >= 1 && ChosenSequence <= 8) {
			UVSheet.SequenceRange (ChosenSequence, out AnimationStep, out EndFrame);
		}
	}
	
	void SetupAnimation() {
		rend.enabled = false;
		ThisMeshFilter = GetComponent<MeshFilter>();
		// MeshFilter.mesh hands back this renderer's own mesh instance, so the UV changes stay off
		// other objects sharing the asset.
		mesh = ThisMeshFilter.mesh;
		SelectSequence ();
	}
	
	void ReStartCycle () {
		StartCoroutine(CycleUVs());
	}
	
	/// <summary>
	/// The first pass waits 0 seconds and moves PassNumber to 2; every later pass waits
	/// UserChosenCycleSpeed, which is 0.05 after Start. With range 1 to 8, passes show frames 2
	/// through 8, then at EndFrame SelectSequence reloads the range and that frame is shown.
	/// </summary>
	IEnumerator CycleUVs () {
		switch (PassNumber) {
		case 1:
			CycleSpeed = 0f;
			PassNumber = PassNumber + 1;
			break;
		case 2:
			CycleSpeed = UserChosenCycleSpeed;
			break;
		case 3:
			break;
		default:
			break;
		}
        yield return new WaitForSeconds(CycleSpeed);
		if (AnimationStep < EndFrame) {
			AnimationStep++;
			DisplayFrame ();
			rend.enabled = true;
		} else if (AnimationStep == EndFrame) {
			SelectSequence();
			DisplayFrame ();
			rend.enabled = true;
		}
		ReStartCycle ();
	}
	
	void DisplayFrame () {
		UVSheet.Apply (mesh, AnimationStep);
	}
}
