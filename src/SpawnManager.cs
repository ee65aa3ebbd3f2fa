/*
 * Collects every spawn point in the scene on Awake and hands out the transform of a random one.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager Instance;
    SpawnPoint[] SpawnPoints;

    private void Awake()
    {
        Instance = this;
        SpawnPoints = FindObjectsOfType<SpawnPoint>();
        if(SpawnPoints.Length <= 0)
            Debug.LogError("No Spawn points in Scene");
    }

    public Transform GetSpawnPoint()
    {
        // Needs at least one point.
        return SpawnPoints[Random.Range(0, SpawnPoints.Length)].transform;
    }
}
