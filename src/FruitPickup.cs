/*
 * Collectible fruit that reacts to a layer-9 collider only while not eaten. On pickup it hides
 * (scale zero), plays particles and pickup audio, and increments BirdController.foodCount. While
 * eaten, Update counts up to lifeTime and then calls Respawn. Respawn restores the scale and
 * tweens the material's _ScaleMult from 0 to 1 through updateValueCallback.
 */
using UnityEngine;

public class FruitPickup : MonoBehaviour
{
    [Header("FX")]
    public ParticleSystem _par;
    public ParticleSystem _spawnPar;
    public Vector3 particleOffset;
    public MeshRenderer rend;

    [Header("State")]
    public bool eaten;
    private float currentTime;
    public float lifeTime = 200;

    private void Update()
    {
        if(eaten)
        {
            // Time only accumulates while eaten, so with lifeTime 200 the fruit returns 200
            // seconds after it was picked up.
            currentTime += Time.deltaTime;

            if (currentTime >= lifeTime)
            {
                currentTime = 0;
                Respawn();
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!eaten && col.gameObject.layer == 9)
        {
            rend.material.SetFloat("_ScaleMult", 0.01f);
            transform.localScale = Vector3.zero;

            _par.Play();
            BirdAudio.Instance.FruitPickup();
            BirdController.foodCount++;
            eaten = true;
        }
    }

    private void Respawn()
    {
        // Setting _ScaleMult low first keeps the mesh small until the tween's first update drives
        // it up from 0.
        rend.material.SetFloat("_ScaleMult", 0.01f);
        LeanTween.value(gameObject, updateValueCallback, 0f, 1f, 1.25f).setEase(LeanTweenType.easeInOutElastic);
        transform.localScale = Vector3.one;
        _spawnPar.Play();

        eaten = false;
    }

    private void updateValueCallback(float val)
    {
        rend.material.SetFloat("_ScaleMult", val);
    }
}
