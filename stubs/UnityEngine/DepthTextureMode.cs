// Stand-in for UnityEngine.DepthTextureMode (Unity engine): which depth textures a camera makes.
namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
    }
}
