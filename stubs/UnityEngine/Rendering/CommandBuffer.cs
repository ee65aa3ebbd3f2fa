// Stand-in for UnityEngine.Rendering.CommandBuffer (Unity engine): records the names of its commands, runs none.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class CommandBuffer : IDisposable
    {
        private readonly List<string> _commands = new List<string>();

        public string name { get; set; } = "";

        public void Clear() { _commands.Clear(); }
        /// <summary>
        /// Dispose here only empties the recorded list, so the buffer can still record afterwards;
        /// Unity's Dispose releases the native command buffer.
        /// </summary>
        public void Dispose() { Clear(); }

        public GPUFence CreateGPUFence()
        {
            _commands.Add("CreateGPUFence");
            return new GPUFence();
        }

        public void WaitOnGPUFence(GPUFence fence) { _commands.Add("WaitOnGPUFence"); }
        public void EnableShaderKeyword(string keyword) { _commands.Add("EnableShaderKeyword " + keyword); }
        public void DisableShaderKeyword(string keyword) { _commands.Add("DisableShaderKeyword " + keyword); }
        public void SetGlobalVector(string name, Vector4 value) { _commands.Add("SetGlobalVector " + name); }
        public void SetComputeFloatParam(ComputeShader computeShader, string name, float val) { _commands.Add("SetComputeFloatParam " + name); }

        public void DispatchCompute(ComputeShader computeShader, int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
        {
            _commands.Add("DispatchCompute " + kernelIndex);
        }

        public void Blit(Texture source, RenderTargetIdentifier dest, Material mat, int pass) { _commands.Add("Blit"); }
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat, int pass) { _commands.Add("Blit"); }

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            _commands.Add("GetTemporaryRT " + nameID);
        }

        public void ReleaseTemporaryRT(int nameID) { _commands.Add("ReleaseTemporaryRT " + nameID); }

        public void CopyTexture(RenderTargetIdentifier src, int srcElement, int srcMip, RenderTargetIdentifier dst, int dstElement, int dstMip)
        {
            _commands.Add("CopyTexture");
        }

        public void DrawMeshInstancedIndirect(Mesh mesh, int submeshIndex, Material material, int shaderPass, ComputeBuffer bufferWithArgs, int argsOffset, MaterialPropertyBlock properties)
        {
            _commands.Add("DrawMeshInstancedIndirect " + mesh.name);
        }
    }
}
