/*
 * Waits one frame after Awake, then calls Generate on this object's LowPolyWaterScript.
 */
using System.Collections;
using System.Collections.Generic;
using LPWAsset;
using UnityEngine;

public class WaterGen : MonoBehaviour
{
	private void Awake()
	{
		StartCoroutine(Delay());
	}

	private IEnumerator Delay()
	{
		yield return null;
		GetComponent<LowPolyWaterScript>().Generate();
	}
}
