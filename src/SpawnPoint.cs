/*
 * Marks a spawn location, with a preview mesh and scale.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public Mesh previewViz;
    public float customScale = 55f;
}
