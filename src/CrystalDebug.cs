/*
 * Each frame gives the material's _Pos the object's x and z, each mapped to 0–1 across a 7000-unit
 * span.
 */
using UnityEngine;

public class CrystalDebug : MonoBehaviour
{
    void Start()
    {
        
    }

    public Vector4 vector;

    void Update()
    {
        vector = new Vector2(Mathf.Clamp(transform.position.x + 3500f, 0, 7000) / 7000f, Mathf.Clamp(transform.position.z + 3000f, 0, 7000) / 7000f);
        GetComponent<Renderer>().material.SetVector("_Pos", vector);
    }
}
