// Stand-in for UnityEngine.ComputeShader (Unity engine): named kernels and kept parameters; Dispatch runs nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ComputeShader : Object
    {
        // The thread group size the game's kernels are written for (BigBatchCuller culls in groups of 16).
        private const uint ThreadGroupSize = 16;

        private readonly List<string> _kernels = new List<string>();
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        private readonly Dictionary<(int, int), object> _kernelValues = new Dictionary<(int, int), object>();

        public int FindKernel(string name)
        {
            // Any name is accepted and given the next index here, whereas Unity's FindKernel fails
            // for a kernel the shader does not have.
            if (!_kernels.Contains(name)) {
                _kernels.Add(name);
            }
            return _kernels.IndexOf(name);
        }

        public void GetKernelThreadGroupSizes(int kernelIndex, out uint x, out uint y, out uint z)
        {
            // Every kernel answers the same sizes here, whereas Unity reads each kernel's own
            // numthreads.
            x = ThreadGroupSize;
            y = 1;
            z = 1;
        }

        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) { _kernelValues[(kernelIndex, Shader.PropertyToID(name))] = buffer; }
        public void SetTexture(int kernelIndex, string name, Texture texture) { _kernelValues[(kernelIndex, Shader.PropertyToID(name))] = texture; }
        public void SetTexture(int kernelIndex, int nameID, Texture texture) { _kernelValues[(kernelIndex, nameID)] = texture; }

        public void SetFloat(string name, float value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { _values[nameID] = value; }
        public void SetInt(string name, int value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetVector(string name, Vector4 value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { _values[nameID] = value; }
        public void SetFloats(string name, params float[] values) { _values[Shader.PropertyToID(name)] = values.Clone(); }

        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
        {
        }
    }
}
