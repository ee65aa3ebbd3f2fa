// Stand-in for UnityEngine.Rendering.PostProcessing.ParameterOverride (post-processing stack v2): a setting's value and whether it overrides.
namespace UnityEngine.Rendering.PostProcessing {
    public abstract class ParameterOverride {
        public bool overrideState;

        public T GetValue<T>() { return ((ParameterOverride<T>)this).value; }
    }
}
