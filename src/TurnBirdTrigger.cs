/*
 * Makes the bird roll on entering this trigger unless it is heading back toward the world origin.
 */
using UnityEngine;

public class TurnBirdTrigger : MonoBehaviour {
    protected void OnTriggerEnter(Collider col)
    {
        BirdMovement bm = BirdMovement.Instance;
        Vector3 forward = bm.transform.forward;
        Vector3 withoutY = bm.transform.position.normalized;
        forward.y = 0;
        withoutY.y = 0;
        // A bird at (100,0,0) facing (-1,0,0) gives a dot of -1, so it doesn't roll.
        if (Vector3.Dot(forward, withoutY) < -0.7f)
        {
            return;
        }
        bm.DoRoll();
    }
}
