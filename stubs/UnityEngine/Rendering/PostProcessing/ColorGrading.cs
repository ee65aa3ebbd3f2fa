// Stand-in for UnityEngine.Rendering.PostProcessing.ColorGrading (post-processing stack v2): keeps its saturation.
namespace UnityEngine.Rendering.PostProcessing {
    public class ColorGrading : PostProcessEffectSettings {
        public FloatParameter saturation = new FloatParameter { value = 0 };
    }
}
