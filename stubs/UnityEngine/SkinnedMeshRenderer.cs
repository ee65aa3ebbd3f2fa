// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine): keeps blend shape weights, skins nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            _weights[index] = value;
        }
    }
}
