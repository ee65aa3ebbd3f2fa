using UnityEngine;

/// <summary>
/// Scriptable object holding important references and also values that can be referenced by all in game
/// </summary>

[CreateAssetMenu(fileName = "GlobalValues", menuName = "Create Global Values", order = 1)]
public class GlobalValues : ScriptableObject
{
    /// <summary>
    /// One shared asset, so every object reading it sees runtime changes.
    /// </summary>
    public bool centerDot;
    public bool toggleFreeLookAutoSnap;

    public float masterVolume, musicVolume, SFXVolume;
}
