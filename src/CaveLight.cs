/*
 * Dims a light by its distance from the bird: full intensity inside FullBrightDistance, fading
 * linearly to zero at MaxDistance, and switched off beyond it.
 */
using System;
using UnityEngine;

public class CaveLight : MonoBehaviour {
	Light _light;
	float _intensity;
	public float MaxDistance = 400;
	public float FullBrightDistance = 200;

	float _nextCheck = 0;

	protected void Awake() {
		_light = GetComponent<Light>();
		_intensity = _light.intensity;
	}

	protected void Update () {
		if (_nextCheck > Time.time) return;

		Vector3 playerPos = BirdMovement.Instance.transform.position;
		var relPos = transform.position - playerPos;
		if (relPos.sqrMagnitude > MaxDistance*MaxDistance) {
			_light.enabled = false;
			if (relPos.sqrMagnitude > MaxDistance*MaxDistance*2) {
				//it's pretty far, lets not check back for a while
				_nextCheck = Time.time + 3 + UnityEngine.Random.value;
			}
			return;
		}
		_light.enabled = true;
		// With 400 and 200, a bird 300 units away gives (400-300)/200 = 0.5 of the intensity read
		// in Awake.
		_light.intensity = _intensity * Mathf.Clamp01((MaxDistance - relPos.magnitude) / (MaxDistance - FullBrightDistance));
	}
}
