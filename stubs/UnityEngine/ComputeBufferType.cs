// Stand-in for UnityEngine.ComputeBufferType (Unity engine): the kinds of compute buffer.
namespace UnityEngine
{
    public enum ComputeBufferType
    {
        Default = 0,
        Append = 2,
        IndirectArguments = 256,
    }
}
