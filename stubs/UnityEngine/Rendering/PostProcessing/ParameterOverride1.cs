// Stand-in for UnityEngine.Rendering.PostProcessing.ParameterOverride<T> (post-processing stack v2): a typed setting value.
namespace UnityEngine.Rendering.PostProcessing {
    [System.Serializable]
    public class ParameterOverride<T> : ParameterOverride {
        public T value;

        public void Override(T x) {
            overrideState = true;
            value = x;
        }
    }
}
