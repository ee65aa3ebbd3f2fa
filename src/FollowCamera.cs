/*
 * Places and aims the locally owned player's chase camera behind the bird each LateUpdate. The
 * target point is the bird's position plus followOffset turned by freeLookQuat, which is the
 * bird's pitch and yaw plus _lookInput. That point is pushed by smoothed roll and pitch, jittered
 * by ScreenShakeAmount and moved by the bird's camera punch. It is then smoothed with SmoothDamp
 * and kept at or above MinHeight. HandleLookInput runs last, so its changes show in the next
 * frame. Outside VR the component stays disabled until InitFollowCamera enables it.
 */
using UnityEngine;
using MEC;

public class FollowCamera : MonoBehaviour {
	public static FollowCamera	Instance = null;

	[Header("Components")]
	public BirdMovement		followObject;
	public Transform		followTrans;
	public Transform		myTrans;
	public Rigidbody		followRigid;

	public BirdController		_controller;

	//Shared Input Object
	public InputValues		controllerSettings;
	public InputValues		keyboardSettings;
	public GlobalValues		globalValues;

	public float CameraRollEnabledSpeed = 2f;
	public float Scale = 1f;

	/// <summary>
	/// One cull distance per Unity layer (32 layers), given to the camera in Awake; a zero entry
	/// leaves that layer at the far clip plane.
	/// </summary>
	public float[] layerDistances = new float[32];


	// CAMERA CORE
	[Header("Core")]
	public Vector3	followOffset;
	public static bool	CameraRoll;
	public float	freelookSpeed = 200f;
	public float ScreenShakeAmount; //Updated by Bird Speed
	public float BirdPushValue = 3f; //How much to move the camera based on the birds side to side rotatation
	public float RollOffset = 0.75f; //How much to move the camera based on the birds barrel roll
	public float YOffset = 0.35f; //Offset for falling
	public float DiveClimb = 0.5f; //offset for falling

	private Vector3			_currentVelocity;	//used in damping

	private Vector3 _lookPos;
	private Vector3 _currentLookVelocity;

	public Vector2 _lookInput; // x horiz, y vert
	private Vector2 _rightStickVelocity; // x horiz, y vert
	/// <summary>
	/// Time.time when look input last moved the view; for 0.5 s after it LateUpdate uses much
	/// shorter damping.
	/// </summary>
	public float _lastLookInput;

	[SerializeField] private LayerMask _raycastLayers = 1;

	public float RollRotation { get; set; } // used in twist, scripted time trials

	private Vector3 _upwards;


	private float	_rollRight;
	private float	_pitch;
	private float	_lastCameraRot;

	public Camera	_camera;
	public Camera	_TrailCam;
	public float minFOV = 65f;
	public float maxFOV = 135;

	[Header("VR")]
	private float	_vrYRot = 0f;
	public static bool	InVr = false;
	public Transform VRPoint;
	public ParticleSystem DustParticle;
	public ParticleSystem CloudParticle;



	/// <summary>
	/// Only one instance is kept, and only for the owner of _controller's photon view; other copies
	/// destroy themselves. Outside VR the component is disabled so LateUpdate does not run until
	/// InitFollowCamera.
	/// </summary>
	protected void Awake() {
		if(Instance != null || !_controller.photonView.IsMine) {
			Destroy(gameObject);
			_camera.enabled = false;
			return;
		}

		if(!InVr) {
			enabled = false;
		}

		Instance		= this;
		_camera.layerCullDistances = layerDistances;

		// Scale is forced to 2.5, overriding the inspector value; every offset below is multiplied
		// by it and the followed transform is scaled to match.
		Scale = 2.5f;
		followTrans.localScale = Vector3.one * Scale;

		Timing.CallDelayed(0f, () => {
			InstancedRenderer.HookUpNewCamera(_camera);
		});

		PickupsUI.Instance.Init(_camera);

		MusicController.Ready = true;
	}

	void Start() {
		// These are references to the shared settings objects, so option changes made later by
		// GraphicsOptions show up here without copying again.
		controllerSettings = GraphicsOptions.Instance.controllerValues;
		keyboardSettings = GraphicsOptions.Instance.keyboardValues;
		globalValues = GraphicsOptions.Instance.globalValues;
	}

	/// <summary>
	/// Eases the field of view toward maxFOV * speed and clamps it; with maxFOV 135, speed 0.6
	/// targets 81, and any speed below about 0.48 settles at minFOV 65.
	/// </summary>
	public void UpdateFieldOfView(float speed) {

		var targetFOV = maxFOV * speed;
		var lerpFOV = Mathf.Lerp(_camera.fieldOfView, targetFOV, Time.deltaTime * 4f);
		_camera.fieldOfView = Mathf.Clamp(lerpFOV, minFOV, maxFOV);
	}

