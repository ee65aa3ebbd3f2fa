/*
 * Keeps a fast rigidbody from passing through colliders between physics steps. Each step it
 * measures how far the collider's center moved, and when that exceeds the collider's smallest
 * half-size, it raycasts along the path against layerMask and pulls the body back to just before
 * any solid hit. The check is skipped while the bird teleports or perches. Enabling the component
 * or setting IgnoreNextFrame restarts tracking from the current position, so a jump is not traced.
 */
using UnityEngine;

//documentation on http://wiki.unity3d.com/index.php?title=DontGoThroughThings

public class DontGoThroughThings : MonoBehaviour {
	public float skinWidth = 0.1f; //probably doesn't need to be changed 
	
	public Rigidbody _myRigidbody;
	public BirdMovement bird;
	[Header("Reppositioning")]
	public Vector3 movementThisStep;
	public float movementSqrMagnitude;
	public LayerMask layerMask;
	
	//initialize values
			
	float _minimumExtent;
	float _partialExtent;
	float _sqrMinimumExtent;
	Vector3 _previousPosition;
	bool _reenabled;
    public static bool IgnoreNextFrame;

    Vector3 _localColCenter;
    RaycastHit hitInfo;

    public Collider col;

    protected void Awake()
    {
        _previousPosition = _myRigidbody.position;
        Setup();
    }

    //have to use fixed update for rigidbody
    protected void FixedUpdate()
    {
        if (_reenabled || IgnoreNextFrame)
        {
            _previousPosition = transform.TransformPoint(_localColCenter);
            _reenabled = false;
            IgnoreNextFrame = false;
        }

        var curCol = transform.TransformPoint(_localColCenter);

        //where the character is about to go this frame (ie. predicting the future)
        movementThisStep = curCol - _previousPosition;
        movementSqrMagnitude = movementThisStep.sqrMagnitude;

        if (!bird.Teleporting && bird._TrickState != BirdMovement.Tricks.Perch && movementSqrMagnitude > _sqrMinimumExtent)
        {
            float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);

            //check for obstructions we might have missed 
            if (Physics.Raycast(_previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask))
            {                
                if (!hitInfo.collider.isTrigger)
                {
                    // Places the collider center _partialExtent short of the hit point along the
                    // move, then adds back the body's offset from that center.
                    _myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * _partialExtent + (_myRigidbody.position - curCol);
                }                
            }
        }
        _previousPosition = curCol;
    }

    protected void OnEnable()
    {
        _reenabled = true;
    }

    //========= Setup ==========================================================================================================			

    void Setup()
    {
        _minimumExtent = float.MinValue;
        // Smallest bounds extent: extents of (0.5, 0.3, 0.8) give 0.3, so moves over 0.3 are
        // traced, and with skinWidth 0.1 the center stops 0.27 before a hit.
        _minimumExtent = Mathf.Max(_minimumExtent, Mathf.Min(Mathf.Min(col.bounds.extents.x, col.bounds.extents.y), col.bounds.extents.z));

        _localColCenter = transform.InverseTransformPoint(col.bounds.center);
        _previousPosition = col.bounds.center;       

        // store the reduced collider size and sqrMinimumExtent;

        _partialExtent = _minimumExtent * (1f - skinWidth);
        _sqrMinimumExtent = _minimumExtent * _minimumExtent;
    }
}
