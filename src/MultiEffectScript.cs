/*
 * Drives one pooled effect panel whose look and motion depend on the identity number sent to
 * Configure on each spawn. Each identity combines some of these: a looping UV-sheet animation
 * (CycleUVs) or one fixed frame, spinning, rising or forward movement, flashing, facing the
 * camera, a sound, and physics. Each identity also starts a DeactivateRoutine timer. Timers,
 * collisions and ModeIsOver all end in ShutDown, which clears trigger and spin state, stops
 * invokes and coroutines, and passes the object to cc.UnspawnMultiEffect. cc, and MCP where a path
 * uses it, must be set through the setters before those paths run.
 */
using UnityEngine;
using System.Collections;

public class MultiEffectScript : MonoBehaviour
{
    private Vector2[] uvs = new Vector2[4];
    /// <summary>
    /// Seconds between animation frames after the first pass. The explosion identities set it to
    /// MoveInterval (0.05 s), and identity 7 sets it to 0.25 s.
    /// </summary>
    private float UserChosenCycleSpeed = 0.25f;
    /// <summary>
    /// Sequence index passed to UVSheet.SequenceRange, which writes the start frame into
    /// AnimationStep and the end frame into EndFrame.
    /// </summary>
    private int ChosenSequence = 1;
    //-----------------
    private Mesh mesh;
    private MeshFilter ThisMeshFilter;
    private bool HasRunBefore = false;
    private int EndFrame = 8;
    private int AnimationStep = 1;
    private float CycleSpeed = 0.1f;
    /// <summary>
    /// Is 1 only for the first CycleUVs step in this instance's life and stays 2 afterwards, so a
    /// reused pooled object never repeats the zero-delay pass.
    /// </summary>
    private int PassNumber = 1;


    public CentralControllerScript cc;

    private Renderer rend;
    /// <summary>
    /// Looks up the Renderer on first use and caches it. It stays null when the object has no
    /// Renderer, which is why every use checks for null.
    /// </summary>
    private Renderer Rend {
        get {
            if (rend == null) {
                rend = GetComponent<Renderer>();
            }
            return rend;
        }
    }

    public Transform Transform1;
    public Transform Transform2;
    /// <summary>
    /// Sets how long MoveLerpRoutine takes. At 1.0 the trip lasts about one second whatever the
    /// distance.
    /// </summary>
    private float LerpMovementSpeed = 1.0f;
    public GameObject MCP;
    /// <summary>
    /// Seconds between visibility toggles, so one full on-off blink takes 0.5 s.
    /// </summary>
    private float FlashSpeed = 0.25f;
    private bool IsVisible = true;
    /// <summary>
    /// Seconds DeactivateRoutine waits before ShutDown. Every Configure case overwrites this
    /// default of 4.
    /// </summary>
    private float TimeToDeactivation = 4;
    /// <summary>
    /// radius and power are the sphere size and force used by Explode.
    /// </summary>
    private float radius = 2.0f;
    private float power = 10.0f;

    public AudioClip PlayerBulletExplodesSound;
    public AudioClip EnemyBulletExplodesSound;

    private Transform MainCameraTransform;
    /// <summary>
    /// Kept so ModeIsOver (identity 11) and OnCollisionEnter (identity 13) can tell which behaviour
    /// is live.
    /// </summary>
    private int CurrentIdentity;

    private Vector3 MoveDirection;
    private float SpinSpeed;
    /// <summary>
    /// 1 keeps the spin coroutines looping. Any other value ends them at their next loop check,
    /// after the current wait.
    /// </summary>
    private int SpinSwitch;
    private int CurrentSequenceStep;
    private bool FaceCamera;
    /// <summary>
    /// Interval handed to LegacyTiming.Calls for movement, and also reused as the explosion frame
    /// delay.
    /// </summary>
    private const float MoveInterval = 0.05f;
    private bool moving = false;
    private float moveDelay = 0f;


    /// <summary>
    /// Caches the object named "Camera" if one exists. If none exists, LateUpdate skips facing.
    /// </summary>
    void Awake()
    {
        rend = GetComponent<Renderer> ();
        GameObject FoundCamera = GameObject.Find("Camera");
        if (FoundCamera != null)
        {
            MainCameraTransform = FoundCamera.GetComponent<Transform>();
        }
    }

