/*
 * Moves its own object onto the UI element under the mouse, or onto the selected element when the
 * mouse is over no UI. Only the first raycast hit counts. If that hit's parent name contains
 * "creaseButton", the object is moved to 5000 on y instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Highlighter : MonoBehaviour {
	void Update() {
		GameObject target = EventSystem.current.currentSelectedGameObject;

		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = Input.mousePosition;

		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, raycastResults);

		//if mouse
		if(raycastResults.Count > 0) {
			target = null;
			foreach(RaycastResult r in raycastResults) {
				if(r.gameObject.transform.parent.gameObject.name.Contains("creaseButton")) {
					transform.position = Vector3.down * -5000;

					break;
				}
				target = r.gameObject;
				break;
			}
		}

		if(target != null) {
			transform.position = target.transform.position;
		}
	}

}
