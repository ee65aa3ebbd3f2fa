// Stand-in for UnityEngine.TextureWrapMode (Unity engine): what sampling does outside 0..1.
namespace UnityEngine {
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
}
