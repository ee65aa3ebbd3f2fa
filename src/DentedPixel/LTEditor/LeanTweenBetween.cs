/*
 * Serializable enum in the LTEditor namespace with two cases, FromTo and To.
 */
using System;
using UnityEngine;


namespace DentedPixel.LTEditor {
	[System.Serializable]
	public enum LeanTweenBetween{
		FromTo,
		To
	}
}
