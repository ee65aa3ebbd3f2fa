/*
 * Drives menu selection with a gamepad or the keyboard while MainMenu is paused. It steps through
 * an ordered list of Selectables and hands the chosen one to the EventSystem. A tap moves once
 * immediately; holding waits _scrollDelay, then repeats every _scrollSpeed seconds of unscaled
 * time. Up/down walks skip inactive entries and can wrap, and confirm invokes the selected Button.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectableControllerNavigation : MonoBehaviour {
    /// <summary>
    /// When true, moving past either end continues from the opposite end. When false, the walk
    /// stops at the end.
    /// </summary>
    [SerializeField] private bool _loopSelection;
    
    /// <summary>
    /// Seconds between repeated steps once held scrolling has begun.
    /// </summary>
    [SerializeField] private float _scrollSpeed = 0.1f;
    /// <summary>
    /// Seconds a direction must be held before repeating starts.
    /// </summary>
    [SerializeField] private float _scrollDelay = 0.3f;
    
    [SerializeField] private List<Selectable> _selectables = new List<Selectable>();
    
    /// <summary>
    /// Index into _selectables; the EventSystem selection is set from it.
    /// </summary>
    private int _currentSelected;
    /// <summary>
    /// Unscaled seconds collected by ScrollSelectables; every fresh press resets it to 0.
    /// </summary>
    private float _currentDelay;
    private bool _scrolling;

    private void Awake() {
        TrimSelectablesList();
    }

    private void Start() {
        if (_selectables.Count > 0) SelectCurrentIndex();
    }

    private void Update() {
        // Returning early on an empty list means the code below can index _selectables safely.
        if (!MainMenu.Instance.Paused || InputManager.ActiveDevice == null || _selectables.Count == 0) return;
        if ((InputManager.ActiveDevice.LeftStick.Up.WasPressed || 
             InputManager.ActiveDevice.DPadUp.WasPressed || 
             Input.GetKeyDown(KeyCode.W) ||
             Input.GetKeyDown(KeyCode.UpArrow))) 
        {
            // A fresh press restarts the hold timer, so the repeat delay counts from this press.
            _currentDelay = 0;
            _scrolling = false;
            SelectUp();
        }
        else if ((InputManager.ActiveDevice.LeftStick.Down.WasPressed || 
                  InputManager.ActiveDevice.DPadDown.WasPressed ||
                  Input.GetKeyDown(KeyCode.S) ||
                  Input.GetKeyDown(KeyCode.DownArrow))) 
        {
            _currentDelay = 0;
            _scrolling = false; 
            SelectDown();
        }
        
        // This held check also runs in the press frame. With the timer just reset, it won't step
        // again until _scrollDelay has passed.
        if (InputManager.ActiveDevice.LeftStick.Up.IsPressed || 
            InputManager.ActiveDevice.DPadUp.IsPressed ||
            Input.GetKey(KeyCode.W) ||
            Input.GetKey(KeyCode.UpArrow)) 
        {
            ScrollSelectables(SelectUp);
        }
        else if (InputManager.ActiveDevice.LeftStick.Down.IsPressed || 
                 InputManager.ActiveDevice.DPadDown.IsPressed ||
                 Input.GetKey(KeyCode.S) ||
                 Input.GetKey(KeyCode.DownArrow)) 
        {
            ScrollSelectables(SelectDown);
        }

        if (InputManager.ActiveDevice.Action1.WasPressed || 
            Input.GetKeyDown(KeyCode.Space) ||
            Input.GetKeyDown(KeyCode.Return))
        {
            ClickSelected();
        }
    }
    
    private void OnEnable() {
        if (_selectables.Count > 0) SelectCurrentIndex();
    }

    private void TrimSelectablesList() {
        // Drops destroyed entries and entries whose own GameObject is inactive.
        _selectables.RemoveAll((s) => s == null || !s.gameObject.activeSelf);
    }

    public void OverrideSelectablesList(List<Selectable> newSelectables) {
        // Old entries and their toggle objects are hidden before the swap. The new ones are shown
        // before trimming, so they aren't discarded for being inactive.
        ToggleSelectablesActive(false);
        _selectables = newSelectables;
        ToggleSelectablesActive(true);
        TrimSelectablesList();
        ResetCurrntIndex();
        SelectCurrentIndex();
    }

    private void ToggleSelectablesActive(bool enable) {
        foreach (var select in _selectables) {
            select.gameObject.SetActive(enable);
            var toggle = select.gameObject.GetComponent<ToggleParent>();
            if (toggle != null)
                toggle.ToggleObject.SetActive(enable);
        }
    }

    private void ScrollSelectables(Action onIncrement) {
        // Unscaled time keeps repeat working even when Time.timeScale is 0. With the defaults 0.3
        // and 0.1, holding steps on the press, again at about 0.4 s, then every 0.1 s.
        _currentDelay += Time.unscaledDeltaTime;
        if (!_scrolling && _currentDelay >= _scrollDelay) {
            _scrolling = true;
            _currentDelay = 0;
        }

        if (_scrolling && _currentDelay >= _scrollSpeed) {
            _currentDelay = 0;
            onIncrement();
        }
    }

    public void SelectCurrentIndex() {
        EventSystem.current.SetSelectedGameObject(_selectables[_currentSelected].gameObject);
    }

    public void ResetCurrntIndex() {
       _currentSelected = 0; 
    }

    private void SelectUp() {
        // A single entry has nowhere to move, so the selection is left as it is.
        if (_selectables.Count == 1) return;
        var valid = false;
        // Keeps stepping up past inactive entries until an active one is selected. Without
        // looping, reaching index 0 returns.
        while (!valid) {
            if (_currentSelected > 0) {
                _currentSelected--;
                if (_selectables[_currentSelected].gameObject.activeSelf) {
                    SelectCurrentIndex();
                    valid = true;
                }
            } else if (_loopSelection) {
                // With looping, index 0 jumps to the last entry; if that entry is inactive the
                // loop keeps climbing down from there.
                _currentSelected = _selectables.Count - 1;
                if (_selectables[_currentSelected].gameObject.activeSelf) {
                    SelectCurrentIndex();
                    valid = true;
                }
            } else {
                return;
            }
        }
    }

    private void SelectDown() {
        if (_selectables.Count == 1) return;
        var valid = false;
        
        while(!valid) {
            // Mirrors SelectUp, stepping toward the end of the list and wrapping to index 0 when
            // looping.
            if (_currentSelected < _selectables.Count - 1) {
                _currentSelected++;
                if (_selectables[_currentSelected].gameObject.activeSelf) {
                    SelectCurrentIndex();
                    valid = true;
                }
            } else if (_loopSelection) {
                _currentSelected = 0;
                if (_selectables[_currentSelected].gameObject.activeSelf) {
                    SelectCurrentIndex();
                    valid = true;
                }
            } else {
                return;
            }
        }
    }

    private void ClickSelected() {
        // Only Button entries respond to confirm; other Selectable types are ignored.
        if (_selectables[_currentSelected] is Button button) {
            button.onClick.Invoke();
        } 
    }
}
