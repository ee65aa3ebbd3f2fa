/*
 * Pairs a menu selectable with a companion object that is shown or hidden along with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleParent : MonoBehaviour {
    public GameObject ToggleObject;
}
