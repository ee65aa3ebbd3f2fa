/*
 * Requires a SelectableControllerNavigation on the same object and holds an inspector-filled list
 * of selectables, with no behaviour defined.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(SelectableControllerNavigation))]
public class NintendoSwitchSelectableOverride : MonoBehaviour
{
    private SelectableControllerNavigation _selectableNav;
    [SerializeField]
    private List<Selectable> _selectables = new List<Selectable>();
}
