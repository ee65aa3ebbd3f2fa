// Stand-in for UnityEngine.Rendering.AsyncGPUReadback (Unity engine): the buffer's data is in memory, so a request is done at once.
namespace UnityEngine.Rendering
{
    public static class AsyncGPUReadback
    {
        public static AsyncGPUReadbackRequest Request(ComputeBuffer src)
        {
            return new AsyncGPUReadbackRequest();
        }
    }
}
