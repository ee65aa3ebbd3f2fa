// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessVolume (post-processing stack v2): holds a profile, renders nothing.
namespace UnityEngine.Rendering.PostProcessing {
    public class PostProcessVolume : MonoBehaviour {
        public PostProcessProfile profile;
    }
}
