/*
 * A crystal plays a random clip from sfx when a layer-9 collider enters its trigger, then ignores
 * further hits for two seconds. Awake creates its own 3D AudioSource on the mixer group. If a
 * light is assigned, Awake also tints it from the LUT pixel at the crystal's world x/z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class CrystalPing : MonoBehaviour
{
    [Header("Regional Colour")]
    public Light _l;
    public Texture2D LUT;

    [Header("Interaction")]
    public bool locked;

    [Header("Audio")]
    public AudioClip[] sfx;
    private AudioSource source;
    public AudioMixerGroup group;
    public AnimationCurve BrightnessCurve;
    public float baseVol = 0.9f;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.outputAudioMixerGroup = group;
        source.dopplerLevel = 0;
        source.volume = baseVol;
        source.spatialBlend = 1;
        source.minDistance = 10;
        source.maxDistance = 250;

        if (_l != null)
        {
            // x in [-3500, 3500] and z in [-3000, 4000] each map to 0–1 and are then scaled to
            // texel coordinates. For example, x = 0 lands on column 0.5 × LUT.width.
            var lutPixel = new Vector2(Mathf.Clamp(transform.position.x + 3500f, 0, 7000) / 7000f * LUT.width, Mathf.Clamp(transform.position.z + 3000f, 0, 7000) / 7000f * LUT.height);
            _l.color = LUT.GetPixel((int)lutPixel.x, (int)lutPixel.y);        
        }
    }

    private void Start()
    {
        DistanceCullManager.Instance.RegisterAudioSource(transform);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!locked && col.gameObject.layer == 9)
        {
            // The lock stops overlapping or repeated contacts from restarting the clip until
            // ResetCo clears it two seconds later.
            locked = true;
            source.clip = sfx[Random.Range(0, sfx.Length)];
            source.Play();
            StartCoroutine(ResetCo());
        }
    }

    private IEnumerator ResetCo()
    {
        yield return new WaitForSeconds(2f);
        locked = false;
    }
}
