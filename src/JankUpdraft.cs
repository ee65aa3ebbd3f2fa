/*
 * While a body with BirdMovement stays in this trigger, it gains UpdraftForce × deltaTime along
 * world up or this object's up, is flagged Updraft, and has its speed capped at AbsoluteMaxSpeed.
 */
using UnityEngine;

public class JankUpdraft : MonoBehaviour
{
    public float UpdraftForce = 5;
    public bool AlignToColliderUp = false;

    void OnTriggerStay(Collider other)
    {
        var bMove = other.GetComponentInParent<BirdMovement>();
        if (bMove != null)
        {
            Vector3 addForce = (AlignToColliderUp? transform.up : Vector3.up) * UpdraftForce  * Time.deltaTime;
            bMove.Updraft = true;
            bMove.Rigidbody.velocity = Vector3.ClampMagnitude( bMove.Rigidbody.velocity + addForce, bMove.Attributes.AbsoluteMaxSpeed);
        }
    }
}
