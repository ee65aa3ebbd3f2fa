/*
 * Spawns and removes the fly camera on configurable keys, handing control away from the main
 * camera and the bird while it exists. One shared lastTriggerTime throttles four keys, and the
 * else-if chain handles at most one of them per frame. A free fly camera goes through Toggle,
 * which flips Active; a momentum camera goes through MomentumToggle, which leaves Active alone. It
 * also stores and restores a bird spawn pose and draws a small time-control panel.
 */
using UnityEngine;

public class FlyCameraManager : MonoBehaviour
{
    public GameObject FlyCameraPrefab;
    GameObject FlyCameraRef;


    public KeyCode SpawnDestroyKey;
    public KeyCode SpawnMomentumKey;
    public KeyCode SetSpawnKey;
    public KeyCode RespawnKey;
    /// <summary>
    /// Shared cooldown stamp: the spawn keys wait 2 seconds after any accepted key, and the
    /// spawn-point keys wait 1 second. Because it starts at 0, the spawn keys are ignored for the
    /// first 2 seconds of play.
    /// </summary>
    float lastTriggerTime;


    Camera _mainCam;

    public static bool Active;

    public static FlyCameraManager Instance { get; private set; }

    public GameObject Logo;

    public Animator _anims;

    public Transform Snow;

    public bool GUIOpen;

    private void Awake()
    {
        _mainCam = Camera.main;
        Instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(SpawnDestroyKey) && lastTriggerTime + 2 < Time.time)
        {
            if (FlyCameraRef == null)
            {
                FlyCameraRef = Instantiate(FlyCameraPrefab, Camera.main.transform.position, Camera.main.transform.rotation);
                Toggle();
            }
            else
            {
                var cam = FlyCameraRef.GetComponent<FlyCamera>();
                // Undoes whichever toggle spawned the camera, judged by its Momentum flag, before
                // destroying it.
                if (cam.Momentum)  MomentumToggle();
                else Toggle();
                Destroy(FlyCameraRef);
            }
            lastTriggerTime = Time.time;
        }
        else
        if (Input.GetKeyDown(SpawnMomentumKey) && lastTriggerTime + 2 < Time.time)
        {
            if (FlyCameraRef == null)
            {
                FlyCameraRef = Instantiate(FlyCameraPrefab, Camera.main.transform.position, Camera.main.transform.rotation);
                FlyCamera cam = FlyCameraRef.GetComponent<FlyCamera>();
                if (cam != null)
                {
                    cam.Momentum = true;
                    // Follows the bird and starts drifting with the bird's current velocity, then
                    // faces it at once.
                    cam.PinPoint = BirdController.Instance.gameObject;
                    cam.MVel = BirdController.Instance._rigidbody.velocity;
                    cam.PresetAngle();
                }
                MomentumToggle();
            }
            else
            {
                var cam = FlyCameraRef.GetComponent<FlyCamera>();
                if (cam.Momentum)  MomentumToggle();
                else Toggle();
                Destroy(FlyCameraRef);
            }
            lastTriggerTime = Time.time;
        } 
        else
        if (Input.GetKeyDown(SetSpawnKey) && lastTriggerTime + 1 < Time.time)
        {
			
            SetSpawn();
            lastTriggerTime = Time.time;
        }
        else
        if (Input.GetKeyDown(RespawnKey) && lastTriggerTime + 1 < Time.time)
        {
			

            ResetSpawn();
            lastTriggerTime = Time.time;
        }

        if( Input.GetKeyDown(KeyCode.F9)){
            Logo.SetActive(!Logo.activeSelf);
        }
	
		if( Input.GetKeyDown(KeyCode.U)){
            GUIOpen = !GUIOpen;
        }

    }

    void OnGUI()
    {
		if(!GUIOpen)return;
		
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Slider spanning 0.1 to 1 with a thumb size of 0.03. The value is raised to the fourth
        // power below, so 0.5 gives a day-night time scale of 0.0625.
        TimeScale = GUI.HorizontalScrollbar(new Rect(100, 100, 200, 50), TimeScale, 0.03f , 0.1f, 1);
        GUI.TextArea(new Rect(300, 100, 50, 25), TimeScale.ToString());


        if(GUI.Button(new Rect(100, 150, 250, 40), "Pause Time  " + (DayNightController.paused? "paused":"unpaused" )))
            DayNightController.paused = !DayNightController.paused;

        DayNightController.TimeScale = Mathf.Pow(TimeScale,4);
        if(GUI.Button(new Rect(100, 200, 250, 40), "Toggle Slow Mo Effect  " + (SlowMoToggle?"off":"on" )))
            SlowMoToggle = !SlowMoToggle;
    }

    /// <summary>
    /// Flips Active and applies it. While active, the main camera and its AudioListener are off,
    /// the bird's rigidbody is kinematic and its animator is off; the next call restores them. Both
    /// branches set the same flags, and the null branch first fetches Camera.main again.
    /// </summary>
    void Toggle()
    {
        Active = !Active;
        if (_mainCam == null)
        {
            _mainCam = Camera.main;
            _mainCam.enabled = !Active;
            _mainCam.GetComponent<AudioListener>().enabled = !Active;
        }
        else
        {
            _mainCam.enabled = !Active;
            _mainCam.GetComponent<AudioListener>().enabled = !Active;
        }

        BirdMovement.Instance.Rigidbody.isKinematic = Active;
        _anims = BirdMovement.Instance._Animator;
        _anims.enabled = !Active;
    }

    /// <summary>
    /// Sets the main camera and its listener from the current Active without changing Active or the
    /// bird's state.
    /// </summary>
    void MomentumToggle()
    {
        if (_mainCam == null)
        {
            _mainCam = Camera.main;
            _mainCam.enabled = !Active;
            _mainCam.GetComponent<AudioListener>().enabled = !Active;
        }
        else
        {
            _mainCam.enabled = !Active;
            _mainCam.GetComponent<AudioListener>().enabled = !Active;
        }
    }

    Vector3 _spawnPos;
    Quaternion _spawnRot;
    Vector3 _spawnVel;

    public void SetSpawn()
    {
        _spawnPos = BirdController.Instance.transform.position;
        _spawnRot = BirdController.Instance.transform.rotation;
        _spawnVel = BirdController.Instance._rigidbody.velocity;
    }

    public void ResetSpawn()
    {
        // Restores the pose and velocity captured by SetSpawn and turns physics back on; before
        // any SetSpawn call, the stored fields hold their defaults.
        BirdController.Instance.SetSpawn(_spawnPos, _spawnRot);
        BirdController.Instance._rigidbody.isKinematic = false;
        BirdController.Instance._rigidbody.velocity = _spawnVel;
    }


    public static bool SlowMoToggle;
    float TimeScale = 1;

}
