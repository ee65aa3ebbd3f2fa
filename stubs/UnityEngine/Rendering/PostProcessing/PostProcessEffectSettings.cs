// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings (post-processing stack v2): the base of an effect's settings.
namespace UnityEngine.Rendering.PostProcessing {
    public class PostProcessEffectSettings : ScriptableObject {
    }
}
