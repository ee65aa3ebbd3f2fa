// Stand-in for UnityEngine.RenderTexture (Unity engine): a render target's settings; holds no pixels.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public bool useMipMap;
        public bool autoGenerateMips = true;

        /// <summary>
        /// Depth, format and readWrite are ignored here, whereas Unity uses them for the depth
        /// buffer and colour format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            this.width = width;
            this.height = height;
        }

        private bool _created;

        public bool IsCreated()
        {
            return _created;
        }

        public bool Create()
        {
            _created = true;
            return true;
        }

        public void Release()
        {
            _created = false;
        }
    }
}
