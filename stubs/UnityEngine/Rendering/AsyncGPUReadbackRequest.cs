// Stand-in for UnityEngine.Rendering.AsyncGPUReadbackRequest (Unity engine): a readback, done as soon as it is made.
namespace UnityEngine.Rendering
{
    public struct AsyncGPUReadbackRequest
    {
        public bool done { get { return true; } }
        public bool hasError { get { return false; } }
    }
}
