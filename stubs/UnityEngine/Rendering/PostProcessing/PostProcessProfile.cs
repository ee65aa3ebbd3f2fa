// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessProfile (post-processing stack v2): a list of effect settings.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing {
    public class PostProcessProfile : ScriptableObject {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings {
            foreach (PostProcessEffectSettings s in settings)
                if (s is T t) return t;
            return null;
        }
    }
}
