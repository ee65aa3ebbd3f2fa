// Stand-in for UnityEngine.Light (Unity engine): keeps intensity, colour and command buffers, lights nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        private readonly List<KeyValuePair<LightEvent, CommandBuffer>> _commandBuffers = new List<KeyValuePair<LightEvent, CommandBuffer>>();

        public float intensity = 1f;
        public Color color = Color.white;

        /// <summary>
        /// Only stored; unlike Unity, this stub never runs the buffer at that light event.
        /// </summary>
        public void AddCommandBuffer(LightEvent evt, CommandBuffer buffer)
        {
            _commandBuffers.Add(new KeyValuePair<LightEvent, CommandBuffer>(evt, buffer));
        }

        public void RemoveCommandBuffer(LightEvent evt, CommandBuffer buffer)
        {
            _commandBuffers.Remove(new KeyValuePair<LightEvent, CommandBuffer>(evt, buffer));
        }
    }
}
