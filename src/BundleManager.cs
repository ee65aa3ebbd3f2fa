using UnityEngine;

// The game ships no asset bundles: the manager is ready as soon as it has started in the Splash scene.
public class BundleManager : MonoBehaviour {
    /// <summary>
    /// Set once Start runs; nothing in this class clears it again.
    /// </summary>
    public static bool Initialised;

    void Start() {
        Initialised = true;
    }
}