    /// <summary>
    /// Runs after Update has moved the panel, so LookAt aims from this frame's position.
    /// </summary>
    void LateUpdate()
    {
        if (FaceCamera)
        {
            if (MainCameraTransform != null)
            {
                transform.LookAt(MainCameraTransform);
            }
        }
    }

    void Update()
    {
        // Waits out moveDelay (0.1 s from BeginMoving), then each frame adds MoveDirection scaled
        // by LegacyTiming.Calls(MoveInterval). For example, identity 2 climbs 0.012 units per
        // call.
        if (moving)
        {
            if (moveDelay > 0f)
            {
                moveDelay -= Time.deltaTime;
            }
            else
            {
                MoveFunction(AgentDestruct.LegacyTiming.Calls(MoveInterval));
            }
        }
    }

    public void SetMCPConnection(GameObject MCP)
    {
        this.MCP = MCP;
    }

    /// <summary>
    /// ShutDown and every identity that plays a sound dereference cc, so it must be set before
    /// Configure runs.
    /// </summary>
    public void SetCentralController(CentralControllerScript cc)
    {
        this.cc = cc;
    }

    void Start()
    {
        OnEnable();
    }

    void MoveFunction(float calls)
    {
        transform.position += MoveDirection * calls;
    }

    void BeginMoving()
    {
        moving = true;
        moveDelay = 0.1f;
    }

    /// <summary>
    /// Runs on each activation, before the pool sends Configure. Every spawn therefore starts
    /// hidden, with IsVisible false, until a Configure path shows it. The camera is looked up again
    /// each time.
    /// </summary>
    void OnEnable()
    {
        GameObject FoundCamera = GameObject.Find("Camera");
        if (FoundCamera != null) {
            MainCameraTransform = FoundCamera.GetComponent<Transform>();
            }
            if (Rend != null) {
                Rend.enabled = false;
            }
        IsVisible = false;
    }

    /// <summary>
    /// Stops movement and the flashing repeat but leaves coroutines running.
    /// </summary>
    public void CancelAllRepeatInvokes()
    {
        moving = false;
        CancelInvoke("FlashVisibility");
    }

    public void MakeVisible()
    {
        if (Rend != null) {
            Rend.enabled = true;
        }
        IsVisible = true;
    }

    /// <summary>
    /// Hit volume explosion with sound and animated UV. Used by identities 1 and 11.
    /// </summary>
    private void CommonExplosion(float scale, int soundId)
    {
        // CancelAllRepeatInvokes runs before AnimationStart, so a pending FlashVisibility repeat
        // cannot make AnimationStart's IsInvoking test stop coroutines. Deactivate and
        // AnimationStart each start a DeactivateRoutine. Both finish after 0.4 s, and the first
        // ShutDown stops the other.
        cc.CreateAASoundPlayer(transform.position, transform.rotation, soundId);
        transform.localScale = new Vector3(scale, scale, scale);
        CancelAllRepeatInvokes();
        FaceCamera = true;
        UserChosenCycleSpeed = MoveInterval;
        ChosenSequence = 1;
        TimeToDeactivation = 0.4f;
        Deactivate();
        AnimationStart();
        MakeVisible();
    }

    /// <summary>
    /// MeshFilter.mesh returns this renderer's own mesh instance, so UV writes change only this
    /// panel.
    /// </summary>
    private void AcquireMesh()
    {
        ThisMeshFilter = GetComponent<MeshFilter>();
        mesh = ThisMeshFilter.mesh;
    }

