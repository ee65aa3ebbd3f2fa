// Stand-in for UnityEngine.RenderTextureFormat (Unity engine): render target pixel formats.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        RHalf = 15,
    }
}