	public void InitFollowCamera() {
		// Detaches the camera and keeps its world pose, so it stops inheriting the bird's motion,
		// then enables LateUpdate.
		myTrans.SetParent(null, true);
		enabled = true;

		if(DistanceCullManager.Instance != null) {
			DistanceCullManager.Instance.InitCamera(transform);
		}
	}

	public float MinHeight {
		get; set;
	}



	protected void LateUpdate() {
		// Update Camera
		if(followObject == null) {
			Destroy(gameObject);
			return;
		}

		//Rotate to follow bird
		Quaternion flatRot = followTrans.rotation;

		Vector3 _flatEuler			= flatRot.eulerAngles;
		Vector3 _flatForward		= followTrans.forward;


		//this is for TwistMid
		if(RollRotation > 0) {
			// RollRotation from 0 to 1 blends across a half turn: the forward's vertical part is
			// scaled by 1 - 2R (R 0.5 flattens it, R 1 inverts it) and the yaw gains R * 180
			// degrees.
			_flatForward.y *= 1 - 2 * RollRotation;
			_flatEuler = Quaternion.LookRotation(_flatForward, followTrans.up).eulerAngles;
			_flatEuler.y += RollRotation * 180;
		}

		// (x + 180) % 360 - 180 turns Unity's 0..360 pitch into a signed angle, e.g. 350 becomes
		// -10; the look pitch is added and the sum clamped to -85..85.
		freeLookQuat = Quaternion.Euler(
			Mathf.Clamp(_lookInput.y + (_flatEuler.x + 180f) % 360 - 180, -85, 85),
			_lookInput.x + _flatEuler.y,
			0);

		//Calculate all the offset
		Vector3		_camBase		= followTrans.position;
		Vector3		_target		= _camBase + ((freeLookQuat) * followOffset) * Scale;

		//For Planes
		Vector3 _rollDir = followObject.RollUp;
		// RollUp is flattened so only its sideways lean counts; its dot with the camera's right
		// measures how far the bird banks as the camera sees it.
		_rollDir.y = 0f;

		var newRollRight = Vector3.Dot(_rollDir, myTrans.right);

		//this is so that camera can rotate around
		if(followObject._TrickState == BirdMovement.Tricks.Spin) {
			_rollRight = Mathf.Lerp(_rollRight, newRollRight, Time.deltaTime * 4f);
		} else {
			_rollRight = Mathf.Lerp(_rollRight, newRollRight, Time.deltaTime * 2f);
		}

		_pitch = Mathf.Lerp(_pitch, followObject.Pitching, Time.deltaTime * 3f);

		// The bank offset lies along the camera's right by _rollRight * RollOffset, and vertically
		// by YOffset times the forward's climb minus DiveClimb times the smoothed pitch; the sum
		// is then scaled by BirdPushValue and Scale.
		_rollDir = myTrans.right * _rollRight * RollOffset +
					followTrans.up * (YOffset * _flatForward.y - DiveClimb * _pitch);

		_target = _target + (_rollDir * BirdPushValue * Scale); // offset for banking

		// The smoothing time is about 1.1 frames; for 0.5 s after look input it drops to 0.01
		// frames, so the camera follows the orbit almost at once.
		var damping = 1.1f * Time.deltaTime;
		if(Time.time - _lastLookInput < 0.5f) {
			damping = 0.01f * Time.deltaTime;
		}

		_target = _target +
			(myTrans.right * Random.Range(-0.02f, 0.02f) +
			myTrans.up * Random.Range(-0.015f, 0.015f)) *
			ScreenShakeAmount * Scale;

		_target += _flatForward * followObject._CameraPunch * Scale;

		//Damp for follow
		Vector3 _results = Vector3.zero;
		Vector3 fromVector = _target - _camBase;
		float _cameraDist = fromVector.magnitude;

		// Only while BirdMovement.InWater, a ray from the bird toward the target on _raycastLayers
		// (triggers ignored) pulls the camera to 1 unit short of the first hit.
		if(BirdMovement.InWater && Physics.Raycast(_camBase, fromVector / _cameraDist, out RaycastHit hit, _cameraDist, _raycastLayers, QueryTriggerInteraction.Ignore)) {
			_target = _camBase + fromVector.normalized * (hit.distance - 1f);
		}

		// The clamp is applied to the target before smoothing and to the result after, so the
		// assigned position never has y below MinHeight.
		if(_target.y < MinHeight) {
			_target.y = MinHeight;
		}

		_results = Vector3.SmoothDamp(myTrans.position, _target, ref _currentVelocity, damping);

		if(_results.y < MinHeight) {
			_results.y = MinHeight;
		}

		myTrans.position = _results;


		//Look controls
		HandleLookInput();

		Vector3 look = (freeLookQuat) * Vector3.forward * 10f * Scale;

		_lookPos = Vector3.SmoothDamp(_lookPos, look, ref _currentLookVelocity, damping);

		//Set the position
		_upwards = Vector3.up;
		_upwards += (myTrans.right * Random.Range(-0.015f, 0.015f) +
			myTrans.forward * Random.Range(-0.01f, 0.01f)) *
			ScreenShakeAmount;

		var targetRot = Quaternion.LookRotation(_camBase + _lookPos - myTrans.position, _upwards);

		myTrans.rotation = Quaternion.Lerp(myTrans.rotation, targetRot, Time.deltaTime * 8f);
	}

