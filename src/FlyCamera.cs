/*
 * Flies a free camera from gamepad input, holding its position and Euler angles in curPos and
 * curDir and writing both to the transform at the end of each Update. Without Momentum, the
 * triggers, d-pad and left stick move it, the right stick turns it, and buttons and keys tune
 * speeds and sensitivity. With Momentum it drifts on MVel, slowed by friction. Pinning a point hit
 * by a ray makes each frame turn the camera toward that point, using the same angle math as
 * PresetAngle.
 */
using UnityEngine;


public class FlyCamera : MonoBehaviour
{
    public float HorPanSpeed;
    public float VerPanspeed;
    public float MoveSpeed;
    public float Deadzone = 0.05f;

    /// <summary>
    /// When true, Update ignores direct input and only drifts with MVel; the manager sets this
    /// together with MVel and PinPoint right after spawning.
    /// </summary>
    public bool Momentum {get; set;}

    Transform myTrans;
    Vector3 curPos;
    Vector3 curDir;
    bool speedChange;
    
    float sensitivity = 1;
    public Vector3 MVel { get; set; }

    /// <summary>
    /// Fraction of MVel removed per second: at 60 fps each frame keeps about 1 - 0.05/60 ≈ 0.99917
    /// of the velocity.
    /// </summary>
    float _friction = 0.05f;

    [Header("FlyPin")]
    public LayerMask PinableLayers;
    public GameObject PinPoint;

    /// <summary>
    /// Pin state, cycled 0, 1, 2 by the left stick button: 0 is free look, and both 1 and 2 keep
    /// the camera turned toward PinPoint. Momentum mode forces it to 2.
    /// </summary>
    int _pinned = 0;

    Camera _cam;

    private void Awake()
    {
        _cam = GetComponent<Camera>();
        // Needs FollowCamera.Instance to exist already, so the fly view opens with the same field
        // of view.
        _cam.fieldOfView = FollowCamera.Instance._camera.fieldOfView;
    }

    void Start()
    {
        myTrans = transform;
        curPos = myTrans.position;
        curDir = myTrans.eulerAngles;
        PinPoint.transform.SetParent(null);
    }

    void Update()
    {

        var inputDevice = InControl.InputManager.ActiveDevice;

        if(!Momentum)
        {
            curPos.y += Time.deltaTime * (inputDevice.RightTrigger.Value - inputDevice.LeftTrigger.Value) * MoveSpeed ;
            curPos.x += Time.deltaTime * inputDevice.DPad.Value.x * MoveSpeed ;
            curPos.z += Time.deltaTime * -inputDevice.DPad.Value.y * MoveSpeed ;

            if (Mathf.Abs(inputDevice.LeftStick.Value.x) > inputDevice.LeftStick.LowerDeadZone)
            {
                // Subtracts the dead zone so output starts from zero at its edge: with value 0.5
                // and dead zone 0.2, val is 0.3; with -0.5 it is -0.3.
                float val = inputDevice.LeftStick.Value.x > 0 ? 
                inputDevice.LeftStick.Value.x - inputDevice.LeftStick.LowerDeadZone : 
                inputDevice.LeftStick.Value.x + inputDevice.LeftStick.LowerDeadZone ;
                
                curPos += myTrans.right * val * MoveSpeed * Time.deltaTime;
            }
            
            if (Mathf.Abs(inputDevice.LeftStick.Value.y) > inputDevice.LeftStick.LowerDeadZone)
            {
                float val = inputDevice.LeftStick.Value.y > 0 ? 
                inputDevice.LeftStick.Value.y - inputDevice.LeftStick.LowerDeadZone : 
                inputDevice.LeftStick.Value.y + inputDevice.LeftStick.LowerDeadZone ;
                
                curPos += myTrans.forward * val * MoveSpeed * Time.deltaTime;
            }	

            if (Mathf.Abs(inputDevice.RightStick.Value.y) > inputDevice.RightStick.LowerDeadZone)
            {
                float val = inputDevice.RightStick.Value.y > 0 ? 
                inputDevice.RightStick.Value.y - inputDevice.RightStick.LowerDeadZone : 
                inputDevice.RightStick.Value.y + inputDevice.RightStick.LowerDeadZone ;
                
                curDir.x += Time.deltaTime * val * VerPanspeed * sensitivity;
            }

            if (Mathf.Abs(inputDevice.RightStick.Value.x) > inputDevice.RightStick.LowerDeadZone)
            {
                float val = inputDevice.RightStick.Value.x > 0 ? 
                inputDevice.RightStick.Value.x - inputDevice.RightStick.LowerDeadZone : 
                inputDevice.RightStick.Value.x + inputDevice.RightStick.LowerDeadZone ;
                
                curDir.y += Time.deltaTime * val * HorPanSpeed * sensitivity;
            }

            if (Input.GetKeyDown(KeyCode.RightBracket))
            {   
                VerPanspeed = Mathf.Clamp(VerPanspeed + 10, 0, 1000);
                HorPanSpeed = Mathf.Clamp(HorPanSpeed + 10, 0, 1000);
            }
            if (Input.GetKeyDown(KeyCode.LeftBracket))
            {
                VerPanspeed = Mathf.Clamp(VerPanspeed - 10, 0, 1000);
                HorPanSpeed = Mathf.Clamp(HorPanSpeed - 10, 0, 1000);
            }

            if(inputDevice.LeftBumper.WasPressed)
            {
                MoveSpeed = Mathf.Clamp(MoveSpeed - 10, 0, 1000);
            }
            if(inputDevice.RightBumper.WasPressed)
            {
                MoveSpeed = Mathf.Clamp(MoveSpeed + 10, 0, 1000);	
            }


            if (inputDevice.LeftStickButton.WasPressed)
            {
                // Steps 0→1→2→0. On reaching 1, a ray of up to 5000 units must hit PinableLayers,
                // or the state drops back to 0. At 2 the marker is hidden but the camera keeps
                // facing its position.
                _pinned = (int)Mathf.Repeat(_pinned + 1, 3);
                if (_pinned == 1)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(myTrans.position, myTrans.forward, out hit, 5000, PinableLayers))
                    {
                        PinPoint.transform.position = hit.point;
                        PinPoint.transform.LookAt(new Vector3(myTrans.position.x, hit.point.y, myTrans.position.z));
                        PinPoint.SetActive(true);
                        PresetAngle();
                    }
                    else
                    {
                        _pinned = 0;
                    }
                }
                else
                {
                    PinPoint.SetActive(false);
                }
            }
            if(Input.GetKeyDown(KeyCode.KeypadPlus)){
                sensitivity +=.1f;
            }
            if(Input.GetKeyDown(KeyCode.KeypadMinus)){
                sensitivity -=.1f;
            }

