// Stand-in for UnityEngine.Rendering.GPUFence (Unity engine): a fence between GPU work; nothing waits here.
namespace UnityEngine.Rendering
{
    public struct GPUFence
    {
    }
}
