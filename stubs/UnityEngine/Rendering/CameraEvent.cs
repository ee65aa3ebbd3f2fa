// Stand-in for UnityEngine.Rendering.CameraEvent (Unity engine): where in a camera's frame a command buffer runs.
namespace UnityEngine.Rendering
{
    public enum CameraEvent
    {
        AfterDepthTexture = 1,
        AfterGBuffer = 5,
        BeforeLighting = 6,
    }
}
