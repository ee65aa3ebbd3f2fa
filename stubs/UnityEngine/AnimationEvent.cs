// Stand-in for UnityEngine.AnimationEvent (Unity engine): the data an animation event hands its receiver.
namespace UnityEngine {
    public class AnimationEvent {
        public string stringParameter = "";
    }
}
