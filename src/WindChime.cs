/*
 * A chime reacts when a layer-9 collider enters its trigger. It is knocked by BirdMovement's
 * velocity, plays its sound and optional particles, then ignores hits for three seconds. When
 * Bouyant, it also gets a constant upward acceleration every physics step.
 */
using UnityEngine;

public class WindChime : MonoBehaviour
{
    public SFXContainer ChimeSound;
    public ParticleSystem Par;

    public Rigidbody _body;

    public Vector3 origin;
    private float timer;

    public bool Bouyant;

    public float KnockBackDamper = 3;
    public float BouyancyStrength = 150f;

    void Awake()
    {
        ChimeSound.Generate(gameObject);
    }

    private void Start()
    {
        DistanceCullManager.Instance.RegisterAudioSource(transform);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (timer <= 0 && col.gameObject.layer == 9)
        {
            timer = 3;
            // The impulse is velocity divided by KnockBackDamper. A velocity of 30 with damper 3
            // gives an impulse of 10.
            _body.AddForce(BirdMovement.Instance.Velocity / KnockBackDamper, ForceMode.Impulse);
            ChimeSound.Play();

            if (Par != null)
            {
                Par.Play();
            }
        }
    }

    private void FixedUpdate()
    {
        if (timer > 0)
        {
            // Counts down in physics steps; a hit is accepted again once the timer reaches 0.
            timer -= Time.fixedDeltaTime;
        }

        if (!Bouyant)
        {
            return;
        }

        // ForceMode.Acceleration ignores mass, so every chime gets the same upward pull for the
        // same strength.
        _body.AddForce(Vector3.up * BouyancyStrength, ForceMode.Acceleration);
    }
}