	public Quaternion freeLookQuat; //Can be used by other scripts

	public float timeSinceLastLook;
	public bool resettingControllerLook;

	/// <summary>
	/// Controller look is inverted vertically and scaled by the controller sensitivity. Mouse axes
	/// are added while the left button is held and no reset runs, or while the right button is held
	/// in auto-snap mode (&amp;&amp; binds before ||). That sum is then scaled by the keyboard
	/// sensitivity.
	/// </summary>
	private void HandleLookInput() {
		if(MainMenu.Instance.Paused) {
			return;
		}

		if(_controller == null || _controller.InputDevice == null) {
			return;
		}

		var input = _controller.BirdControls.LookInput.Value;
		if(input.magnitude > 0f) {
			timeSinceLastLook = 0;
		}

		input.y *= controllerSettings.invertFreeLook ? 1 : -1;
		input *= controllerSettings.freeLookSensitivity;

		if(!globalValues.toggleFreeLookAutoSnap) {
			if(_controller.InputDevice.RightStickButton.WasPressed ||
				Input.GetMouseButtonDown(1)) {
				resettingControllerLook = true;
			}
		}

		if(!resettingControllerLook && Input.GetMouseButton(0) ||
			(globalValues.toggleFreeLookAutoSnap && Input.GetMouseButton(1))) {
			timeSinceLastLook = 0;

			input.x += Input.GetAxis("Mouse X");
			input.y += Input.GetAxis("Mouse Y") *
				(keyboardSettings.invertFreeLook ? 1 : -1);
			input *= keyboardSettings.freeLookSensitivity;
		} else if(globalValues.toggleFreeLookAutoSnap && input.magnitude <= 0f) {
            timeSinceLastLook += Time.deltaTime;
            if(timeSinceLastLook > 1f)
            {
                _lookInput = Vector3.Lerp(_lookInput, Vector3.zero, Time.deltaTime * 3);
                return;
            }
		}
		//Auto look back to the from (slightly faster than normal)
		else if(!globalValues.toggleFreeLookAutoSnap && resettingControllerLook) {
			_lookInput = Vector3.Lerp(_lookInput, Vector3.zero, Time.deltaTime * 3f);

			var distance = (Vector2.zero - _lookInput).sqrMagnitude;
			if(distance < 0.05f) {
				resettingControllerLook = false;
			}
			return;
		}

		// Velocity eases toward input * freelookSpeed degrees per second. Below a speed of 0.1
		// (sqrMagnitude 0.01) nothing moves and _lastLookInput keeps its old value.
		_rightStickVelocity = Vector2.Lerp(
			_rightStickVelocity,
			input * freelookSpeed,
			Time.deltaTime * 5);

		if(_rightStickVelocity.sqrMagnitude <= 0.01f) {
			return;
		}

		_lastLookInput = Time.time;
		_lookInput += _rightStickVelocity * Time.deltaTime;

		if(_lookInput.x > 180) {
			_lookInput.x -= 360f;
		}

		if(_lookInput.x < -180) {
			_lookInput.x += 360f;
		}

		// Vertical look is limited so that bird pitch plus look stays within ±80: at a signed bird
		// pitch of 20, _lookInput.y may run from -100 to 60.
		var angle = (followTrans.rotation.eulerAngles.x + 180) % 360 - 180;
		if(_lookInput.y > 80 - angle) {
			_lookInput.y = 80 - angle;
		}

		if(_lookInput.y < -80 - angle) {
			_lookInput.y = -80 - angle;
		}
	}
}
