// Stand-in for UnityEngine.MaterialPropertyBlock (Unity engine): per-renderer property values by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        private Dictionary<int, object> _values = new Dictionary<int, object>();

        public void SetColor(string name, Color value) { _values[Shader.PropertyToID(name)] = value; }

        public void SetBuffer(string name, ComputeBuffer value) { _values[Shader.PropertyToID(name)] = value; }

        internal void CopyFrom(MaterialPropertyBlock source)
        {
            _values = source == null ? new Dictionary<int, object>() : new Dictionary<int, object>(source._values);
        }
    }
}
