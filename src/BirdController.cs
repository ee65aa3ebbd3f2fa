/*
 * Turns player input into bird flight each frame and sets up local and networked bird instances.
 * Awake loads saved bindings, then splits by Photon ownership. Remote copies are enlarged, lose
 * some effects and only init audio. The local copy becomes Instance, picks a VR or autopilot
 * control scheme, spawns the UI, inits audio, movement and effects, and starts deactivated. Update
 * handles pause, cursor lock and action keys. It then mixes InControl, keyboard and mouse input,
 * passes it through the control scheme and feeds BirdMovement twice, first raw and then processed.
 * Spawn placement, poop spawning, vibration, gyro math and a player-spawning RPC complete the
 * class.
 */
using UnityEngine;
using Photon.Pun;
using InControl;
using UnityEngine.SceneManagement;

public class BirdController : MonoBehaviourPun {

  public enum GyroType {
    Off,
    On
  }

  [Header("Components")]
  public GameObject UIGroup;
  public BirdMovement _birdMovement;
  public Rigidbody _rigidbody;
  public AnimSound animsSounds;
  public BirdAudio _Audio;
  public BirdFlyThroughThingsEffect flyThroughFX;

  public static BirdController Instance;
  private IFlightControlScheme _flightControlScheme;

  public BirdActions BirdControls;

  [Header("Input Settings Files")]
  public InputValues controllerSettings;
  public InputValues keyboardSettings;
  public GlobalValues globalValues;

  public static Camera BirdCamera;

  // input stateful vars and accessors
  private bool _controlsActive;
  public bool isFlapping;
  public bool isBraking;
  /// <summary>
  /// Turning controls off clears the smoothed stick state, so input ramps up from rest when they
  /// come back.
  /// </summary>
  public bool ControlsActive {
    get {
      return _controlsActive;
    }
    set {
      if(!value) {
        _buttonInput = Vector3.zero;
      }
      _controlsActive = value;
    }
  }
  public InputDevice InputDevice {
    get;
    private set;
  }
  /// <summary>
  /// Time of the last mouse movement above the 0.1 threshold in Update, shared statically.
  /// </summary>
  public static float LastMouseInput
  {
    get;
    private set;
  }

  private bool paused;

  /// <summary>
  /// Seconds of trigger boost. It drains in real time while boosting and refills at one third of
  /// that rate, so refilling from empty takes nine seconds.
  /// </summary>
  private float _boostRemaining = 3f;
  private float _lastForwardInput;
  private Vector3 _mouseInput;
  private Vector3 _buttonInput;
  public Transform PoopSpawn;

  /// <summary>
  /// Static, so the count is shared by every instance. SpawnPoop needs it to reach 10.
  /// </summary>
  public static int foodCount = 0;
  public GameObject PoopPrefab;

  public static int waterDiveCount = 0;

  protected void Awake()
  {
    BirdControls = new BirdActions();

    // Bindings load before the ownership split, so every instance, local or remote, gets them.
    if (PunkPlayerPrefs.HasKey("Bindings"))
      BirdControls.Load(PunkPlayerPrefs.GetString("Bindings", string.Empty));

    // A remote player in a connected session is doubled in size with a tripled tweet effect, and
    // its audio is initialised in remote mode. Its trails are cleared, and the local-only setup
    // below is skipped.
    if (!photonView.IsMine && PhotonNetwork.IsConnected) {
      flyThroughFX.enabled = false;
      GetComponent<DontGoThroughThings>().enabled = false;
      transform.localScale *= 2f;
      _birdMovement.TweetFX.transform.localScale *= 3f;
      _Audio.Init();
      foreach(var trail in _birdMovement.trails) {
        trail.Clear();
      }
      return;
    }

    // In offline mode with an Instance already set, this copy skips all local setup, including
    // Instance, the UI and its own audio init.
    if(Instance != null && PhotonNetwork.IsConnected && PhotonNetwork.OfflineMode) {
      return;
    }
    // MovePlayer removes itself after the first load event, so it runs once.
    SplashScreen.OnAboutToLoad += MovePlayer;
    //cache singleton
    Instance = this;

    //instantiate control scheme
    _flightControlScheme = FollowCamera.InVr
      ? (IFlightControlScheme)new VRFlightControlScheme(_birdMovement)
      : new BasicAutopilotControlScheme(_birdMovement);

    // Cached here because the main camera is only looked up once.
    BirdCamera = Camera.main;

    Instantiate(UIGroup);

    _Audio.Init();
    _birdMovement.Init();
    flyThroughFX.Init();

    // Starts disabled and kinematic; Update does not run until ActivateBird(true).
    ActivateBird(false);
  }

