// Stand-in for UnityEngine.Sprite (Unity engine): a named image asset, draws nothing.
namespace UnityEngine {
    public class Sprite : Object {
    }
}
