// Stand-in for UnityEngine.Rendering.PostProcessing.FloatParameter (post-processing stack v2): a float setting.
namespace UnityEngine.Rendering.PostProcessing {
    [System.Serializable]
    public sealed class FloatParameter : ParameterOverride<float> {
    }
}
