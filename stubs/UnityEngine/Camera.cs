// Stand-in for UnityEngine.Camera (Unity engine): keeps its values and command buffers, draws nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private readonly List<KeyValuePair<CameraEvent, CommandBuffer>> _commandBuffers = new List<KeyValuePair<CameraEvent, CommandBuffer>>();

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public float[] layerCullDistances = new float[32];
        public DepthTextureMode depthTextureMode;

        public static Camera main {
            get {
                foreach (var cam in FindObjectsOfType<Camera>()) {
                    if (cam.enabled && cam.tag == "MainCamera") {
                        return cam;
                    }
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Matrix4x4 worldToCameraMatrix {
            get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }

        public Matrix4x4 projectionMatrix {
            get { return Matrix4x4.Perspective(fieldOfView, pixelWidth / (float)pixelHeight, nearClipPlane, farClipPlane); }
        }

        /// <summary>
        /// Draws nothing here, whereas Unity's Render draws the camera's view at once.
        /// </summary>
        public void Render()
        {
        }

        /// <summary>
        /// Listed only and never run here; Unity executes the buffer at that camera event while
        /// rendering.
        /// </summary>
        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            _commandBuffers.Add(new KeyValuePair<CameraEvent, CommandBuffer>(evt, buffer));
        }

        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            _commandBuffers.Remove(new KeyValuePair<CameraEvent, CommandBuffer>(evt, buffer));
        }
    }
}