  void Start() {
    // Inspector settings are replaced with the shared option values once GraphicsOptions is
    // available. GetInput and the mouse scaling read these.
    controllerSettings = GraphicsOptions.Instance.controllerValues;

    keyboardSettings = GraphicsOptions.Instance.keyboardValues;

    globalValues = GraphicsOptions.Instance.globalValues;
  }

  public void SaveControls()
  {
    if (BirdControls != null)
    {
      PunkPlayerPrefs.SetString("Bindings", BirdControls.Save());
    }
  }

  public bool IsMultiplayerVisible
  {
    get;
    private set;
  }

  void OnPhotonInstantiate(PhotonMessageInfo info) {
    // Links the sending player to this object through Photon's TagObject.
    info.Sender.TagObject = this.gameObject;
    // TestPhasing defaults to true, so visibility is normally left untouched here.
    if(TestPhasing) {
      return;
    }
    if(photonView.IsMine) {
      IsMultiplayerVisible = true;
    } else {
      ForceInvisible();
    }
  }

  public void ForceInvisible() {
  }

  System.Collections.IEnumerator PreparePhaseInPlayer() {
    yield return null;
  }

  void MovePlayer() {
    if(gameObject != null) {
      // The null check guards against the event firing after this object was destroyed.
      SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());
    }
    SplashScreen.OnAboutToLoad -= MovePlayer;
  }

  public void SetSpawnPoint()
  {
    Transform spawn = SpawnManager.Instance.GetSpawnPoint();

    // The body is made kinematic and zeroed so the teleport carries no momentum. ActivateBird must
    // later turn physics back on.
    _birdMovement.Rigidbody.isKinematic = true;
    if (spawn != null)
    {
      transform.position = spawn.position;
      transform.rotation = spawn.rotation;
      if (FollowCamera.InVr)
      {
        // VR players spawn pitched 15 degrees about the local x axis.
        transform.Rotate(new Vector3(-15f, 0, 0));
      }
    }
    // Tells DontGoThroughThings to skip the next frame, so the position jump is not handled as
    // movement.
    DontGoThroughThings.IgnoreNextFrame = true;
    _rigidbody.velocity = Vector3.zero;
  }

  /// <summary>
  /// Unlike SetSpawnPoint, this leaves velocity and kinematic state as they are and only clears
  /// trails.
  /// </summary>
  public void SetSpawn(Vector3 pos, Quaternion rot) {
    transform.position = pos;
    transform.rotation = rot;
    DontGoThroughThings.IgnoreNextFrame = true;
    foreach(var trail in _birdMovement.trails) {
      trail.Clear();
    }
  }

  public void SpawnPoop()
  {
    // Nothing happens below ten food. On success the count resets and the dropping is destroyed
    // after 20 seconds.
    if (foodCount < 10)
    {
      return;
    }
    foodCount = 0;
    GameObject poop = Instantiate(PoopPrefab, transform.position, Quaternion.identity);
    Destroy(poop, 20);
    _Audio.Poop();
  }

  public void ActivateBird(bool on) {
    enabled = on;
    _rigidbody.isKinematic = !on;
  }

  protected void Update()
  {
    if(!photonView.IsMine && PhotonNetwork.IsConnected) {
      return;
    }
    // VR keeps processing even when ControlsActive is false.
    if(!ControlsActive && !FollowCamera.InVr) {
      return;
    }
    paused = MainMenu.Instance.Paused;
    // While paused, the Action2 button closes options. The menu button or Escape toggles pause
    // either way, but not during a fade.
    if (paused && MainMenu.Instance.CanTogglePause && !MainMenu.Instance.fading &&
        (InputManager.ActiveDevice.Action2.WasPressed))
    {
      MainMenu.Instance.OpenOptions(!paused);
    }
    else if (MainMenu.Instance.CanTogglePause &&
              (InputManager.ActiveDevice.MenuWasPressed ||
                Input.GetKeyDown(KeyCode.Escape)))
    {
      if (!MainMenu.Instance.fading)
      {
        MainMenu.Instance.OpenOptions(!paused);
      }
    }


    if(!paused) {
      // Clicking in play recaptures and hides the cursor.
      if(Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1)) {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
      }
    }

    if(paused)
    {
      return;
    }

    InputDevice = InputManager.ActiveDevice;

    // A free-fly camera takes over input, so the bird receives nothing this frame.
    if(FlyCameraManager.Active) {
      return;
    }

    var input = GetInput();
    float forwardInput = input.z;

    // Any forward or vertical input makes a grounded bird take off.
    if (forwardInput > 0 || Mathf.Abs(input.y) > 0) {
      _birdMovement.TakeOff();
    }

    if(Input.GetKeyDown(KeyCode.Q)) {
      _birdMovement.Spin(-1);
    }
    if(Input.GetKeyDown(KeyCode.T)
      || BirdControls.Tweet.WasPressed
      || Input.GetMouseButtonDown(2)) {
      _birdMovement.Tweet();
    }
    if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(3)) {
      _birdMovement.Spin(1);
    }
    if(BirdControls.LeftRoll.WasPressed)
    {
      _birdMovement.Spin(-1);
    }
    if(BirdControls.RightRoll.WasPressed)
    {
      _birdMovement.Spin(1);
    }
    if(BirdControls.Poop.WasPressed)
    {
      SpawnPoop();
    }
    if(Input.GetKeyDown(KeyCode.F) || BirdControls.Flip.WasPressed)
    {
      _birdMovement.DoRoll();
    }

    // Mouse steering applies only while no mouse button is held. Deltas are scaled by sensitivity
    // times 2, so sensitivity 0.5 leaves them unchanged. The y axis is inverted, and the value is
    // smoothed at 5 units per second.
    if(!Input.GetMouseButton(0) && !Input.GetMouseButton(1)) {
      float mouseX = Input.GetAxis("Mouse X");
      float mouseY = Input.GetAxis("Mouse Y");

      if(Mathf.Abs(mouseX) + Mathf.Abs(mouseY) > 0.1f) {
        LastMouseInput = Time.time;
      }

      mouseX *= keyboardSettings.sensitivity * 2f;
      mouseY *= keyboardSettings.sensitivity * 2f;

      _mouseInput = Vector3.MoveTowards(_mouseInput, new Vector3(mouseX, -mouseY, 0), Time.deltaTime * 5f);
      input += _mouseInput;
    }
    // Clamped after the mouse is added, so stick plus mouse can't exceed full deflection.
    input.x = Mathf.Clamp(input.x, -1f, 1f);
    input.y = Mathf.Clamp(input.y, -1f, 1f);

    // Apply roll for VR
    if (_flightControlScheme != null)
    {
      input = _flightControlScheme.ProcessRawInput(input);
    }

    // BirdMovement gets the raw, scheme-adjusted input before ProcessInput replaces it.
    _birdMovement.SetRawInput(input);
    if(_flightControlScheme != null) {
      // ProcessInput takes and returns a Vector2, so z is dropped here and has to be restored from
      // the value saved before mixing.
      input = _flightControlScheme.ProcessInput(input);
    }
    input.z = forwardInput;
    _birdMovement.SetInput(input);

    PlaceholderRebind();
  }
  /// <summary>
  /// Holding Left Control while triggering any action makes that action listen for a new binding.
  /// </summary>
  void PlaceholderRebind() {
    foreach(var action in BirdControls.Actions) {
      if(Input.GetKey(KeyCode.LeftControl) && action.WasPressed) {
        action.ListenForBinding();
      }
    }
  }

  private Vector3 GetInput()
  {
    // goddamn it. I hate being able to declare vars after blocks of instructions
    Vector2 stickDir;
    stickDir = new Vector2();
    float accelerate = 0;

    InputDevice device = InputManager.ActiveDevice;

    if (device != null) {
      stickDir += BirdControls.MoveInput.Value;

      var changePerFrame = Time.deltaTime * 5f;
      if(BirdControls.LastInputType == BindingSourceType.KeyBindingSource) {
        // The stick y is negated unless invert is set. The smoothing rate scales with sensitivity:
        // at 0.02 s frames and sensitivity 1, it moves 0.2 per frame.
        stickDir.y *= keyboardSettings.invertInput ? 1 : -1;
        changePerFrame *= keyboardSettings.sensitivity * 2f;
      }
      if(BirdControls.LastInputType == BindingSourceType.DeviceBindingSource) {
        stickDir.y *= controllerSettings.invertInput ? 1 : -1;
        changePerFrame *= controllerSettings.sensitivity * 2f;
      }
      _buttonInput = Vector3.MoveTowards(_buttonInput, new Vector3(stickDir.x, stickDir.y, 0), changePerFrame);
      stickDir = _buttonInput;

      // Decel's analog value is subtracted first. Trigger boost adds Accel's value only while
      // boost time remains.
      accelerate -= BirdControls.Decel.Value;
      if(_boostRemaining > 0 && device.RightTrigger.IsPressed) {
        accelerate += BirdControls.Accel.Value;
        _boostRemaining -= Time.deltaTime;
      } else if(_boostRemaining < 3) {
        _boostRemaining += Time.deltaTime / 3f;
      }
    }
    // These digital checks stack on the analog values above, so a pressed Accel during boost can
    // give 2.
    if(BirdControls.Accel.IsPressed) {
      accelerate += 1;
    }
    if(BirdControls.Decel.IsPressed) {
      accelerate -= 1;
    }
    // Thresholds of plus or minus 0.05 set the flap and brake flags that other code reads.
    if(accelerate > 0.05f) {
      isFlapping = true;
    } else {
      isFlapping = false;
    }
    if(accelerate < -0.05f) {
      isBraking = true;
    } else {
      isBraking = false;
    }

    animsSounds.FlapInput = accelerate;
    return new Vector3(stickDir.x, stickDir.y, accelerate);
  }

  /// <summary>
  /// Pausing forces both motors to zero, and values are clamped to 0..1. Without a known device
  /// nothing is sent.
  /// </summary>
  public void SetVibration(float left, float right)
  {
    if (!EnableVibration) return;
    if(MainMenu.Instance.Paused) {
      left = right = 0;
    }
    if (InputDevice != null)
    {
      InputDevice.Vibrate(Mathf.Clamp01(left), Mathf.Clamp01(right));
    }
  }

  public bool TestPhasing = true;

  public void ResetGyro() {

  }

  public bool EnableVibration = true;
  private Vector2 _gyroInput = Vector2.zero;
  private Vector3 _lastGyroInput = Vector2.zero;
  private Vector3 _baseGyroInput = Vector3.zero;
  Vector2 GetGyroInput(UnityInputDevice uid)
  {
    var gyro = Vector3.zero;

    // Deadzone code
    float deadZone = .02f;
    // Dead zone with re-centred output: values under 0.02 become 0, and larger ones shrink by
    // 0.02, so 0.05 becomes 0.03 with no jump at the edge.
    if (Mathf.Abs(gyro.x) < deadZone)
    {
      gyro.x = 0;
    }
    else
    {
      gyro.x -= deadZone * (gyro.x > 0f ? 1 : -1);
    }
    if (Mathf.Abs(gyro.y) < deadZone)
    {
      gyro.y = 0;
    }
    else
    {
      gyro.y -= deadZone * (gyro.y > 0f ? 1 : -1);
    }
    if (Mathf.Abs(gyro.z) < deadZone)
    {
      gyro.z = 0;
    }
    else
    {
      gyro.z -= deadZone * (gyro.z > 0f ? 1 : -1);
    }

    gyro.x *= controllerSettings.invertGyroVert ? -1 : 1;
    gyro.y *= controllerSettings.invertGyroHoriz ? -1 : 1;
    gyro.z *= controllerSettings.invertGyroHoriz ? -1 : 1;

    // Swaps axes, so gyro y becomes horizontal and negated x becomes vertical.
    return new Vector2(gyro.y, -gyro.x);
  }

  private Vector3 GetGyroDifference(Vector3 currentGyro, Vector3 lastGyro)
  {
    var xValue = NormaliseGyroValue(currentGyro.x, lastGyro.x);
    var yValue = NormaliseGyroValue(currentGyro.y, lastGyro.y);
    var zValue = NormaliseGyroValue(currentGyro.z, lastGyro.z);

    return new Vector3(xValue, yValue, zValue);
  }

  private float NormaliseGyroValue(float currentValue, float lastValue)
  {
    var limit = 180;
    var result = currentValue - lastValue;

    // Wraps an angle difference into -180..180. For example, current 350 and last 10 give 340,
    // which wraps to -20.
    if (Mathf.Abs(result) > limit)
    {
      if (result < (limit * -1))
      {
        result += 360;
      }
      else if (result > limit)
      {
        result -= 360;
      }
    }
    return result;
  }

  [PunRPC]
  void SpawnNewPlayer(Vector3 pos, Quaternion rot, int controllerID, int animatorID) {
    // Skips spawning a copy whose controller view is this object's own view.
    if(controllerID == photonView.ViewID) {
      return;
    }
    var player = Instantiate(SeamlessNetManager.Instance.PlayerPrefab, pos, rot);
    player.transform.localScale *= 5f;
    // The first two PhotonViews found in the spawned hierarchy get the given IDs, so the prefab
    // needs at least two.
    var views = player.GetComponentsInChildren<PhotonView>();
    views[0].ViewID = controllerID;
    views[1].ViewID = animatorID;
  }
}