            sensitivity = Mathf.Clamp(sensitivity, 0.1f, 2f);
        }
        else 
        {
            _pinned = 2;
            MVel -= MVel * _friction * Time.deltaTime;
            if (inputDevice.LeftStickButton.WasPressed)
            {
                MVel = Vector3.zero;
            }


            curPos += MVel* Time.deltaTime;
        }

        if (_pinned > 0)
        {   
            PresetAngle();
            if ((PinPoint.transform.position - curPos).magnitude < 5)
            {
                // Within 5 units of the pin, this frame's movement is discarded by restoring the
                // transform position, so the camera stops closing in.
                curPos = myTrans.localPosition;
            }
            
            Vector3 wantDir = (PinPoint.transform.position - curPos).normalized;

            // Turns the direction into Euler degrees: yaw is atan2(x, z) and pitch is asin(-y),
            // because a positive x rotation tilts the camera down. For direction (1, 0, 0) this
            // gives pitch 0 and yaw 90.
            float horizontalAngle = Mathf.Atan2(wantDir.x, wantDir.z) * Mathf.Rad2Deg;
            float verticalAngle = Mathf.Asin(-wantDir.y) * Mathf.Rad2Deg;
            Vector3 wantDirDeg = new Vector3(verticalAngle, horizontalAngle, 0);

            // Treats the Euler angles as a plain vector: the third argument caps the turn in
            // radians, and the fourth caps the length change at 360 per second.
            curDir = Vector3.RotateTowards(curDir, wantDirDeg, 10, 360 * Time.deltaTime);
        }

        myTrans.eulerAngles = curDir;
        myTrans.localPosition = curPos;
    }

    /// <summary>
    /// Sets curDir straight to the pitch and yaw that face PinPoint from the current transform
    /// position, with no smoothing; PinPoint must already be assigned.
    /// </summary>
    public void PresetAngle()
    {
        Vector3 wantDir = (PinPoint.transform.position - transform.localPosition).normalized;

        float horizontalAngle = Mathf.Atan2(wantDir.x, wantDir.z) * Mathf.Rad2Deg;
        float verticalAngle = Mathf.Asin(-wantDir.y) * Mathf.Rad2Deg;
        Vector3 wantDirDeg = new Vector3(verticalAngle, horizontalAngle, 0);

        curDir = wantDirDeg;
    }
}
