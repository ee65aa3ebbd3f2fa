// Stand-in for UnityEngine.AudioRolloffMode (Unity engine).
namespace UnityEngine {
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
}
