/*
 * Flies a physics-driven bird in Unity and mirrors it to other players through Photon PUN.
 * FixedUpdate is the core loop for the locally owned bird: it records each step into a rewind
 * ring, applies its own gravity, turns raw yaw and pitch input into a rotated velocity and an
 * angular velocity, and adds the forward acceleration returned by SpeedControl. Update probes the
 * ground and water beneath the bird to choose the skim surface, detect dives, drive spray,
 * controller rumble and the camera's minimum height. Rolls, spins, perching and take-off run as
 * coroutines that switch _TrickState away from Flying and later set it back. Remote copies lose
 * their Rigidbody in Awake and only run speed visuals, while RPCs replay tweets, rolls, splashes,
 * water trails, time of day and cloud timing on the other clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class BirdMovement : MonoBehaviourPun
{
    //Singleton
    public static BirdMovement Instance { get; set; }
    
    //Controls
    public Vector3 Velocity { get { return Rigidbody.velocity; } set { Rigidbody.velocity = value; } }
    /// <summary>
    /// Advanced by SetRawInput only when the x/y part of the raw input has a magnitude above 0.1;
    /// the z part is ignored.
    /// </summary>
    public float LastInputTime { get; private set; }
    
    //Stats
    public BirdAttributes Attributes;
    /// <summary>
    /// Reports the local bird's water-collider flag that Update maintains, and false when no local
    /// bird exists.
    /// </summary>
    public static bool InWater
    {
        get
        {
            if (Instance != null)
                return Instance._inWaterCollider;
            else
                return false;
        }
    }
    
    //Components
    [Header("Components")]
    public Rigidbody Rigidbody;
    public Animator _Animator;
    public Transform birdTrans;
    public Camera _Camera;
    public BirdController _cont;
    public BirdAudio _Audio;
    /// <summary>
    /// SamplePoint returns a wave height offset that Update adds to the recorded water surface
    /// height for dive, spray and camera checks.
    /// </summary>
    public WaveSampler WaterSampler;
    public Collider MyCollider;
    

    //Core
    [Header("Core")]
    public bool ToggleLookInversion = false;
    /// <summary>
    /// Maps the perch blend (0 to 1) to the vertical interpolation factor while the bird settles
    /// onto a perch, so height can follow a different ease than horizontal position.
    /// </summary>
    public AnimationCurve PerchLandCurve;
    public bool IsDeflecting { get; private set; }
    public Vector3 RollUp { get { return _Animator.transform.up; } }
    public float Pitching { get { return _rawPitchInput; } }
    /// <summary>
    /// Rewind is active while FixedUpdate still has recorded steps left to replay.
    /// </summary>
    public bool IsRewinding { get { return _rewindFrames > 0; } }
    public float velocityMag;
    public float normalisedVelocity;
    public float TurningResponse;
    public float FinalAcceleration;
    public Transform PerchPoint;
    /// <summary>
    /// Rate per second at which the animator's PerchBlend moves toward its target during landing.
    /// </summary>
    private float PerchSpeed = 0.8f;
    /// <summary>
    /// _lastInput.z is the forward or brake input fed to SpeedControl and .x picks a spin
    /// direction; _lastRawInput x and y steer yaw and pitch in FixedUpdate.
    /// </summary>
    private Vector3 _lastInput, _lastRawInput;
    /// <summary>
    /// While true, HandleSpeedVisuals gives the speed trails a zero colour.
    /// </summary>
    public bool Teleporting;
    /// <summary>
    /// Reassigned from the controller's brake state on every SpeedControl call; it gates the perch
    /// search and blocks Spin.
    /// </summary>
    private bool braking;


    //Spray
    [Header("Spray")]
    public LayerMask SprayMask;
    public LayerMask WaterMask, PerchMask;
    public ParticleSystem WaterSpray;
    public float SprayAmt;
    public float waterRate;
    public ParticleSystem DiveWater, DiveSplash; 
    /// <summary>
    /// Index into Surfaces, picked every Update from the surface under the bird (0 to 3), for spray
    /// colour and collision sounds.
    /// </summary>
    public int SkimIndex;
    public bool overWater, OnCave, OverSurface;

    //World State
    [Header("World State")] 
    public WorldArea[] Zones = new WorldArea[7];

    //Fade Regions
    private bool _inWater;
    /// <summary>
    /// Height of the water surface the bird is tracking, raised by 3 when the surface is seen
    /// rising above the previous frame's height.
    /// </summary>
    private float _inWaterYPos;
    /// <summary>
    /// Bird height at the end of the previous Update, compared with fresh water hits to decide
    /// whether the bird entered the water volume.
    /// </summary>
    private float _lastYPos;
    private bool _inWaterCollider;
    public int _activeRiverAreas;
    public int _activeCaveAreas;

    //World surface settings
    [Header("SkimmingColors")]
    public SurfaceType[] Surfaces = new SurfaceType[4];
    

    //FX
    [Header("FX")]
    public Renderer[] rends;
    /// <summary>
    /// One material instance that Awake shares across all renderers, so a single SetColor in
    /// UpdateDayNightRelative tints the whole bird.
    /// </summary>
    private Material activeMat;
    private Color baseMaterialTint;

    public Color currentLUTCol;
    /// <summary>
    /// Normalised map coordinate for texture lookups: x maps -3500..3500 and z maps -3000..4000
    /// onto 0..1, so the point (0, 0) gives (0.5, about 0.43).
    /// </summary>
    public Vector2 px;
    public ParticleSystem CloudSpray;
    /// <summary>
    /// _lastAbortTime is the fixed time of the last obstacle seen ahead; _exitWaterTime is when the
    /// bird last left the water, used to speed up the tuck blend.
    /// </summary>
    private float _lastAbortTime, _exitWaterTime;

    //Slow Mo 
    public LayerMask AbortMask = ~0;
    /// <summary>
    /// Base length of the downward surface probe and the height band over which water spray fades
    /// out.
    /// </summary>
    public float skimHeight = 12f;
    [Header("Slow Mo ")]
    public float _abortAmount;
    [Range(0.01f,1f)]
    public float _DistanceScale = 1f, _MinAngle = 0.3f;

    /// <summary>
    /// Fixed time of the last deflection; collisions within 0.3 s of it do not deflect again.
    /// </summary>
    private float _lastDeflect;

    //Low Speed Flap
    [Header("Low Speed Flap")]
    public float _CameraPunch = 1f;
    /// <summary>
    /// Set for the life of FlapCo so Update does not start a second boost while the flap envelope
    /// is still negative.
    /// </summary>
    public bool FlapPush = false;
    public float SpeedBoost = 100f;
    public float MinSpeedToBoost = 55f;
    public float VrYawScale = 1f;
    public float VrRollScale = 1f;

    //Tricks
    [Header("Tricks")]
    public LeanTweenPath RollPath;
    public Tricks _TrickState;

    //Animation
    [Header("Animation")]
    public float _lastFlapping;
    private float _rawYawInput;
    private Vector3 _lastDeflection;
    private Color _sprayCol;
    private float _lastSprayColorTime;
    public float _rawPitchInput;
    /// <summary>
    /// Moves toward -1 while diving so the pitch input blends fully into the override, and is reset
    /// to 0 out of the water.
    /// </summary>
    private float _overridePitchInput;
    private float _speedMod;
    private Coroutine _deflectingCoroutine;
    private bool _wasBraking;
    public float _lastBraking;
    private float _lastStartFlapping;
    private float _lastStartBraking;
    public int flapTarget;

    public Transform BirdChestNode;
    /// <summary>
    /// Visual bank amount from -1 to 1, used for the body's roll tilt and the wing bend but not for
    /// steering.
    /// </summary>
    private float _fakeYaw;
    /// <summary>
    /// _GoalDiveTuck is the target weight of animator layer 1 and _diveTuck the smoothed weight
    /// that is applied.
    /// </summary>
    public float _GoalDiveTuck, _diveTuck;
    private float _lTuck, _rTuck;
    private float _rawYawInputSlowed;
    [Header("Wing Turn Bend")]
    public float WingBend = 5;

    public float SpinDuriation = 0.75f;
    public float RollDuriation = 0.75f;

    /// <summary>
    /// Written at the end of each physics step, so collision handling and rolls work with the
    /// velocity from before the contact.
    /// </summary>
    private Vector3 _lastPosition, _lastVelocity;

    /// <summary>
    /// _perchPoint is where the root must sit so PerchPoint lands on the perch; _perchStartPos is
    /// where the landing began and where take-off returns toward.
    /// </summary>
    private Vector3 _perchPoint;
    private Vector3 _perchStartPos;
    private Vector3 _perchUp;
    private float _perchedTarget;
    

    //Perching
    private float _lastPerch;
    private float _perchTimer;
    private bool _takingOff;
    /// <summary>
    /// Highest upward-facing hit found by the perch box cast.
    /// </summary>
    private Vector3 _highPoint;

    /// <summary>
    /// Vignette strength after a VR crash, from 1 down to 0.
    /// </summary>
    private float _crashVignetting;
    private float _turnVignette;

    //Water interaction
    [Header("Water interaction")]
    public Texture2D WaterHeightSampler;
    public Renderer Fish;
    public ParticleSystem FoodParticle;

    private Vector3 _updateRotation;
    /// <summary>
    /// One sixtieth of a second; fixedDeltaTime is always set to this times timeScale, so physics
    /// keeps stepping at sixty steps per real second during slow motion, e.g. timeScale 0.5 gives
    /// 0.00833.
    /// </summary>
    private const float GoalPhysicsTimestep = 0.016666668f;

    /// <summary>
    /// Pushed StuckCheckTime seconds into the future when a deflection ends and on every frame of a
    /// roll.
    /// </summary>
    private float _nextStuckCheck;
    private const float StuckCheckTime = 2.5f;

#region Rewind
    
    private Vector3 _lastStuckPosition;
    /// <summary>
    /// One recorded physics step that the rewind restores.
    /// </summary>
    private struct PosData
    {
        public Vector3 Position;
        public Vector3 Velocity;
    }
    /// <summary>
    /// 300 steps, which is five seconds at the goal step in real time and less game time while slow
    /// motion is active.
    /// </summary>
    private const int PositionRingSize = 300;
    private readonly PosData[] _previousPositionsRing = new PosData[PositionRingSize];
    /// <summary>
    /// Slot the next physics step is written to; rewinding steps it back one slot per step and
    /// wraps below zero.
    /// </summary>
    private int _previousPositionsIndex;
    private int _rewindFrames;
    /// <summary>
    /// How many ring entries hold real history, capped at the ring size and reduced as entries are
    /// replayed so they are not rewound twice.
    /// </summary>
    private int _validRewindFrames;
    /// <summary>
    /// Number of hard hits within 4 s of the previous rewind; higher counts make the rewind longer
    /// and above 6 the bird is reset.
    /// </summary>
    private int _recentRewindCount;
    private float _lastRewind;

#endregion

    public bool Updraft;
    /// <summary>
    /// Accumulated speed for VR stepping, snapped to the nearest entry in _cachedSpeedArray.
    /// </summary>
    private float _internalSpeed;
    /// <summary>
    /// Built on first use from Attributes, so later Attribute changes are not picked up.
    /// </summary>
    private float[] _cachedSpeedArray;
    /// <summary>
    /// Difference of two envelopes, each rising over 0.45 s and falling to zero at 1.3 s after
    /// braking or flapping started; 0.45 s after a brake start with no recent flap it gives about
    /// 0.654, and after a flap start it goes negative by the same shape.
    /// </summary>
    private float CameraPunch
    {
        get
        {
            var start = Mathf.Clamp01(1f - (Time.time - _lastStartBraking) / 1.3f)
                        * Mathf.Clamp01((Time.time - _lastStartBraking) / (0.45f));

            var end = Mathf.Clamp01(1f - (Time.time - _lastStartFlapping) / 1.3f)
                      * Mathf.Clamp01((Time.time - _lastStartFlapping) / (0.45f));

            return start - end;
        }
    }
    public Transform[] WingsLeft, WingsRight;
    [Header("HighSpeedFX")]
    public ParticleSystem WindParticleSystem, WindBurstFX;
    public ParticleSystem[] trails;
    public Vector3[] trailOffsets;
    
    //Tweeting
    [Header("Tweeting")]
    public ParticleSystem TweetFX;

#region Visuals
    
    //Particles
    [Header("Particles")]
    public ParticleSystem DustParticle;
    public ParticleSystem CloudParticle;

    /// <summary>
    /// Dust particle lifetime, recomputed from speed each physics step.
    /// </summary>
    private float lifetime;
    public LayerMask particleTestMask;
    /// <summary>
    /// Shared hit result for the ground probe in UpdateDayNightRelative.
    /// </summary>
    private RaycastHit hit;
    private float groundDist;
    /// <summary>
    /// With these values dust fill is 2 at height 100 or below, 1 at height 300 and 0 at 500 or
    /// above, before ground distance and speed scale it.
    /// </summary>
    private float maxEmissionHeight = 300;
    private float minEmissionHeight = -100;
    private float minGroundDist = 200;
#endregion

    /// <summary>
    /// Shares one material, strips remote copies down to visuals, removes a second local bird in
    /// offline mode, then sets up the local instance.
    /// </summary>
    protected void Awake()
    {
        //Material Setup
        activeMat = rends[0].material;
        foreach (Renderer rend in rends) rend.material = activeMat;
        baseMaterialTint = activeMat.color;

            // A bird owned by another client has no physics here: its Rigidbody, spray and dive
            // trail are removed, its collider moves to layer 10, and its trails return after two
            // seconds.
            if(Photon.Pun.PhotonNetwork.IsConnected && photonView.IsMine == false)
            {
                Destroy(Rigidbody);
                CloudSpray.gameObject.SetActive(false);
                WaterSpray.gameObject.SetActive(false);
                var waterEm = DiveWater.emission;
                waterEm.rateOverDistance = 0;
                MyCollider.gameObject.layer = 10;
                foreach (var t in trails)
                {
                    t.gameObject.SetActive(false);
                }
                StartCoroutine(LateEnableTrails());
                _birds.Add(this);
                return; // The instance setup doesn't apply to remote birds
            }
            // In offline mode a second bird created while Instance already exists is destroyed
            // instead of replacing it.
            if(Instance != null && Photon.Pun.PhotonNetwork.IsConnected)
            {
                if (Photon.Pun.PhotonNetwork.OfflineMode)
                {
                    Destroy(this.gameObject);
                    return;
                }
            }

        Rigidbody.velocity = transform.forward * 5f;
        // FixedUpdate applies its own pitch-scaled gravity, so the built-in gravity stays off.
        Rigidbody.useGravity = false;
        // Unparented so Update can move the spray to the surface hit point in world space each
        // frame.
        WaterSpray.transform.parent = null;
        

        Instance = this;
        
        StartCoroutine(NaturalFlap());
        _birds.Add(this);

        SeamlessNetManager.KillConnListener();
    }

    /// <summary>
    /// Generates every surface's collision sound under the audio source root; collisions play these
    /// through BirdAudio.
    /// </summary>
    public void Init()
    {
        // Audio files are created as needed
        foreach (var surface in Surfaces)
        {
            surface.CollisionSound.Generate(_Audio.sourceRoot);
        }
    }
    /// <summary>
    /// Only the owning client runs this; the host also pushes its day/night state and a cloud
    /// timestamp, and every owner clears its dive water trail.
    /// </summary>
    protected void Start()
    {
        if ((Photon.Pun.PhotonNetwork.IsConnected && photonView.IsMine == false))
            return;
        if (SeamlessNetManager.isHost)
        {
            DayNightController.SyncToLocalPlayer();
            SetTheCloudSpinner();
        }

        DoWaterTrail();
    }
    /// <summary>
    /// Ignored while the body is kinematic (during a roll or after Freeze); other clients are told
    /// only when the local tweet actually played.
    /// </summary>
    public void Tweet()
    {
        if(Rigidbody.isKinematic == true)
        {
            return;
        }
        bool tweetWorked = _Audio.Tweet();
        if (Photon.Pun.PhotonNetwork.IsConnected && Photon.Pun.PhotonNetwork.InRoom && tweetWorked)
        {
            photonView.RPC("TweetRemote", Photon.Pun.RpcTarget.Others);
        }
    }
    [Photon.Pun.PunRPC]
    public void TweetRemote()
    {
        _Audio.Tweet();
    }
    private void OnDestroy()
    {
        _birds.Remove(this);
    }

    public void SetInput(Vector3 input)
    {
        _lastInput = input;
    }
    /// <summary>
    /// Keeps the full vector for steering but leaves z out of the activity check, so forward/brake
    /// input alone does not refresh LastInputTime.
    /// </summary>
    public void SetRawInput(Vector3 input)
    {
        _lastRawInput = input;
        input.z = 0;
        if (input.sqrMagnitude > 0.01f)
        {
            LastInputTime = Time.time;
        }
    }
    /// <summary>
    /// Maps speed to a 0..1 intensity for FOV, wind particles and trails, e.g. velocityMag 130
    /// gives (130-80)/100 = 0.5; skipped while a deflection runs.
    /// </summary>
    void HandleSpeedVisuals()
    {
        if (IsDeflecting)
        {
            return;
        }
        
        bool _paused = MainMenu.Instance != null
                      && MainMenu.Instance.Paused;
        float minSpeed = 80f;
        // speed indicator:
        _speedMod = Mathf.Clamp01((velocityMag - minSpeed)/100f);
        // fov control:
        
        if (photonView.IsMine)
        {
                FollowCamera.Instance.UpdateFieldOfView(_speedMod);
        }
        else
        {
            
            // Remote birds have no reliable velocity here, so intensity comes from the distance
            // moved since the last Update: 5 units gives 0.5.
            float mag = (_lastPosition - transform.position).magnitude;
            _speedMod = 0.2f + (Mathf.Clamp01(mag/10f) - 0.2f);
        }
        // object feedback:
        var sprayCol = new Color(1,1,1,_speedMod);
        
        WindParticleSystem.startColor = sprayCol;
        WindParticleSystem.emissionRate = Mathf.Lerp(0, 55, _speedMod);
        var wpsMain = WindParticleSystem.main;
        wpsMain.simulationSpeed = _paused ? 0 : 1;
        // Each call emits one particle per trail, so trail density follows the frame rate.
        foreach (var t in trails)
        {
            var main = t.main;
            main.simulationSpeed = _paused ? 0 : 2;
            t.startColor = Teleporting ? sprayCol*0 : sprayCol*0.7f;
            t.Emit(1);
        }
    }
    IEnumerator LateEnableTrails()
    {
        yield return new WaitForSeconds(2);
        foreach (var t in trails)
        {
            t.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Applies a one-off forward boost with effects, then holds FlapPush until the flap envelope
    /// stops being negative so Update cannot stack boosts.
    /// </summary>
    IEnumerator FlapCo()
    {
        _Audio.Boost();
        FlapPush = true;
        _Animator.SetTrigger("fastFlap");
        WindBurstFX.Play();
        WindParticleSystem.Emit(30);
        _Animator.SetFloat("FlapSpeed",1);
        Rigidbody.velocity += transform.forward * SpeedBoost;
        while (_CameraPunch < 0)
            yield return null;
        FlapPush = false;
    }
    /// <summary>
    /// Remote birds only update speed visuals and the position used to estimate their speed; the
    /// owned bird continues with surface, water and spray handling.
    /// </summary>
    protected void Update()
    {
        

        if ((Photon.Pun.PhotonNetwork.InRoom && photonView.IsMine == false))
        {

            HandleSpeedVisuals();

            _lastPosition = this.transform.position;
            return;
        }
        _CameraPunch = CameraPunch;
        // An automatic boost fires once the flap envelope drops to -0.05 while the bird is slower
        // than MinSpeedToBoost.
        if (!FlapPush && _CameraPunch <= -0.05f && velocityMag < MinSpeedToBoost)
        {
            StartCoroutine(FlapCo());
        }
        HandleSpeedVisuals();
        // Samples the maps slightly ahead of the bird, at most 3 units along the last velocity.
        Vector3 forwardOffset = birdTrans.position + Vector3.ClampMagnitude(_lastVelocity, 3f);
  
        px = new Vector2(Mathf.Clamp(forwardOffset.x + 3500f, 0, 7000), Mathf.Clamp(forwardOffset.z + 3000, 0, 7000)) / 7000f;
        if (DayNightController.Instance)
        {
            currentLUTCol =  DayNightController.Instance.CaveFogTexture.GetPixelBilinear(px.x, px.y); // LUT based method
        }
        
        waterRate = 0;
        RaycastHit surfaceHit;
        Vector3 rayCheckPosition = transform.position;
        Vector3 downVelocityOffset = rayCheckPosition + transform.forward * 3;

        // Above height 30 the water height map is skipped and treated as 0.
        float sampleHeight = rayCheckPosition.y > 30 ? 0 : WaterHeightSampler.GetPixelBilinear(px.x, px.y).a;
        float maxCheckDist = skimHeight;
        // Uses last frame's overWater to lengthen the probe by the sampled height fraction, e.g.
        // alpha 0.5 turns 12 into 18.
        if (overWater)
            maxCheckDist *= 1 + sampleHeight;
        downVelocityOffset.y = Mathf.Min(downVelocityOffset.y, transform.position.y+4);
        OverSurface = Physics.Raycast(downVelocityOffset, Vector3.down, out surfaceHit, maxCheckDist, SprayMask, QueryTriggerInteraction.Ignore);
            
        RaycastHit waterHit;
        // The water ray starts 10 units above the bird.
        rayCheckPosition.y = Mathf.Min(rayCheckPosition.y,transform.position.y)+10;   
        
        // Inside the water volume the ray origin is lifted to 2 units above the recorded surface
        // and the ray lengthened by the same amount, e.g. bird at -20 and surface at 0 gives
        // origin 2 and 12 extra length.
        float waterColliderOffsetAmt = _inWaterCollider ? 2 + _inWaterYPos - rayCheckPosition.y : 0;
        rayCheckPosition.y += waterColliderOffsetAmt;
        overWater = Physics.Raycast(rayCheckPosition, Vector3.down, out waterHit, _Audio.AudioZones[0].MinMaxHeight.y+waterColliderOffsetAmt, WaterMask);
        // Only layer 4 counts as water; any other hit on the water mask clears overWater.
        if (overWater && waterHit.collider.gameObject.layer != 4) overWater = false; //  in case we hit something other than the water surface

        if (overWater || transform.position.y < _inWaterYPos)
        {
            var newColHeight = waterHit.point.y;
            // Enters the water volume when the surface lies below last frame's height, or has
            // risen above both last frame's height and the bird; a rising surface is stored 3
            // units higher.
            if (newColHeight < _lastYPos || (newColHeight > _lastYPos && newColHeight>transform.position.y))
            {
                _inWaterCollider = true;
                _inWaterYPos = newColHeight > _lastYPos ? newColHeight + 3 : newColHeight;
            }
            else if (0>newColHeight - transform.position.y)
            {
                _inWaterCollider = false;
            }
        }
        else
        {
            _inWaterCollider = false;
            
        }
        
        if (overWater)
        {
            //Use the water hit if it's closer than the surface hit
            if (!OverSurface || surfaceHit.point.y < waterHit.point.y)
            {
                surfaceHit = waterHit;
            }
            OverSurface = true;
        }
        //Zone System - Ocean needs to be hardcoded/based on OverWater
        float waterSample = overWater ? WaterSampler.SamplePoint(transform.position) : -300f;
        // Ocean is derived here, not from trigger areas, and reads OnCave before the next line
        // refreshes it, so it uses last frame's cave state.
        Zones[(int) Biome.ocean].InBiome = overWater && !OnCave && !Zones[(int)Biome.river].InBiome;
        
        OnCave = Zones[(int) Biome.cave].InBiome;
        if (OverSurface)
        {
            bool isWater = surfaceHit.transform.gameObject.layer == 4;
            // Defaults to surface 2; water picks 3; layer 8 picks by the second UV set: y above
            // 0.5 chooses 0 or 1 from x, y below 0.5 chooses 2.
            SkimIndex = 2;
            if (isWater)
            {
                SkimIndex = 3;
                _inWaterYPos = surfaceHit.point.y;
                // A surface within 1 unit of zero gets the wave offset added, so spray sits on the
                // waves.
                if (Mathf.Abs(surfaceHit.point.y) < 1)
                {
                    var p = surfaceHit.point;p.y += waterSample;
                    surfaceHit.point = p;
                }
            }

            if (surfaceHit.transform.gameObject.layer == 8)
            {
                if (surfaceHit.textureCoord2.y > 0.5f)
                {
                    SkimIndex = surfaceHit.textureCoord2.x < 0.5 ? 0 : 1;
                }
                if (surfaceHit.textureCoord2.y < 0.5f)
                {
                    SkimIndex = 2;
                }
            }

            if (surfaceHit.transform.gameObject.layer == 8)
            {
                // Layer 8 hits with the bird above height 568 use surface 3.
                if (transform.position.y > 568)
                {
                    SkimIndex = 3;
                }
            }
            
            // 1 at the surface and 0 at maxCheckDist, scaled by speed intensity; turn splits the
            // rumble between motors by which side the surface normal faces, 0.5 each for flat
            // ground.
            float proximityToGround = 1-Mathf.Clamp01(((downVelocityOffset.y - surfaceHit.point.y)/maxCheckDist));
            proximityToGround *= _speedMod;
            float turn = -Vector3.Dot(surfaceHit.normal,transform.right) + 0.5f;
            BirdController.Instance.SetVibration(proximityToGround * (1 - turn), proximityToGround * turn);

            if (isWater)
            {
                var trans = FollowCamera.Instance.transform;
                float height = _inWaterYPos;
                if (Mathf.Abs(_inWaterYPos) < 1.0f)
                {
                    height +=Mathf.Max(WaterSampler.SamplePoint(trans.position), WaterSampler.SamplePoint(trans.position + (trans.forward + trans.up) * 5f));
                }
                // Keeps the camera 5 units above the water, plus up to 10 more as the bird goes
                // down to 50 units below it, e.g. 25 below adds 5.
                FollowCamera.Instance.MinHeight = height + 5f + Mathf.Clamp01((_inWaterYPos + waterSample - transform.position.y)/50f )*10f;
            }
            else
            {
                FollowCamera.Instance.MinHeight = float.MinValue;
            }
        }
        else
        {
            BirdController.Instance.SetVibration(0, 0);
            FollowCamera.Instance.MinHeight = float.MinValue;
        }

        // Diving means the bird is below the wave-adjusted surface while inside or over water.
        bool diving = waterSample + _inWaterYPos > (transform.position.y) 
                      && (_inWater || overWater);

        var waterEm = DiveWater.emission;
        if (diving)
        {
            float waterTurn = -Vector3.Dot(surfaceHit.normal, transform.right) + 0.5f;
            BirdController.Instance.SetVibration(0.05f*(1-waterTurn), 0.05f * waterTurn);
            if (!_inWater)
            {
                DoWaterTrail(5);
                BirdFlyThroughThingsEffect.Instance.EnterTag("Water");
                
                //Randomly add a fish occasionally
                BirdController.waterDiveCount++;
                // After more than five dives, each new dive has a 25% chance (a roll above 75 out
                // of 100) to show the fish.
                if (BirdController.waterDiveCount > 5 && !Fish.enabled && Random.Range(0f, 100f) > 75f)
                {
                    Fish.enabled = true;
                    Debug.Log("Find Fish");
                }

                //Play enter sound
                _Audio.WaterDive(true);

                _inWater = true;
            }
            FollowCamera.Instance._lastLookInput = Time.time-5f;
            var pitchTarget = -1;
            // Moves toward full downward override at 20 per second, reaching it in 0.05 s.
            _overridePitchInput = Mathf.MoveTowards(_overridePitchInput, pitchTarget, Time.deltaTime * 20);
        }
        else
        {
            if (_inWater)
            {
                DoWaterTrail();
                BirdFlyThroughThingsEffect.Instance.ExitTag("Water");
                // Leaving the water with the fish shown plays the eating sequence.
                if (BirdController.waterDiveCount > 0 && Fish.enabled)
                {
                    StartCoroutine(EatFish());
                }

                //Play exit sound
                _Audio.WaterDive(false);

                //Cool flap on exit
                _Animator.SetTrigger("fastFlap");

                _inWater = false;
                _exitWaterTime = Time.time;
            }
            _overridePitchInput = 0;
        }

        // Spray strength is the speed over any surface; over water it fades linearly with height
        // above the waves, e.g. 6 units up with skimHeight 12 halves it.
        waterRate = OverSurface ? velocityMag : 0;
        if (overWater)
        {
            waterRate *= Mathf.Clamp01(1 - Mathf.Abs(transform.position.y - waterSample - _inWaterYPos) / skimHeight);
        }

        // Lerp particle colors:
        var surface = Surfaces[SkimIndex];
        var sprayCol = surface.color;
        sprayCol.a = Surfaces[SkimIndex].color.a;
        // Spray is turned off during perching and rolls.
        if (_TrickState != Tricks.Perch && _TrickState != Tricks.Flip)
        {
            WaterSpray.startColor = sprayCol;
            WaterSpray.emissionRate = waterRate * SprayAmt;
            WaterSpray.transform.position = surfaceHit.point;
            WaterSpray.transform.rotation = Quaternion.LookRotation(transform.forward, surfaceHit.normal);
        }
        else
        {
            WaterSpray.emissionRate = 0f;
        }
        // Must be the last step so the next frame's water entry test compares against this frame's
        // height.
        _lastYPos = transform.position.y;
    }
    /// <summary>
    /// Wiggles the fish toward a new random goal every 0.35 s for 2 to 5 s, then hides it, restores
    /// its rotation and counts one food; resetting the dive count means another six dives are
    /// needed.
    /// </summary>
    IEnumerator EatFish()
    {
        BirdController.waterDiveCount = 0;
        var dur = UnityEngine.Random.Range(2f, 5f);
        Transform _fish = Fish.gameObject.transform;
        var start = _fish.localRotation;
        float timer = 0;
        float timeSinceLastBend = 0;
        
        Vector3 goal = Vector3.zero;
        while (timer < dur)
        {
            timer += Time.deltaTime;
            timeSinceLastBend += Time.deltaTime;
            if (timeSinceLastBend >= 0.35f)
            {
                goal = _fish.localEulerAngles + new Vector3(Random.Range(-90f, 90f), Random.Range(-90f, 90f), Random.Range(-90f, 90f));
                timeSinceLastBend = 0;
            }
            _fish.localRotation = Quaternion.Euler(Vector3.Lerp(_fish.localEulerAngles, goal, Time.deltaTime));
            yield return null;
        }
        Fish.enabled = false;
        _fish.localRotation = start;
       
            BirdController.foodCount++;
            FoodParticle.Play();
            _Audio.EatFood();
        

    }
    /// <summary>
    /// Plays the splash locally and on every other client in the room.
    /// </summary>
    void DoSplash()
    {
        if (Photon.Pun.PhotonNetwork.IsConnected && Photon.Pun.PhotonNetwork.InRoom)
        {
            photonView.RPC(nameof(SplashRemote), Photon.Pun.RpcTarget.Others);
        }
        SplashRemote();
       
    }
    /// <summary>
    /// Sets the dive trail emission per distance locally and on other clients; 0 turns it off.
    /// </summary>
    void DoWaterTrail(int amount = 0)
    {
        
        if (Photon.Pun.PhotonNetwork.IsConnected && Photon.Pun.PhotonNetwork.InRoom)
        {
            photonView.RPC(nameof(WaterRemote), Photon.Pun.RpcTarget.Others, amount);
        }
        WaterRemote(amount);
    }
    /// <summary>
    /// While contact lasts, deflection logic runs again each time the 0.3 s cooldown ends, so
    /// sliding along a wall keeps pushing the bird away.
    /// </summary>
    protected void OnCollisionStay(Collision col)
    {
        if (_lastDeflect < Time.fixedTime - 0.3f)
            OnCollisionEnter(col);
    }
    /// <summary>
    /// Plays a surface sound, then either crashes in VR, rewinds on a steep hit, resets after
    /// repeated hits, or reflects the bird off the surface.
    /// </summary>
    protected void OnCollisionEnter(Collision col)
    {
        // Only the first contact point is used.
        ContactPoint contact = col.contacts[0];
        if (col.collider.gameObject.layer == 11)
        {
            _Audio.Collision(Surfaces[5].CollisionSound, col);
        }
        else
        {
            _Audio.Collision(Surfaces[SkimIndex].CollisionSound, col);
        }
        // In VR any contact whose normal is not nearly perpendicular to forward (dot magnitude
        // above 0.1) respawns the bird 30 units higher instead of deflecting.
        if (FollowCamera.InVr && Mathf.Abs(Vector3.Dot(contact.normal, transform.forward)) > 0.1f)
        {
            GetComponent<BirdController>().SetSpawnPoint();
            transform.position += Vector3.up * 30;
            StartCoroutine(VRCrash());
            return;
        }

        if (_TrickState == Tricks.Perch || IsRewinding) //Ignore when we're perching or rewinding
        {
            
            return;
        }

        // Dot product with velocity indicates how strong of a hit it was
        float dotVelNorm = Vector3.Dot(contact.normal, _lastVelocity.normalized);
        if (dotVelNorm < -0.4f)
        {
            if (Time.fixedTime - _lastRewind < 4f)
            {
                _recentRewindCount++;
            }
            else
            {
                _recentRewindCount = 1;
            }
            // More than six hard hits in close succession: respawn 30 units up, black out, zero
            // every zone counter and empty the rewind history.
            if (_recentRewindCount > 6)
            {
                _cont.SetSpawnPoint();
                _cont.ActivateBird(true);
                transform.position += Vector3.up * 30;
                BirdFlyThroughThingsEffect.Instance.GoFullBlack();
                foreach (WorldArea area in Zones)
                {
                    area.activeAreas = 0;
                }
                _validRewindFrames = 0;
                return;
            }
            else if (_recentRewindCount > 1 || dotVelNorm < -0.5f)
            {
                BirdFlyThroughThingsEffect.Instance.RewindEffect(true);

                // Hits in water are counted as at least the third, so the rewind is longer.
                if (InWater && _recentRewindCount < 3)
                {
                    _recentRewindCount = 3;
                }
                
                _lastRewind = Time.fixedTime;
                // Rewind length grows with the hit count: with 300 valid steps, count 1 gives 299
                // × 0.4 = 119 steps, count 2 gives 179, count 4 or more the full 299.
                _rewindFrames = (int)((_validRewindFrames - 1) * Mathf.Clamp01((_recentRewindCount + 1) / 5f));
                if (_deflectingCoroutine != null)
                {
                    StopCoroutine(_deflectingCoroutine);
                }

                IsDeflecting = false;
                _deflectingCoroutine = null;
                return;
            }
            
        }
        

        // Deflections are limited to one per 0.3 s.
        if (_lastDeflect > Time.fixedTime - 0.3f)
            return;
        _lastDeflect = Time.fixedTime;
        Vector3 reflected = _lastVelocity;
        var normal = contact.normal;
        _lastDeflection = normal;
        // Mirrors the incoming velocity across the contact plane with v - 2(n·v)n, then keeps the
        // relative speed of the collision; (0,0,10) against normal (0,0,-1) becomes (0,0,-10).
        reflected += -2f*Vector3.Dot(normal, reflected)*normal;
        reflected = reflected.normalized*col.relativeVelocity.magnitude;
        if (_deflectingCoroutine != null)
            StopCoroutine(_deflectingCoroutine);
        _deflectingCoroutine = StartCoroutine(TurnAround(reflected));
    }

    /// <summary>
    /// Holds full vignette for one second, then fades it out over two.
    /// </summary>
    IEnumerator VRCrash()
    {
        
        _crashVignetting = 1;
        yield return new WaitForSeconds(1);
        for (var t = 0f; t < 1; )
        {
            _crashVignetting = 1 - t;
            yield return null;
            t += Time.deltaTime / (2f);
        }
    }
    /// <summary>
    /// The argument is the reflected velocity, not a normal; speed is scaled by 0.5 + 0.49 ×
    /// dot(new, old), so a near head-on reversal keeps about 1% and a graze about 99%. The turn
    /// lasts 0.225 s when the directions match and 0.35 s when they are perpendicular or worse,
    /// while IsDeflecting stops FixedUpdate's gravity and alignment.
    /// </summary>
    IEnumerator TurnAround(Vector3 normal) // indirectly controls bird movement
    {
        var magnitude = normal.magnitude;
        normal.Normalize();
        var lastVelocity = _lastVelocity;
        var lastVelNorm = lastVelocity.normalized;
        var dot = Vector3.Dot(normal, lastVelNorm);
        magnitude *= 0.5f + dot * .49f;

        var duration = Mathf.Lerp(0.1f, 0.35f, (1 - dot) / 2 + 0.5f);
        var wait = new WaitForFixedUpdate();

        IsDeflecting = true;

        for (float t = 0; t < 1;)
        {
            transform.forward = Vector3.Slerp(lastVelNorm, normal, t);
            if (photonView.IsMine)
            {
                Velocity = Vector3.Slerp(lastVelocity, normal * magnitude, t);
            }

            yield return wait;
            t += Time.fixedDeltaTime / duration;
        }

        IsDeflecting = false;
        _deflectingCoroutine = null;
        _nextStuckCheck = Time.time + StuckCheckTime;
    }

    /// <summary>
    /// Starts a roll only while flying, dynamic and not rewinding; in a room the RPC goes to all
    /// clients including this one, so the roll starts once locally.
    /// </summary>
    public void DoRoll()
    {
         if (Rigidbody.isKinematic == true)
        {
            return;
        }
        if (_TrickState != Tricks.Flying) return;
        if (IsRewinding) return;

        if (Photon.Pun.PhotonNetwork.IsConnected && Photon.Pun.PhotonNetwork.InRoom)
        {
            photonView.RPC("Roll", Photon.Pun.RpcTarget.All);
        }
        else
        {
            Roll();
        }
    }

    [Photon.Pun.PunRPC]
    public void Roll()
    {
        _TrickState = Tricks.Flip;
        StartCoroutine(RollCo(RollDuriation));
    }

    /// <summary>
    /// Moves the visual along a Bezier path with the body kinematic and controls off; for the first
    /// 57% it faces along the path, blending up toward world up from 50% on, then turns toward 180°
    /// yaw. At the end the owner moves the root to where the visual finished and restores the
    /// reversed velocity and raw input.
    /// </summary>
    IEnumerator RollCo(float dur)
    {
        // Stored negated, so after the turn the bird flies back the way it came.
        var lastInput = -_lastRawInput;
        Vector3 vel = -_lastVelocity;

        var ltPath = new LTBezierPath(RollPath.vec3);
        ltPath.orientToPath = true;
        _cont.ControlsActive = false;
        // Remote birds have no Rigidbody, so the kinematic switch is skipped for them.
        if(Rigidbody != null)
        {
            Rigidbody.isKinematic = true;
        }
        for (float t = 0; t < 1;)
        {
            var pos = ltPath.point(t);
            birdTrans.position = pos;
            if(t < 0.57f)
            {
                var aheadPoint = ltPath.point(Mathf.Clamp01(t + Time.deltaTime));
                birdTrans.rotation = Quaternion.Lerp(birdTrans.rotation, Quaternion.LookRotation(aheadPoint - pos, Vector3.Lerp(birdTrans.up, Vector3.up, Mathf.Clamp01(t * 2 - 1) * Mathf.Clamp01(t * 2 - 1))), Mathf.Max(t, Time.deltaTime * 20)); //face the direction of travel along the path
            }
            else
            {
                birdTrans.localRotation = Quaternion.Lerp(birdTrans.localRotation, Quaternion.Euler(0,180,0), (t - 0.57f) * 0.57f); //180 rot towards the end of the roll
            }
            
            if (photonView.IsMine)
            {
                FollowCamera.Instance.RollRotation = LeanTween.easeInOutQuad(0, 1, t);
            }

            _nextStuckCheck = Time.time + StuckCheckTime;
            yield return null;
            t += Time.deltaTime / dur;
        }

        Vector3 camOffset = Vector3.zero;
        if (photonView.IsMine == true)
        {
            // The flip happens before the visual is re-centred, so the root below can take its
            // final orientation.
            birdTrans.forward = -birdTrans.forward;
            FollowCamera.Instance.RollRotation = 0;
            camOffset = birdTrans.position;
        }
        
        birdTrans.localPosition = Vector3.zero;
        
		if(photonView.IsMine == true)
		{
            transform.rotation = birdTrans.rotation * Quaternion.Euler(0, 180, 0);

            _rawYawInputSlowed = 0;
            _rawYawInput = 0;
            _fakeYaw = 0;
            birdTrans.localRotation = GoalRotation;
            // With the visual back at local zero, this equals the visual's end position, so the
            // root jumps to where the roll ended.
            _lastPosition = this.transform.position + camOffset - birdTrans.position;
            transform.position = _lastPosition;
            Rigidbody.velocity = vel;
            _lastVelocity = vel;
            _lastRawInput = lastInput;
            _cont.ControlsActive = true;
            Rigidbody.isKinematic = false;
        }
        _TrickState = Tricks.Flying;
    }

    public void SetForward()
    {
        // A Lerp factor of 1 snaps the visual straight to GoalRotation.
        birdTrans.localRotation = Quaternion.Lerp(birdTrans.localRotation, GoalRotation, 1.0f);
    }

    /// <summary>
    /// Spins only while flying, dynamic, not rewinding and not braking; with no heading given,
    /// horizontal input beyond ±0.1 picks the side.
    /// </summary>
    public void Spin(int heading = 0)
    {
         if (Rigidbody.isKinematic == true)
        {
            return;
        }
        if (_TrickState != Tricks.Flying) return;
        if (IsRewinding) return;
        if (braking) return;

        var dur = SpinDuriation;
        _TrickState = Tricks.Spin;
        if (heading == 0)
        {
            if (_lastInput.x > 0.1f) heading = 1;
            else if (_lastInput.x < -0.1f) heading = -1;
        }

        StartCoroutine(SpinCo(dur, heading));
    }

    [SerializeField]private int _spinDistanceMoved = 10;

    /// <summary>
    /// Spins the visual with a roll rate falling from 850 to 100 degrees per second and slides
    /// sideways during the first 70% of the spin.
    /// </summary>
    IEnumerator SpinCo(float dur, int heading)
    {
        _Audio.Spin();
        // With no heading, a 0 or 1 roll picks right (1) or left (-1).
        var dir = Random.Range(0, 2);
        if (heading != 0)
        {
            dir = heading;
        }
        else
        {
            dir = dir > 0 ? -1 : 1;
        }

        float distMod = 1;
        RaycastHit hit;
        // A wall within reach shortens the slide, e.g. a hit at 4 of 10 units gives distMod 0.4
        // and a 4 unit slide.
        if (Physics.Raycast(Rigidbody.position, transform.right * dir, out hit, _spinDistanceMoved, AbortMask))
        {
            distMod = hit.distance / _spinDistanceMoved;
        }

        for (float t = 0; t < 1;)
        {
            birdTrans.localRotation = Quaternion.Euler(new Vector3(0, birdTrans.localEulerAngles.y,
                birdTrans.localEulerAngles.z - dir * Time.deltaTime * Mathf.Lerp(100, 850, 1 - t)));
            
            if (t < 0.7f)
                Rigidbody.position += transform.right * dir * Time.deltaTime * (_spinDistanceMoved * distMod) / (0.7f * dur);
            yield return null; 
            t += Time.deltaTime / dur;
        }

        _TrickState = Tricks.Flying;
    }

    /// <summary>
    /// Take-off only starts from a settled perch with controls active and no take-off already
    /// running.
    /// </summary>
    public void TakeOff()
    {
        if (_TrickState == Tricks.Perch && !_takingOff && _cont.ControlsActive)
        {
            StartCoroutine(TakeOffCo());
        }
    }

    /// <summary>
    /// Plays the perch blend backwards over 0.95 s; from 0.65 s the body rises back toward the
    /// landing start height, reaching 60% of the way at 0.95, and the collider returns at 0.85 s.
    /// </summary>
    IEnumerator TakeOffCo()
    {
        _takingOff = true;
        float timer = 0;
        while (timer < 0.95f)
        {
            timer += Time.deltaTime;
            if (timer > 0.65f)
            {
                
                var pos = Rigidbody.position;
                pos.y = Mathf.Lerp(_perchPoint.y, _perchStartPos.y, (timer - 0.65f) * 2);
                Rigidbody.position = pos;
            }

            if (timer > 0.85f)
            {
                MyCollider.enabled = true;
            }

            _Animator.SetFloat("PerchBlend", 1 - timer);
            yield return null;
        }

        _TrickState = Tricks.Flying;
        _perchedTarget = 0;
        _lastPerch = Time.time;
        // Leaves the bird with forward input so it flaps away from the perch.
        _lastInput.z = 1f;
        _takingOff = false;

        PickupsUI.Instance.Hide(false);
    }

#region FixedUpdate
    /// <summary>
    /// Only the owning client simulates; rewind replay takes priority and returns early, so nothing
    /// is recorded while rewinding.
    /// </summary>
    protected void FixedUpdate()
    {
        if ((Photon.Pun.PhotonNetwork.IsConnected && photonView.IsMine == false))
            return;
#region RewindSystem
        if (_rewindFrames > 0)
        {
            _rewindFrames--;
            _validRewindFrames--;
            // Steps back to the last written slot and wraps, e.g. index 0 becomes 299.
            _previousPositionsIndex--;
            if (_previousPositionsIndex < 0)
                _previousPositionsIndex += PositionRingSize;
            var data = _previousPositionsRing[_previousPositionsIndex];
            Rigidbody.position = data.Position;
            Rigidbody.velocity = data.Velocity;
            transform.forward = data.Velocity.normalized;

            // Time slows toward 0.3 near the end of the rewind, e.g. 30 steps left gives 0.3 + 0.7
            // × 0.5 = 0.65, changing by at most fixedDeltaTime per step.
            float goalScale = .3f + .7f * Mathf.Clamp01(_rewindFrames * GoalPhysicsTimestep);

            Time.timeScale = Mathf.MoveTowards(Time.timeScale, goalScale, Time.fixedDeltaTime);
            Time.fixedDeltaTime = GoalPhysicsTimestep * Time.timeScale;
            if (_rewindFrames == 0)
            {
                BirdFlyThroughThingsEffect.Instance.RewindEffect(false);
            }

            return;
        }
#endregion

#region MainSimulate
        // Records this step before any changes, then advances and wraps the write slot.
        _previousPositionsRing[_previousPositionsIndex] = new PosData(){Position = Rigidbody.position, Velocity = Rigidbody.velocity};
        _previousPositionsIndex++;
        if (_previousPositionsIndex >= PositionRingSize)
        {
            _previousPositionsIndex = 0;
            
        }
        if (_validRewindFrames < PositionRingSize)
        {
            _validRewindFrames++;
        }

        if (_TrickState == Tricks.Flying)
        {
            // Outside Flying the last flying speed is kept.
            velocityMag = Rigidbody.velocity.magnitude;
        }
        
        normalisedVelocity = velocityMag / Attributes.AbsoluteMaxSpeed;

        // Visuals
        var verticality = (1 - Vector3.Dot(birdTrans.up,Vector3.up));
        var flat = birdTrans.up * verticality;
        flat.y = Mathf.Abs(flat.y); // Symmetrical
        flat += Vector3.up * 0.5f; // Otherwise we spawn with bad wind dir
        
        
        Shader.SetGlobalFloat("_BirdSpeed", normalisedVelocity*2);
        Shader.SetGlobalVector("_BirdDir", flat);

        var up = transform.up;
        if (_TrickState == Tricks.Perch)
        {
            // While perched the body eases toward _lastVelocity, which the perch search set to a
            // tiny, slightly raised direction.
            Rigidbody.rotation = Quaternion.Lerp(Rigidbody.rotation, Quaternion.LookRotation(_lastVelocity), Time.fixedDeltaTime * 3f);
        }
        else if (!IsDeflecting)
        {
            // Gravity is scaled by pitch: nose up (forward.y 0.3 or more) gives 0.7g, nose down
            // 1.3g.
            Rigidbody.velocity += Physics.gravity * Time.fixedDeltaTime * (1-Mathf.Clamp(transform.forward.y, -0.3f, 0.3f));
            if (!Updraft)
                Rigidbody.velocity -= up * Vector3.Dot(Rigidbody.velocity, up);
            Updraft = false;
            // The body turns toward the velocity only above a speed of about 2.24 (square root of
            // 5), avoiding an unstable facing at near zero.
            if (Rigidbody.velocity.sqrMagnitude > 5)
                Rigidbody.rotation = Quaternion.Lerp(Rigidbody.rotation, Quaternion.LookRotation(Rigidbody.velocity.normalized), Time.fixedDeltaTime * 3);
        }
        var accelerate = _lastInput.z;

        // Ratio of speed to MinSlowSpeed; the Lerps clamp it, so slow values apply only below
        // MinSlowSpeed.
        TurningResponse = velocityMag / Attributes.MinSlowSpeed;
        var pitchAmt = Time.fixedDeltaTime * 60 * Mathf.Lerp(Attributes.PitchSpeedSlow, Attributes.PitchSpeed, TurningResponse);
        var yawAmt = Mathf.Lerp(Attributes.RollSpeedSlow, Attributes.RollSpeed, TurningResponse);
        var lerp = Time.fixedDeltaTime * Mathf.Lerp(Attributes.ResponsivenessSlow, Attributes.Responsiveness, TurningResponse);

        // Divided by 5, so the fast value is reached at five times MinSlowSpeed; with defaults
        // 12.5 speed gives Lerp(25, 10, 0.5) = 17.5.
        FinalAcceleration = Mathf.Lerp(Attributes.FlappingAccelerationSlow, Attributes.FlappingAcceleration, TurningResponse / 5);

        RaycastHit hit;
        // Looks one second of travel ahead; an obstacle 10 units away at speed 50 with a head-on
        // normal gives 0.8 × 1 × 1 = 0.8.
        if (Physics.Raycast(transform.position, transform.forward, out hit, velocityMag, AbortMask, QueryTriggerInteraction.Ignore))
        {
            _lastAbortTime = Time.fixedTime;
            _abortAmount = (1 - hit.distance / velocityMag) * _DistanceScale * Mathf.Clamp01(_MinAngle - Vector3.Dot(hit.normal, transform.forward));
        }
        else
        {
            _abortAmount = Mathf.MoveTowards(_abortAmount, 0, Time.unscaledDeltaTime);
        }


        // Within 0.5 s of seeing an obstacle, steering gets up to twice the pitch, twice the
        // responsiveness and 1.5 times the yaw.
        pitchAmt *= 1 + Mathf.Clamp01((_lastAbortTime + 0.5f - Time.fixedTime) / 0.5f * _abortAmount);
        lerp *= 1 + 1 * Mathf.Clamp01((_lastAbortTime + 0.5f - Time.fixedTime) / 0.5f * _abortAmount);
        yawAmt *= 1 + 0.5f * Mathf.Clamp01((_lastAbortTime + 0.5f - Time.fixedTime) / 0.5f * _abortAmount);

        var slowMoPower = 0.85f;
        if ((!FlyCameraManager.SlowMoToggle && (_TrickState == Tricks.Flying)) || _TrickState == Tricks.Spin)
        {
            // Slows time by up to 85%, e.g. _abortAmount 0.8 gives 1 - 0.842 × 0.85 ≈ 0.28, with
            // fixedDeltaTime scaled to match.
            Time.timeScale = 1 - Mathf.Clamp01(_abortAmount / 0.95f) * slowMoPower;
            Time.fixedDeltaTime = GoalPhysicsTimestep * Time.timeScale;
        }
        else
        {
            Time.timeScale = 1;
            Time.fixedDeltaTime = GoalPhysicsTimestep;
        }
        
        //Bird Controls
        var vel = Rigidbody.velocity;
        // The steering yaw moves linearly; the visual-only slowed copy eases with Lerp for one
        // second after mouse input and moves linearly otherwise.
        _rawYawInput = Mathf.MoveTowards(_rawYawInput, _lastRawInput.x, lerp);
        if (BirdController.LastMouseInput + 1 > Time.time)
        {
            _rawYawInputSlowed = Mathf.Lerp(_rawYawInputSlowed, _lastRawInput.x, lerp);
        }
        else
        {
            _rawYawInputSlowed =Mathf.MoveTowards(_rawYawInputSlowed, _lastRawInput.x, lerp);

        }
        // Degrees to turn this step; outside VR the velocity is rotated about world up by that
        // amount.
        var yawOffset = _rawYawInput * yawAmt * Time.fixedDeltaTime;
        if(!FollowCamera.InVr)
        {
            vel = (Quaternion.Euler(0, yawOffset, 0) * vel);
        }
        if (_TrickState != Tricks.Perch)
            Rigidbody.velocity = vel;
        
        var pitchInput = _lastRawInput.y;
        // With the override at -1 the player's pitch is ignored and the result is -1; at 0 the
        // input passes through.
        pitchInput = pitchInput*(1-Mathf.Abs( _overridePitchInput)) + _overridePitchInput;
        _rawPitchInput = Mathf.MoveTowards(_rawPitchInput, pitchInput, lerp);
        // Pitch toward vertical is cancelled once the nose is within about 18° of straight up or
        // straight down.
        if (_rawPitchInput < 0 && transform.forward.y > 0.95f ||
            _rawPitchInput > 0 && transform.forward.y < -0.95f)
        {
            _rawPitchInput = 0;
        }
        var angularStep = transform.right * _rawPitchInput * pitchAmt;
        angularStep.y = yawOffset;

        if (_TrickState != Tricks.Perch)
            Rigidbody.angularVelocity = (angularStep / Time.fixedDeltaTime) / 180 * Mathf.PI;
        
        // 1 at the moment of a deflection, fading linearly to 0 over 0.6 s.
        var targDeflectStrength = Mathf.Clamp01((_lastDeflect - Time.fixedTime + 0.6f) / 0.6f);

        // Adds a lean toward the side the last contact normal faced, clamped to -1..1.
        _fakeYaw = Mathf.Clamp(_rawYawInputSlowed + Vector3.Dot(transform.right, _lastDeflection) * targDeflectStrength, -1, 1);

        
        if (_TrickState == Tricks.Flying)
        {
            // The visual eases at 5 per second normally and up to 25 right after a deflection.
            birdTrans.localRotation = Quaternion.Lerp(birdTrans.localRotation, GoalRotation, Time.fixedDeltaTime * (5f + (targDeflectStrength * 20)));
        }
        else if(_TrickState == Tricks.Perch)
        {
            _fakeYaw = 0;
            birdTrans.localRotation =  Quaternion.Lerp(birdTrans.localRotation, GoalRotation, Time.fixedDeltaTime * (5f + (targDeflectStrength * 20)));
        }

        accelerate = SpeedControl(accelerate);
        //Cast for perches
        if (braking && velocityMag < MinSpeedToBoost && Time.time > _lastPerch + 3f)
        {
            var result = Physics.BoxCastAll(transform.position, Vector3.one, (transform.forward + transform.up*-1 ).normalized, Quaternion.identity, 20, PerchMask, QueryTriggerInteraction.Ignore);
            if (result.Length > 0)
            {
                _highPoint = result[0].point;
                var normal = Vector3.up;

                // Squared radius of 17 units; hits must also face upward (normal dot up above 0.8,
                // within about 37°).
                var dist = 17f * 17f;
                foreach (var c in result)
                {
                    if (Vector3.Dot(c.normal, Vector3.up) > 0.8f)
                    {
                        var sqrMag = (c.point - transform.position).sqrMagnitude;
                        if (sqrMag < dist)
                        {
                            // _highPoint starts at the first hit and is raised by any qualifying
                            // closer hit; any qualifying hit switches to perch state.
                            if (c.point.y > _highPoint.y)
                                _highPoint = c.point;
                            MyCollider.enabled = false;
                            _perchStartPos = Rigidbody.position;
                            _TrickState = Tricks.Perch;
                            _cont.ControlsActive = false;
                            _perchTimer = Time.time;

                            PickupsUI.Instance.Hide(true);

                            // Running halving weights later hits more: two hits give ((up + n1)/2
                            // + n2)/2.
                            normal += c.normal;
                            normal /= 2;

                            if (BirdFlyThroughThingsEffect.Instance)
                            {
                                BirdFlyThroughThingsEffect.Instance.ClearFlythrough();
                            }
                        }

                    }
                }
                // Offsets the target so the PerchPoint transform, not the root, lands on the
                // perch.
                _perchPoint = _highPoint - (PerchPoint.position - transform.position);


                _perchUp = normal;
                _lastVelocity.y = 0;
                // Leaves a tiny horizontal heading tilted slightly up for the perched body to
                // face.
                _lastVelocity = (_lastVelocity.normalized + Vector3.up*0.2f).normalized * 0.01f;
            }
        }

        var pb = _Animator.GetFloat("PerchBlend");
        // The blend is frozen during take-off, which drives PerchBlend itself.
        var goal = Mathf.MoveTowards(pb, _perchedTarget,
            Time.deltaTime * PerchSpeed * (_takingOff ? 0 : 1));

        if (_TrickState == Tricks.Flying)
        {

            Rigidbody.velocity += transform.forward * accelerate * Time.fixedDeltaTime;
            
        }
        else if (_TrickState == Tricks.Perch)
        {
            // Perched, the body is positioned directly: horizontally by the blend and vertically
            // by PerchLandCurve.
            Rigidbody.velocity = Vector3.zero;
            if (!_takingOff)
            {
                _perchPoint = _highPoint - (PerchPoint.position - transform.position);

                var p = Vector3.Lerp(_perchStartPos, _perchPoint, goal);
                p.y = Mathf.Lerp(_perchStartPos.y, _perchPoint.y, PerchLandCurve.Evaluate(goal));
                Rigidbody.position = p;
            }

            _lastPerch = Time.time;
            _perchedTarget = 1;
            accelerate = 1;

            // Controls return once the blend is nearly complete and 2.5 s have passed since
            // landing.
            if (goal > 0.95f && Time.time > _perchTimer + 2.5f)
            {
                _cont.ControlsActive = true;
            }
        }

        _Animator.SetFloat("PerchBlend", goal);
        // Rises with steep descent, e.g. straight down with no pitch gives (1 - 0.7) × 4.5 clamped
        // to 1, and 45° down only about 0.03.
        _GoalDiveTuck = Mathf.Clamp01((-transform.forward.y  * (1 + _rawPitchInput) - 0.7f)* 4.5f);
        // No tuck within 0.1 s of braking or while forward speed is below MaxFlapSpeed; in water
        // the tuck is always full.
        if (Time.time - _lastBraking < 0.1f || Vector3.Dot(Rigidbody.velocity, transform.forward) < Attributes.MaxFlapSpeed)
        {
            _GoalDiveTuck = 0;
        }

        if(_inWater)
        {
            _GoalDiveTuck = 1;
        }

        // Adds 10 to the rate for one second after leaving the water, so the tuck snaps open.
        var tuckRate = (_inWater ? 5f : Mathf.Clamp01(1+_rawPitchInput) * 3) + Mathf.Clamp01(1+_exitWaterTime - Time.time)*10;
        _diveTuck = Mathf.Lerp(_diveTuck, _GoalDiveTuck, Time.deltaTime * tuckRate);
        // Spins leave the tuck layer weight unchanged.
        if(_TrickState != Tricks.Spin)
            _Animator.SetLayerWeight(1, _diveTuck);
        
        
        _lastPosition = Rigidbody.position;
        // Perching keeps its own tiny heading instead of the zeroed velocity.
        if (_TrickState != Tricks.Perch)
        {
            _lastVelocity = Rigidbody.velocity;
        }

        UpdateBirdShaderPositions();
        UpdateDayNightRelative();
#endregion
    }

    /// <summary>
    /// Pitches the visual 20° per unit of pitch input and rolls it by up to 85° times the
    /// speed-blended tilt factor.
    /// </summary>
    private Quaternion GoalRotation
    {
        get
        {
            float maxZTilt = 85f*Mathf.Lerp(Attributes.ZTiltSlow, Attributes.ZTilt, TurningResponse);
            return Quaternion.Euler(_rawPitchInput * 20, 0, 0) * Quaternion.Euler(0, 0, -_fakeYaw * maxZTilt);
        }
    }

    #endregion
    /// <summary>
    /// Owner only: sets chest pitch every frame, and wing bending is skipped while kinematic.
    /// </summary>
    protected void LateUpdate()
    {
        if ((Photon.Pun.PhotonNetwork.IsConnected && photonView.IsMine == false))
            return;
        BirdChestNode.localRotation = Quaternion.Euler(BirdChestNode.localEulerAngles.x, BirdChestNode.localEulerAngles.y, -175 - (_rawPitchInput * 20));
        if (Rigidbody.isKinematic == true)
        {
            return;
        }
        
        for (int c = 0; c < WingsLeft.Length; c++)
        {
            // Earlier bones bend more: with three bones, full bank and WingBend 5, the angles
            // added are 15, 10 and 5 degrees on top of the current local angles.
            WingsLeft[c].localRotation = Quaternion.Euler(WingsLeft[c].localEulerAngles + new Vector3(0, _fakeYaw * WingBend * (WingsLeft.Length - c), 0));
        }

        for (int c = 0; c < WingsRight.Length; c++)
        {
            WingsRight[c].localRotation = Quaternion.Euler(WingsRight[c].localEulerAngles + new Vector3(0, -_fakeYaw * WingBend * (WingsRight.Length - c), 0));
        }


    }

    /// <summary>
    /// Returns the forward acceleration for this step; outside VR the branches are checked in
    /// order: overspeed, too slow, fast dive, flapping, cruising decay, braking, else cruise.
    /// </summary>
    float SpeedControl(float speedInput)
    {
        // In water or perched the input is treated as full forward.
        if (_inWater || _TrickState == Tricks.Perch)
        {
            speedInput = 1;
        }
        if (FollowCamera.InVr)
        {
            var spd = 0f;
            
            
            if (speedInput > 0)
            {
                spd = Mathf.Lerp(Attributes.CruisingSpeed, Attributes.MaxFlapSpeed, speedInput);
            }
            else
            {
                spd = Mathf.Lerp(Attributes.CruisingSpeed, Attributes.MinSlowSpeed, -speedInput);
            }
            

            var forwardSpeed = Vector3.Dot(Rigidbody.velocity, transform.forward);
            // VR aims at a target speed between slow, cruising and max flap, correcting by at most
            // 3 × 60 per second.
            return Mathf.Clamp(spd - forwardSpeed, -3, 3) * 60;
        }
        braking = false;
        var spdIn = speedInput;

        //Flapping in VR gets extra power
        float flapInVrBonus = FollowCamera.InVr ? 2.5f : 1f;

        var fwdSpeed = FollowCamera.InVr ? _internalSpeed : Vector3.Dot(Rigidbody.velocity, transform.forward);
        
        if (fwdSpeed > Attributes.AbsoluteMaxSpeed)
        {
            // Above AbsoluteMaxSpeed a fixed -40 pulls the bird back.
            speedInput = -4 * 10;
        }
        else if (fwdSpeed < Attributes.MinSlowSpeed)
        {
            // Below MinSlowSpeed the push grows with the shortfall, e.g. speed 3 with default 5
            // gives 400 × 2 / 2 = 400.
            speedInput = 4 * 100 * (Attributes.MinSlowSpeed - fwdSpeed) / 2f;
        }//Too Slow
        else if (fwdSpeed > Attributes.MaxFlapSpeed && speedInput >= -0.1f)//Fast Diving
        {
            speedInput = Attributes.Deceleration * Mathf.Clamp01(fwdSpeed - Attributes.MaxFlapSpeed);
        }
        else if (speedInput > 0.1f)//Flapping
        {
            if(Time.time - _lastFlapping > 1.0f)
            {
                _lastStartFlapping = Time.time;
            }
            _lastFlapping = Time.time;
            speedInput = FinalAcceleration;

            var flapAmt = 1 + Mathf.Clamp01(1-(Time.time - _lastStartFlapping)/0.7f);
            // A fresh flap doubles the acceleration, fading to normal over 0.7 s, and it tapers to
            // zero within the last unit below MaxFlapSpeed.
            speedInput *= flapAmt * Mathf.Clamp01(Attributes.MaxFlapSpeed - fwdSpeed) * flapInVrBonus;
        }
        else if (fwdSpeed > Attributes.CruisingSpeed && speedInput >= -0.1f)
        {
            speedInput = Attributes.Deceleration * Mathf.Clamp01(fwdSpeed - Attributes.CruisingSpeed);

        }
        else if (speedInput < -0.1f)
        {
            braking = true;

            if (Time.time - _lastBraking > 1.0f)
            {
                _lastStartBraking = Time.time;
            }
            _lastBraking = Time.time;
            // Uses the stronger of the fixed brake and a third of forward speed, e.g. speed 30
            // gives -10, doubled at the start of a brake.
            speedInput = Mathf.Min(Attributes.Breaking, -fwdSpeed / 3f) * flapInVrBonus;


            speedInput *= 1 + Mathf.Clamp01(1 - (Time.time - _lastStartBraking) / 0.7f);
        }
        else
        {
            speedInput = Attributes.CruiseAcceleration;
        }

        if (braking != _wasBraking)
        {
            if (braking || fwdSpeed > Attributes.MinSlowSpeed)
            {
                _wasBraking = braking;
            }
        }
        
        // Flap animation target is -1 braking, 1 flapping, 0 for both or neither; braking here
        // comes from the controller.
        var flapping = _cont.isFlapping;
        braking = _cont.isBraking;
        flapTarget = (braking ? -1 : 0) + (flapping ? 1 : 0);

        _Animator.SetFloat("FlapSpeed", Mathf.Lerp(_Animator.GetFloat("FlapSpeed"),flapTarget, Time.deltaTime * 3));

        // Refreshes the timestamps from the raw input even when another branch won above.
        if (spdIn > 0.1f)
        {
            _lastFlapping = Time.time;    
        }
        if (spdIn < -0.1f)
        {
            _lastBraking = Time.time;
        }
        
        if (FollowCamera.InVr)
        {//Match the forward speed to the closest speed step
            _internalSpeed += speedInput * Time.fixedDeltaTime;
            var closestSpeed = GetClosestSpeed(_internalSpeed);

            var forwardSpeed = Vector3.Dot(Rigidbody.velocity, transform.forward);
            var desiredAcceleration = Mathf.Clamp(closestSpeed - forwardSpeed, -3, 3) * 60;

            return desiredAcceleration;
        }


        return speedInput;
    }

    /// <summary>
    /// Picks the nearest of six speed steps; with defaults 5, 20, 25, 50, 75 and 100, an internal
    /// speed of 60 returns 50.
    /// </summary>
    private float GetClosestSpeed(float internalSpeed)
    {
        if (_cachedSpeedArray == null)
        {
            _cachedSpeedArray = new float[]
            {
                Attributes.MinSlowSpeed, Attributes.CruisingSpeed, Attributes.MaxFlapSpeed,
                Attributes.MaxSpeed, (Attributes.MaxSpeed + Attributes.AbsoluteMaxSpeed) / 2,
                Attributes.AbsoluteMaxSpeed
                
            };
        }

        //Linear search is not the most efficient
        //Can do some binary search type operation here for higher performance if we want to squeeze out some extra cycles
        float closest = 0;
        float minDistance = float.MaxValue;
        foreach (var spd in _cachedSpeedArray)
        {
            var dist = Mathf.Abs(spd - internalSpeed);
            if (dist < minDistance)
            {
                minDistance = dist;
                closest = spd;
            }
        }

        return closest;
    }

    /// <summary>
    /// Every 1.8 to 5.5 s, an idle bird out of water with its nose raised (eulerAngles.x above 175,
    /// that is in the 270–360 range) plays a single or double flap at random, then starts a fresh
    /// copy of itself.
    /// </summary>
    IEnumerator NaturalFlap()
    {
        yield return new WaitForSeconds(Random.Range(1.8f, 5.5f));
        var angles = transform.eulerAngles;
        var pitched = angles.x - 175;
        if (!_inWater && flapTarget == 0 && _Animator.GetFloat("FlapSpeed") <= 0.1f && pitched > 0)
        {
            var rand = Random.Range(0, 2);
            if (rand > 0)
            {
                _Animator.SetTrigger("Flap");
            }
            else
            {
                _Animator.SetTrigger("FlapDouble");
            }
        }

        StartCoroutine(NaturalFlap());
    }
    public float GetVerticalSpeed()
    {
        return Rigidbody.velocity.y;
    }

    public void StopMoving()
    {
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Acts on the local instance; the kinematic body blocks tweets, rolls, spins and wing bending
    /// until cleared.
    /// </summary>
    public static void Freeze()
    {
        Instance.Rigidbody.velocity = Vector3.zero;
        Instance.Rigidbody.angularVelocity = Vector3.zero;
        Instance.Rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Ratios can exceed 1 when the bird is faster than MaxSpeed or AbsoluteMaxSpeed.
    /// </summary>
    public float GetNormSpeed()
    {
        return Rigidbody.velocity.magnitude / Attributes.MaxSpeed;
    }

    public float GetAbsoluteNormSpeed()
    {
        return Rigidbody.velocity.magnitude / Attributes.AbsoluteMaxSpeed;
    }

    /// <summary>
    /// Clears trails and hides new ones for one second while moving to the target with a fixed
    /// rotation.
    /// </summary>
    public void Teleport(Transform target)
    {
        StartCoroutine(TeleCo());
        Teleporting = true;
        foreach (var t in trails)
        {
            t.Clear();
        }

        transform.position = target.position;
        transform.rotation = Quaternion.Euler(80, -100, 0);
    }

    IEnumerator TeleCo()
    {
        Teleporting = true;
        yield return new WaitForSeconds(1f);
        Teleporting = false;
    }

    /// <summary>
    /// Every bird instance, local and remote, added in Awake and removed in OnDestroy; shared by
    /// the shader position update.
    /// </summary>
    static List<BirdMovement> _birds = new List<BirdMovement>();

    /// <summary>
    /// At most this many positions are sent to shaders.
    /// </summary>
    private static int _TotalShaderBirds = 20;

    /// <summary>
    /// Destroys every other bird and leaves the list holding only the local instance.
    /// </summary>
    public static void DestroyNonInstanceBirds()
    {
        foreach (var _bird in _birds)
        {
            if (_bird != null)
            {
                if (_bird != Instance)
                {
                    Destroy(_bird.gameObject);
                }
            }
        }
        _birds.Clear();
        _birds.Add(Instance);
    }

    /// <summary>
    /// Sends the state only to other clients; the local side is not changed here.
    /// </summary>
    public void SetTheTimeOfDay(Vector3 timeVec, int day, int dayCount)
    {
        if (Photon.Pun.PhotonNetwork.IsConnected && Photon.Pun.PhotonNetwork.InRoom)
        {
            photonView.RPC(nameof(SetTimeOfDayRemote), Photon.Pun.RpcTarget.Others, timeVec, day, dayCount);
        }
    }

    [Photon.Pun.PunRPC]
    public void SetTimeOfDayRemote(Vector3 timeVec, int day, int dayCount)
    {
        DayNightController.SetTimeOfDay(timeVec, day, dayCount);
    }

    /// <summary>
    /// Broadcasts milliseconds since a fixed UTC epoch through the server to every client, sender
    /// included, so all spinners start from the same timestamp.
    /// </summary>
    public void SetTheCloudSpinner()
    {
        if (Photon.Pun.PhotonNetwork.IsConnected && Photon.Pun.PhotonNetwork.InRoom)
        {
            double ts;
            DateTime s = DateTime.UtcNow;
            var dtDateTime = s.ToUniversalTime();
            ts = (dtDateTime.Subtract(new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc))).TotalMilliseconds;
            photonView.RPC(nameof(SetTheCloudSpinnerRemote), Photon.Pun.RpcTarget.AllViaServer, ts);
        }
    }

    [Photon.Pun.PunRPC]
    public void SetTheCloudSpinnerRemote(double timestamp)
    {
        Spinner.SetTimestamp(timestamp);
    }

    [Photon.Pun.PunRPC]
    public void SplashRemote()
    {
        DiveSplash.Play();
    }

    [Photon.Pun.PunRPC]
    public void WaterRemote(int emmission = 0)
    {
        var waterEm = DiveWater.emission;
        waterEm.rateOverDistance = emmission;
    }

    [Photon.Pun.PunRPC]
    public void RemoteDisconnect()
    {
        
        SeamlessNetManager.Instance.Disconnect();
    }
    /// <summary>
    /// Sends up to 20 bird positions to shaders; walking backwards means RemoveAt on a destroyed
    /// bird shifts only entries already visited, whose slot is left at zero.
    /// </summary>
    private void UpdateBirdShaderPositions()
    {
        int birdsInGame = (_birds.Count >= _TotalShaderBirds)? _TotalShaderBirds : _birds.Count;
        Vector4[] birdPositions = new Vector4[birdsInGame];
        for (int i = birdPositions.Length - 1; i >= 0; --i)
        {
            birdPositions[i] = Vector4.zero;
            if (_birds[i] == null)
            {
                _birds.RemoveAt(i);
            }
            else
            {
                birdPositions[i] = _birds[i].transform.position;
            }
        }
        Shader.SetGlobalVectorArray("FlattenPositions", birdPositions); 
        Shader.SetGlobalInt("TotalFlattenPositions", birdsInGame);
    }

    /// <summary>
    /// Tints the bird by the cave blend and sets dust colour, rate and lifetime from height, ground
    /// distance, speed and rain.
    /// </summary>
    private void UpdateDayNightRelative()
    {
        if(!DayNightController.Instance)
        {
            return;
        }
        DayNightController _controller = DayNightController.Instance;
        // caveLerp 0 keeps the base tint; 1 gives 80% base and 20% horizon colour.
        var targetCol = Color.Lerp(_controller.skyHorizonColor, baseMaterialTint, 1 - _controller.caveLerp*0.2f);
        activeMat.SetColor("_Color", targetCol);

        var fillAmt = 0f;

        fillAmt = 2-Mathf.Clamp(((transform.position.y+minEmissionHeight)/(maxEmissionHeight+minEmissionHeight)),0,2);
        //Define dust as stuff that dissappears when you get over a certain height

        Ray ray = new Ray();
        ray.origin = transform.position+transform.forward*4;
        ray.direction = -Vector3.up;
        
        // how close are we to the ground?
        groundDist = 0;
        
        // Only layer 8 ground within 200 units counts, giving 1 at contact and 0 at 200.
        if (Physics.Raycast(ray, out hit, minGroundDist, particleTestMask))
            if (hit.collider.gameObject.layer == 8)
                groundDist = (1-hit.distance/minGroundDist);
        // E.g. height 100 (fill 2), ground 50 below (0.75) and speed 30 gives 2 × 0.75 × 70 × 1 =
        // 105.
        fillAmt *= groundDist*70*(velocityMag/30);
        
        var partCol = Color.Lerp(_controller.CurrentSettings.ParticleColour,_controller.TargetSettings.ParticleColour, _controller.lightingVal);

        
        DustParticle.startColor = Color.Lerp(partCol,currentLUTCol, _controller.caveLerp);
        
        var dustEm =DustParticle.emission;
        // Lifetime is 3 up to speed 75 and drops to 0 at speed 150 or more.
        lifetime = 6 - Mathf.Clamp(velocityMag / 75, 1, 2) * 3;
        // Rain stops the dust entirely.
        var weatherMod = DayNightController.Instance.currentWeather.Rain? 0: 1;
        dustEm.rateOverTimeMultiplier = fillAmt * weatherMod;
        DustParticle.startLifetime = lifetime;

        CloudParticle.startColor = DayNightController.Instance.skyHorizonColor;
    }

    /// <summary>
    /// Tuning values; each Slow variant applies while speed is at or below MinSlowSpeed and blends
    /// toward the normal value above it.
    /// </summary>
    [Serializable]
    public class BirdAttributes
    {
        [Header("Turning")]
        public float RollSpeed = 50f;
        public float RollSpeedSlow = 80f;
        public float PitchSpeed = 0.9f;
        public float PitchSpeedSlow = 1.2f;
        public float Responsiveness = 7f;
        public float ResponsivenessSlow = 10f;
        public float ResponsiveThreshold = 45f;
        public float ZTilt = 1f;
        public float ZTiltSlow = 0.25f;

        [Header("Speed")]
        public float MinSlowSpeed = 5f;
        public float CruisingSpeed = 20f;
        public float MaxFlapSpeed = 25f;
        public float MaxSpeed = 50f;
        public float AbsoluteMaxSpeed = 100f;
        public float Deceleration = -3f;
        public float Breaking = -5f;
        public float FlappingAcceleration = 10f;
        public float FlappingAccelerationSlow = 25f;
        public float CruiseAcceleration = 2f;
    }

    /// <summary>
    /// Per-surface spray colour and collision sound, indexed by SkimIndex.
    /// </summary>
    [Serializable]
    public class SurfaceType
    {
        public SFXContainer CollisionSound;
        public AudioContext type;
        public Color color;

        public enum AudioContext
        {
            Sand = 0,
            Grass = 1,
            Generic = 2,
            Snow = 3,
            Water = 4,
            Wood = 5,
        }
    }

    /// <summary>
    /// InBiome is the flag Update reads and writes per zone; activeAreas is zeroed on a crash
    /// reset.
    /// </summary>
    [Serializable]
    public class WorldArea
    {
        public Biome _BiomeType;
        public bool InBiome;
        public int activeAreas;
    }

    /// <summary>
    /// Values double as indices into Zones.
    /// </summary>
    public enum Biome
    {
        cave = 0,
        river = 1,
        beach = 2,
        bay = 3,
        snow = 4,
        mountains = 5,
        ocean = 6,
    }

    /// <summary>
    /// Only Flying allows rolls and spins and applies thrust; Perch switches physics to scripted
    /// positioning.
    /// </summary>
    public enum Tricks
    {
        Flying = 0,
        Spin = 1,
        Flip = 2,
        Perch = 3,
    }
}
