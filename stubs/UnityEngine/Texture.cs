// Stand-in for UnityEngine.Texture (Unity engine): size and sampling settings of a texture.
namespace UnityEngine {
    public class Texture : Object {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }
}
