// Stand-in for UnityEngine.MeshRenderer (Unity engine): a Renderer for the mesh of a MeshFilter.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
