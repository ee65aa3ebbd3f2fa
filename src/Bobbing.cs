/*
 * Moves the transform back and forth along Dir around its Start position. The offset is Dir scaled
 * by a sine of game time, so it swings between -Dir and +Dir.
 */
using UnityEngine;

public class Bobbing : MonoBehaviour
{
    private Vector3 origin;
    public Transform trans;
    public float pingPong;
    public Vector3 Dir = new Vector3(0, 1, 0);
    public float speed = 3f;

    private void Start()
    {
        if (trans == null)
            trans = GetComponent<Transform>();

        origin = trans.position;
    }

    private void Update()
    {
        // One full swing takes 2π/speed seconds, so the default speed of 3 gives about 2.1 s.
        pingPong = Mathf.Sin(Time.time * speed);
        trans.position = new Vector3(
            origin.x + Dir.x * pingPong,
            origin.y + Dir.y * pingPong,
            origin.z + Dir.z * pingPong);
    }
}
