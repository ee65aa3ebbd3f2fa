/*
 * Fires particles and an eruption sound at random intervals of 15–25 seconds. Awake builds the
 * SFXContainer's source on this object, then widens its audible range.
 */
using UnityEngine;

public class Guiser : MonoBehaviour
{
    private float timer;
    private float goal;

    public ParticleSystem Par;

    public SFXContainer Erruption;

    private void Awake()
    {
        goal = Random.Range(15f, 25f);
        Erruption.Generate(gameObject);
        Erruption.source.minDistance = 250;
        Erruption.source.maxDistance = 500;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= goal)
            Play();
    }

    private void Play()
    {
        timer = 0f;
        // Each eruption picks a new interval, so geysers started together drift apart.
        goal = Random.Range(15f, 25f);
        Par.Play();
    Erruption.Play();
}
}