    /// <summary>
    /// Reached through SendMessage from GameObjectPool.Spawn on every spawn, for new and reused
    /// objects alike. PrePopulate sends 0, which falls to default and does nothing.
    /// </summary>
    public void Configure(int Identity)
    {
        CurrentIdentity = Identity;
        switch (Identity) // changes behaviour depending on which of the sequences has been chosen
        {
            default: // unspecified, use no switch, and let GO remain inactive, till disabled, and reobtained later
                break;

            // Rumble, then CommonExplosion at scale 1 with sound 2.
            case 1: // MultiBallPinBallHit
                AgentDestruct.Rumble.Play(AgentDestruct.RumbleEvent.EnemyExplosion);
                CommonExplosion(1, 2);
                break;

            // Shows single frame 60 after 0.1 s, faces the camera, rises, and shuts down after 2
            // s. The renderer is turned on by SetupSingleFrameDisplayRoutine, not by MakeVisible.
            case 2: // Target Arch Shot (via CentralControllerScript 'DisplayFlyingScorePanel') // 
                FaceCamera = true;
                AcquireMesh();
                AnimationStep = 60;
                TimeToDeactivation = 2;
                Deactivate();
                SetupSingleFrameDisplay();
                MoveDirection = new Vector3(0, 0.012f, 0);
                BeginMoving();            // visual movement up 
                break;

            // Frame 30, spinning about Y with a new pose every 0.1 s, rising 0.06 per call, for 3
            // s. It is visible at once.
            case 3: // Scatter shoot the 1st star in TargetMultiPaths (StarPathPanel)
                MakeVisible();
                FaceCamera = false;
                AcquireMesh();
                AnimationStep = 30;
                TimeToDeactivation = 3;
                Deactivate();
                SetupSingleFrameDisplay();
                SpinSwitch = 1;
                SpinSpeed = 0.1f;
                CurrentSequenceStep = 0;
                SpinSequence();
                MoveDirection = new Vector3(0, 0.06f, 0);
                BeginMoving();            // visual movement up 
                break;

            // Same steps as CommonExplosion(1, 1), but without the rumble.
            case 4: // Multishot the 1st star in TargetMultiPaths (StarPathPanel) with star effects
                cc.CreateAASoundPlayer(transform.position, transform.rotation, 1);
                transform.localScale = new Vector3(1, 1, 1);
                CancelAllRepeatInvokes();
                FaceCamera = true;
                UserChosenCycleSpeed = MoveInterval;
                ChosenSequence = 1;
                TimeToDeactivation = 0.4f;
                Deactivate();
                AnimationStart();
                MakeVisible();
                break;

            // Rumble plus the CommonExplosion(1, 1) steps written out in full.
            case 5: // Player shoots Enemy // copied above from case 1, for MultiBallHit
                AgentDestruct.Rumble.Play(AgentDestruct.RumbleEvent.EnemyExplosion);
                cc.CreateAASoundPlayer(transform.position, transform.rotation, 1);

                transform.localScale = new Vector3(1, 1, 1);
                CancelAllRepeatInvokes();
                FaceCamera = true;
                UserChosenCycleSpeed = MoveInterval; // should be no special implement
                ChosenSequence = 1;
                TimeToDeactivation = 0.4f;
                Deactivate();
                AnimationStart();
                MakeVisible();
                break;

            // Sound 10 and frame 41, with the flat spin about Z for 1.5 s. The 275 tilt matches
            // the poses FlatSpinSequenceRoutine sets.
            case 6: // Player Coin kills baddie
                MakeVisible();
                cc.CreateAASoundPlayer(transform.position, transform.rotation, 10);

                TimeToDeactivation = 1.5f;
                Deactivate();

                transform.rotation = Quaternion.Euler(new Vector3(275, 180, 180));		//Main axis of rotation set to 275 due to spin sequence only being about the z axis
                FaceCamera = false;
                AcquireMesh();
                AnimationStep = 41;
                SetupSingleFrameDisplay();
                SpinSwitch = 1;
                SpinSpeed = 0.1f;
                CurrentSequenceStep = 0;
                FlatSpinSequence();
                MoveDirection = new Vector3(0, 0.1f, 0);
                BeginMoving();            // visual movement up 
                break;

            // Sequence 2 at 0.25 s per frame for 2 s, with no sound and no movement.
            case 7: // Target Scape Shot // negotiates forwards until ball comes within limit
                transform.localScale = new Vector3(1, 1, 1);
                CancelAllRepeatInvokes();
                FaceCamera = true;
                UserChosenCycleSpeed = 0.25f;
                ChosenSequence = 2;
                TimeToDeactivation = 2;
                Deactivate();
                AnimationStart();
                MakeVisible();
                break;

            // Cases 8 to 10 differ only in the frame (54, 55 or 56). Each flashes from 0.1 s on,
            // every 0.25 s, on a rising camera-facing panel that lasts 2 s.
            case 8: // Increase Spark
                InvokeRepeating("FlashVisibility", 0.1f, FlashSpeed);
                AnimationStep = 54;
                RisingCameraFacingPanel();
                break;
            case 9: // Turbo Enlarge
                InvokeRepeating("FlashVisibility", 0.1f, FlashSpeed);
                AnimationStep = 55;
                RisingCameraFacingPanel();
                break;
            case 10: // Coin Value
                InvokeRepeating("FlashVisibility", 0.1f, FlashSpeed);
                AnimationStep = 56;
                RisingCameraFacingPanel();
                break;

            // CommonExplosion at scale 4 with sound 3. TriggerIsActive is set afterwards, so
            // OnTriggerEnter reacts only for this identity, until ShutDown or ModeIsOver clears
            // the flag.
            case 11: // Explosion // from SuperBomb.cs
                AgentDestruct.Rumble.Play(AgentDestruct.RumbleEvent.EnemyExplosion);
                CommonExplosion(4f, 3);
                TriggerIsActive = true;
                break;

            // Like case 3, but with frame 59 and a slower rise of 0.005 per call.
            case 12: // Coin Power Up 
                MakeVisible();
                FaceCamera = false;
                AcquireMesh();
                AnimationStep = 59;
                TimeToDeactivation = 3;
                Deactivate();
                SetupSingleFrameDisplay();
                SpinSwitch = 1;
                SpinSpeed = 0.1f;
                CurrentSequenceStep = 0;
                SpinSequence();
                MoveDirection = new Vector3(0, 0.005f, 0);
                BeginMoving();            // visual movement up 
                break;

            // The Rigidbody is added only if missing and then stays on the pooled object for later
            // spawns, as does the tag. Mass is 1200*0.01 = 12, and freezing Y keeps the body in
            // its plane. The solid collider lets OnCollisionEnter fire. The object moves along Z
            // for 8 s.
            case 13: // Multishot PinBall Logic // single sided, bump and knock spheres, for bomb (stopped by player)
                transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                if (GetComponent<Rigidbody>() == null)
                {
                    Rigidbody tmpRigidBody = gameObject.AddComponent<Rigidbody>();	//adds Rigidbody if none found
                    tmpRigidBody.useGravity = false;
                    tmpRigidBody.mass = 1200*0.01f;
                    tmpRigidBody.constraints = RigidbodyConstraints.FreezePositionY;
                }
                tag = "PlayerBullet"; // assign tag so correct damage and capture can happen
                Collider PanelCollider = GetComponent<Collider>();
                if (PanelCollider != null)
                {
                    // start up the collider if available
                    PanelCollider.isTrigger = false;
                }
                CancelAllRepeatInvokes();
                FaceCamera = true;
                UserChosenCycleSpeed = MoveInterval;
                ChosenSequence = 3;
                TimeToDeactivation = 8;
                Deactivate();
                AnimationStart();
                MakeVisible();
                MoveDirection = new Vector3(0, 0f, 1);
                BeginMoving();
                break;

            case 14: // Multishot PinBall Logic // single sided, bump and knock spheres, for gun hits!
                if (GetComponent<Rigidbody>() == null)
                {
                    Rigidbody tmpRigidBody = gameObject.AddComponent<Rigidbody>();
                    tmpRigidBody.useGravity = false;	//adds Rigidbody if none found
                }
                transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                tag = "Enemy"; // to make better pinball style 
                // This reuses the PanelCollider declared in case 13, because switch sections share
                // one declaration space. It is assigned here before use.
                PanelCollider = GetComponent<Collider>();
                if (PanelCollider != null)
                {
                    // start up the collider if available
                    PanelCollider.isTrigger = false;
                }
                // Resets the box collider to unit size, which scales with the 0.2 transform.
                BoxCollider TmpBoxCollider = GetComponent<BoxCollider>();
                if (TmpBoxCollider != null)
                {
                    TmpBoxCollider.size = new Vector3(1, 1, 1);
                }
                CancelAllRepeatInvokes();
                FaceCamera = true;
                UserChosenCycleSpeed = MoveInterval;
                // Sequence 7 with a forward step of 0.1 per call, for 8 s.
                ChosenSequence = 7;
                TimeToDeactivation = 8;
                Deactivate();
                AnimationStart();
                MakeVisible();
                MoveDirection = new Vector3(0, 0f, 0.1f);
                BeginMoving();
                break;

        }



    }

