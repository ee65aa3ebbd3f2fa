/*
 * Rotates groups of transforms about Direction at per-group speeds in FixedUpdate, then tells each
 * group's BatchHookGrabber to refresh. A static offset set by SetTimestamp is added once to each
 * instance's next step. This lets every spinner jump forward or back to match an external clock.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    [System.Serializable] 
    public class RotationInfo
    {
        public Transform Objects_Rigid;
        [HideInInspector]
        public float move;
        public float speed = 10f;
        public BatchHookGrabber BatchHook;
    }
    public RotationInfo[] ObjectGroups;
    public Vector3 Direction = new Vector3(0, 1, 0);

    private void Awake()
    {
        foreach (var o in ObjectGroups)
        {
            // The start angle is the current local Euler angles projected onto Direction. For
            // example, (0, 90, 0)·(0, 1, 0) = 90.
            o.move = Vector3.Dot(o.Objects_Rigid.localEulerAngles, Direction);
            o.BatchHook = BatchHookGrabber.GetFor(o.Objects_Rigid);
        }
    }

    static float TimestampOffset = 0;
    /// <summary>
    /// Each SetTimestamp call bumps this count. Every instance compares it with _timestampsApplied,
    /// so it applies each offset exactly once.
    /// </summary>
    static int TimestampCount = 0;
    int _timestampsApplied;
    public static void SetTimestamp(double timestamp)
    {
        System.DateTime dt2018 = new System.DateTime(2018, 01, 01, 0, 0, 0, System.DateTimeKind.Utc);
        double ms2018 = (System.DateTime.UtcNow.ToUniversalTime() - dt2018).TotalMilliseconds;

        // The timestamp must be in the same millisecond units as ms2018. The difference is stored
        // in seconds, so a timestamp 500 ms behind the local clock gives an offset of 0.5.
        TimestampOffset = (float)(ms2018 - timestamp);
        TimestampOffset /= 1000;
        TimestampCount++;
    }

    public void FixedUpdate()
    {
        if (MainMenu.Instance != null && ObjectGroups.Length > 0)
        {
            float offset = _timestampsApplied != TimestampCount ? TimestampOffset : 0;
            foreach (var o in ObjectGroups)
            {
                // The offset is scaled by speed like elapsed time. With speed 10 and offset 0.5,
                // this step adds an extra 5 degrees.
                o.move += o.speed * (Time.deltaTime + offset);

                o.Objects_Rigid.localRotation = Quaternion.Euler(
                        Direction.x * o.move, 
                        Direction.y * o.move, 
                        Direction.z * o.move
                    );
                o.BatchHook.UpdateTransform();
            }

            // Marks the current count as applied, so later steps use an offset of 0 until
            // SetTimestamp is called again.
            _timestampsApplied = TimestampCount;
        }
    }
}
