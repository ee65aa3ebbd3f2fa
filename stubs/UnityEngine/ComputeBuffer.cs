// Stand-in for UnityEngine.ComputeBuffer (Unity engine): keeps its data as bytes in memory instead of on the GPU.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class ComputeBuffer : IDisposable
    {
        private byte[] _data;
        private uint _counter;

        public int count { get; private set; }
        public int stride { get; private set; }

        public ComputeBuffer(int count, int stride) : this(count, stride, ComputeBufferType.Default)
        {
        }

        /// <summary>
        /// The buffer type is ignored, so every buffer here is plain memory, whereas Unity gives
        /// Append, Counter and other types their own GPU behaviour.
        /// </summary>
        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
            this.count = count;
            this.stride = stride;
            _data = new byte[count * stride];
        }

        public void SetData(Array data)
        {
            SetData(data, 0, 0, data.Length);
        }

        // Indices and count are in elements of the managed array, as in Unity.
        public void SetData(Array data, int managedBufferStartIndex, int computeBufferStartIndex, int count)
        {
            var size = Marshal.SizeOf(data.GetType().GetElementType());
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try {
                Marshal.Copy(handle.AddrOfPinnedObject() + managedBufferStartIndex * size, _data, computeBufferStartIndex * size, count * size);
            } finally {
                handle.Free();
            }
        }

        public void GetData(Array data)
        {
            var size = Marshal.SizeOf(data.GetType().GetElementType());
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try {
                Marshal.Copy(_data, 0, handle.AddrOfPinnedObject(), Math.Min(_data.Length, data.Length * size));
            } finally {
                handle.Free();
            }
        }

        public void SetCounterValue(uint counterValue)
        {
            _counter = counterValue;
        }

        public void Release()
        {
            _data = null;
        }

        public void Dispose()
        {
            Release();
        }
    }
}