    /// <summary>
    /// Arrives by BroadcastMessage from GameObjectPool.TellAllInPoolModeIsOver to active objects.
    /// Only identity 11 reacts, by disarming and returning to the pool.
    /// </summary>
    public void ModeIsOver()
    {
        if (CurrentIdentity == 11)
        {
            TriggerIsActive = false;
            ShutDown ();
        }
    }

    bool TriggerIsActive = false;
    /// <summary>
    /// While armed, the first PinBall contact spawns effects 2 and 12 here and shuts down. The flag
    /// is cleared first, so further contacts do nothing.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        // Only the Super Bomb can trigger these collisions. 
        if (TriggerIsActive == true)
        {
            if (c.gameObject.tag == "PinBall")
            {
                cc.CreateMultiEffect(transform.position, transform.rotation, 2);
                cc.CreateMultiEffect (transform.position, transform.rotation, 12);
                TriggerIsActive = false;
                ShutDown ();
            }
        }
    }

    /// <summary>
    /// Flips the renderer and IsVisible together. Because OnEnable leaves IsVisible false, the
    /// first toggle turns the panel on.
    /// </summary>
    public void FlashVisibility()
    {
        if (IsVisible == true)
        {
            if (Rend != null) {
                Rend.enabled = false;
            }

            IsVisible = false;
        }
        else if(IsVisible == false)
        {
            if (Rend != null) {
                Rend.enabled = true;
            }
            IsVisible = true;

        }
    }
    /// <summary>
    /// The caller sets AnimationStep first. SpinSwitch 0 means no spin, and the panel rises 0.005
    /// per call for 2 s.
    /// </summary>
    public void RisingCameraFacingPanel()
    {
        TimeToDeactivation = 2;
        Deactivate();
        FaceCamera = true;
        AcquireMesh();
        SetupSingleFrameDisplay();
        SpinSwitch = 0;
        CurrentSequenceStep = 0;
        MoveDirection = new Vector3(0, 0.005f, 0);
        BeginMoving();            // visual movement up 
    }

    /// <summary>
    /// Snaps back to StartPosition three times, TimeToReset apart, for 3×TimeToReset in total.
    /// ShutDown and OnDisable cut it short.
    /// </summary>
    public void ResetPosition(Vector3 StartPosition,float TimeToReset)
    {
        StartCoroutine(ResetPositionRoutine(StartPosition,TimeToReset));
    }

    IEnumerator ResetPositionRoutine(Vector3 StartPosition,float TimeToReset)
    {
        yield return new WaitForSeconds(TimeToReset);// delay before respond
        transform.position = StartPosition;
        yield return new WaitForSeconds(TimeToReset);// delay before respond
        transform.position = StartPosition;
        yield return new WaitForSeconds(TimeToReset);// delay before respond
        transform.position = StartPosition;
    }

    public void MoveLerp()
    {
        StartCoroutine(MoveLerpRoutine());
    }
    /// <summary>
    /// i advances by (dist/LerpMovementSpeed)/dist × deltaTime, which equals
    /// deltaTime/LerpMovementSpeed. For dist 4 and speed 1, that is 4/4 × deltaTime, so about 1 s.
    /// Afterwards it spawns effect 2 at Transform2, sends ActivateMultiBall to MCP and shuts down.
    /// Transform1, Transform2, cc and MCP must all be set.
    /// </summary>
    IEnumerator MoveLerpRoutine()
    {
        float dist = Vector3.Distance(Transform1.position, Transform2.position);
        float rate = dist / LerpMovementSpeed;
        for (float i = 0; i < 1; i += rate / dist * Time.deltaTime)
        {
            transform.position = Vector3.Lerp(Transform1.position, Transform2.position, i);
            yield return null;

        }
        cc.CreateMultiEffect (Transform2.position, Transform2.rotation, 2);
        MCP.BroadcastMessage("ActivateMultiBall", Transform2.position, SendMessageOptions.DontRequireReceiver);
        ShutDown();
    }

    public void FlatSpinSequence()
    {
        StartCoroutine(FlatSpinSequenceRoutine());
    }
    /// <summary>
    /// Steps 1 to 7 set Z from 270 down to 90 in 30-degree steps, every SpinSpeed (0.1 s). After 7
    /// it wraps to 1, so one cycle takes 0.7 s and snaps back to 270. X stays 275 and Y stays 180.
    /// </summary>
    IEnumerator FlatSpinSequenceRoutine()
    {
        while (SpinSwitch == 1)
        {
            if (CurrentSequenceStep < 7)
            {

                CurrentSequenceStep += 1;
            }
            else if (CurrentSequenceStep >= 7)
            {
                CurrentSequenceStep = 1;
            }

            switch (CurrentSequenceStep)
            {
                case 1:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 270));
                    break;
                case 2:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 240));
                    break;
                case 3:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 210));
                    break;
                case 4:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 180));
                    break;
                case 5:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 150));
                    break;
                case 6:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 120));
                    break;
                case 7:
                    transform.rotation = Quaternion.Euler(new Vector3(275, 180, 90));
                    break;
            }


            yield return new WaitForSeconds(SpinSpeed);                //this affects the display speed 
        }
    }

    public void SpinSequence()
    {
        StartCoroutine(SpinSequenceRoutine());
    }
    /// <summary>
    /// Same stepping as FlatSpinSequenceRoutine, but turning about Y from 270 down to 90.
    /// </summary>
    IEnumerator SpinSequenceRoutine()
    {
        while (SpinSwitch == 1)
        {
            if (CurrentSequenceStep < 7)
            {

                CurrentSequenceStep += 1;
            }
            else if (CurrentSequenceStep >= 7)
            {
                CurrentSequenceStep = 1;
            }

            switch (CurrentSequenceStep)
            {
                case 1:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                    break;
                case 2:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 240, 0));
                    break;
                case 3:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 210, 0));
                    break;
                case 4:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    break;
                case 5:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 150, 0));
                    break;
                case 6:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 120, 0));
                    break;
                case 7:
                    transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    break;
            }


            yield return new WaitForSeconds(SpinSpeed);                //this affects the display speed 
        }
    }

    /// <summary>
    /// Only identity 13 reacts: it pushes nearby bodies, spawns effect 4 and returns to the pool.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        if(CurrentIdentity == 13)
        {
            // now looking for force not HP, as Gun is not involved.
            Explode();
            cc.CreateMultiEffect(transform.position, transform.rotation, 4);
            ShutDown();
        }
    }

    /// <summary>
    /// Each collider within radius 2 that has an attached Rigidbody gets force 10 with an upward
    /// modifier of 3. A body with several colliders is pushed once per collider.
    /// </summary>
    public void Explode()
    {
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit && hit.attachedRigidbody)
                hit.attachedRigidbody.AddExplosionForce(power, explosionPos, radius, 3.0F);
        }
    }

    public void SetupSingleFrameDisplay()
    {
        StartCoroutine(SetupSingleFrameDisplayRoutine());
    }

    /// <summary>
    /// The 0.1 s wait lets LateUpdate's LookAt turn the panel first. It then shows frame
    /// AnimationStep and turns the renderer on.
    /// </summary>
    IEnumerator SetupSingleFrameDisplayRoutine()
    {
        yield return new WaitForSeconds(0.1f);// let the .LookAt pick up
        DisplayFrame();
        if (Rend != null) {
            Rend.enabled = true;
        }
    }

    /// <summary>
    /// SetupAnimation hides the renderer and reloads the frame range. Coroutines are stopped only
    /// if an invoke is pending. A new CycleUVs chain and its own DeactivateRoutine timer are
    /// started.
    /// </summary>
    public void AnimationStart()
    {
        SetupAnimation();
        if (IsInvoking())
        {
            StopAllCoroutines();
            // cancel the respawn invoke 
        }

        if (HasRunBefore)
        {
            if (Rend != null) {
                Rend.enabled = true;	// turn back on after being hidden deliberately
            }
        }
        else if (!HasRunBefore)
        {
            HasRunBefore = true;
        }

        StartCoroutine(CycleUVs());
        StartCoroutine(DeactivateRoutine());
    }

    public void Deactivate()
    {
        StartCoroutine(DeactivateRoutine());
    }

    /// <summary>
    /// WaitForSeconds reads TimeToDeactivation when the routine starts, so it must be set before
    /// Deactivate, as every Configure case does.
    /// </summary>
    IEnumerator DeactivateRoutine()
    {
        yield return new WaitForSeconds(TimeToDeactivation);
        ShutDown();
    }

    /// <summary>
    /// Runs whenever the object is disabled, ending movement, spin and every coroutine, so a pooled
    /// object holds no running loops.
    /// </summary>
    public void OnDisable()
    {

        // do any OnDisable re switch off here ( new behaviour with pooling).
        SpinSwitch = 0;
        moving = false;

        StopAllCoroutines();
    }

    /// <summary>
    /// Use to stop animations and coroutines from running, and place corresponding object back into the Object Pool.
    /// </summary>
    public void ShutDown()
    {
        // Setting isTrigger back to true undoes the solid collider from identities 13 and 14. The
        // object is handed to cc last, after everything is stopped.
        TriggerIsActive = false;
        Collider PanelCollider = GetComponent<Collider>();
        if (PanelCollider != null)
        {
            // start up the collider if available - if turned off in this script, switch back on
            PanelCollider.isTrigger = true;
        }
        SpinSwitch = 0;
        AnimationStep = 64; 
        CancelAllRepeatInvokes();
        StopAllCoroutines();
        cc.UnspawnMultiEffect(gameObject);
    }

    /// <summary>
    /// Overwrites AnimationStep with the sequence's start frame and EndFrame with its end frame.
    /// </summary>
    private void SelectSequenceRange() // select the begin and end of the UV sequence
    {
        AgentDestruct.UVSheet.SequenceRange(ChosenSequence, out AnimationStep, out EndFrame);
    }

    public void SetupAnimation()
    {
        if (Rend != null) {
            Rend.enabled = false;	//switches off animation, to stop it being rendered at the origin, before 2nd pass.
        }
        AcquireMesh();

        SelectSequenceRange();
    }

    public void ReStartCycle()
    {
        StartCoroutine(CycleUVs());

    }

    /// <summary>
    /// The first call in this instance's life waits zero seconds; later calls wait
    /// UserChosenCycleSpeed. For a range S to E, it shows S+1 up to E, then at E reselects S and
    /// shows it, so the loop repeats. If AnimationStep is above EndFrame, nothing is shown, but the
    /// chain continues. Each call starts the next, so the chain runs until StopAllCoroutines.
    /// </summary>
    IEnumerator CycleUVs()
    {
        switch (PassNumber)
        {
            case 1: //do one pass with UserChosenCycleSpeed = 0 to cycle through the frame list once. essentially a cache load.
                CycleSpeed = 0;
                PassNumber += 1;
                break;
            case 2:
                CycleSpeed = UserChosenCycleSpeed;
                break;
            case 3:
                // not meant to be reached
                // these lines are for lower case "3" where the cycling is meant to stop
                break;
        }

        yield return new WaitForSeconds(CycleSpeed);				//this affects the display speed

        if (AnimationStep < EndFrame)
        {
            AnimationStep += 1;
            DisplayFrame();
            if (Rend != null) {
                Rend.enabled = true;// Turn render back on after restarting 
            }
        }
        else if (AnimationStep == EndFrame)
        {
            SelectSequenceRange();
            DisplayFrame();
            if (Rend != null) {
                Rend.enabled = true;// Turn render back on after restarting 
            }
        }

        ReStartCycle();
    }

    /// <summary>
    /// Only hides the renderer; the object stays active and in play.
    /// </summary>
    public void SelfDestruct()
    {
        if (Rend != null) {
            Rend.enabled = false;
        }
    }

    public void DisplayFrame()
    {
        if (mesh == null)
        {
            return;
        }
        AgentDestruct.UVSheet.Apply(mesh, AnimationStep);
    }
}
