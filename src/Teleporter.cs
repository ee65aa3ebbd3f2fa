/*
 * Teleports the bird when it enters this trigger, and swells a blend shape on the mesh as the bird
 * comes within 200 units.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Transform TeleportTarget;
    [Header("Animation")]
    public Transform trans;
    public SkinnedMeshRenderer rend;
    private float minDist = 200f;

    private void Awake()
    {
        // Replaces any Inspector value with this object's own Transform.
        trans = GetComponent<Transform>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 9)
        {
            Camera.main.fieldOfView = 120f;
            BirdAudio.Instance.Teleporter();
            col.attachedRigidbody.GetComponent<BirdMovement>().Teleport(TeleportTarget);
            rend.SetBlendShapeWeight(0, 0f);
        }
    }

    void Update()
    {
        if(BirdController.Instance == null)
        {
            return;
        }

        float dist = Vector3.Distance(BirdMovement.Instance.transform.position, trans.position);
        if (dist < minDist)
        {
            // The weight is (200 − distance) / 2, capped at 100, so 50 units away gives 75; beyond
            // 200 units the last weight stays.
            rend.SetBlendShapeWeight(0, Mathf.Clamp((minDist - dist) / 2f, 0f, 100f));
        }
    }
}
